using System.ComponentModel;

namespace WizardTab
{
    public delegate void Handle_Initialize(WizardControl pWizardControl);

    public delegate void Handle_PageChanged(WizardControl pWizardControl,
                                            WizardTabPage pWizardTab);

    /// <summary>
    /// Setting e.Cancel to true is how a handler can keep the wizard on the current page.
    /// </summary>
    public delegate void Handle_MoveBack(WizardControl pWizardControl,
                                            WizardTabPage pWizardTab,
    CancelEventArgs e);

    public delegate void Handle_MoveNext(WizardControl pWizardControl,
                                         WizardTabPage pWizardTab,
    CancelEventArgs e);

    /// <summary>
    /// Handlers get a CancelEventArgs, so they can veto cancelling or finishing through e.Cancel.
    /// </summary>
    public delegate void Handle_Cancelled(WizardControl pWizardControl,
                                          CancelEventArgs e);

    public delegate void Handle_Finished(WizardControl pWizardControl,
                                         CancelEventArgs e);

}
