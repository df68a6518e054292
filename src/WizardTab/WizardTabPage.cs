using System.Windows.Forms;

namespace WizardTab
{
    /// <summary>
    /// One page of the wizard; Title is what the wizard's title label shows while the page is on.
    /// </summary>
    public class WizardTabPage : TabPage
    {
        public string Title { get; set; }
    }
}
