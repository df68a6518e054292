/*
 * Shows one WizardTabPage child at a time, with no tab strip, and turns clicks on four buttons
 * supplied by the caller into navigation and events. Next and Back raise MoveNext or MoveBack with
 * a CancelEventArgs, and they change page only if no handler set Cancel. ShowPage then sizes the
 * pages to the client area, makes only the chosen page visible, updates the Back and Finish
 * buttons and raises PageChanged. Finish and Cancel only raise their events. No page is selected
 * until MoveFirst is called, because selectedIndex starts at -1.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace WizardTab
{
    public delegate void Handle_Initialize(WizardControl pWizardControl);

    public delegate void Handle_PageChanged(WizardControl pWizardControl,
                                            WizardTabPage pWizardTab);

    public delegate void Handle_MoveBack(WizardControl pWizardControl,
                                            WizardTabPage pWizardTab,
    CancelEventArgs e);

    public delegate void Handle_MoveNext(WizardControl pWizardControl,
                                         WizardTabPage pWizardTab,
    CancelEventArgs e);

    public delegate void Handle_Cancelled(WizardControl pWizardControl,
                                          CancelEventArgs e);

    public delegate void Handle_Finished(WizardControl pWizardControl,
                                         CancelEventArgs e);

    /// <summary>
    /// Holds the wizard pages in the order of its Controls collection and shows one at a time,
    /// with no tab strip. It drives the Back, Next, Finish and Cancel buttons it is given.
    /// </summary>
    public class WizardControl : Control
    {
        private Button backButton;
        private Button nextButton;
        private Button finishButton;
        private Button cancelButton;
        /// <summary>
        /// The value -1 means no page is shown, so SelectedPage returns null.
        /// </summary>
        private int selectedIndex = -1;

        public event Handle_PageChanged PageChanged;
        public event Handle_MoveBack MoveBack;
        public event Handle_MoveNext MoveNext;
        public event Handle_Cancelled Cancelled;
        public event Handle_Finished Finished;

        public WizardTabPage[] Pages
        {
            // The array is built again on each call from the WizardTabPage children, in Controls
            // order, so selectedIndex is a position in this filtered array.
            get { return Controls.OfType<WizardTabPage>().ToArray(); }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        public WizardTabPage SelectedPage
        {
            get
            {
                WizardTabPage[] pages = Pages;
                return selectedIndex >= 0 && selectedIndex < pages.Length ? pages[selectedIndex] : null;
            }
        }

        public Button BackButton
        {
            get { return backButton; }
            set { SetButton(ref backButton, value, OnBackClick); }
        }

        public Button NextButton
        {
            get { return nextButton; }
            set { SetButton(ref nextButton, value, OnNextClick); }
        }

        public Button FinishButton
        {
            get { return finishButton; }
            set { SetButton(ref finishButton, value, OnFinishClick); }
        }

        public Button CancelButton
        {
            get { return cancelButton; }
            set { SetButton(ref cancelButton, value, OnCancelClick); }
        }

        /// <summary>
        /// Unhooks onClick from the old button before hooking the new one, so a replaced button
        /// stops driving the wizard, and setting the same button twice still leaves one handler.
        /// </summary>
        private static void SetButton(ref Button field, Button value, System.EventHandler onClick)
        {
            if (field != null)
                field.Click -= onClick;
            field = value;
            if (field != null)
                field.Click += onClick;
        }

        public void MoveFirst()
        {
            ShowPage(0);
        }

        private void ShowPage(int index)
        {
            WizardTabPage[] pages = Pages;
            // An index out of range, including 0 when there are no pages, leaves the current page
            // and buttons unchanged.
            if (index < 0 || index >= pages.Length)
                return;
            selectedIndex = index;
            // Control.Visible is set through a cast: TabPage hides it with a property that may ignore
            // the value.
            for (int i = 0; i < pages.Length; i++)
            {
                // Every page is sized here, not only the visible one, because OnResize resizes
                // only the selected page.
                pages[i].Bounds = ClientRectangle;
                ((Control)pages[i]).Visible = i == index;
            }
            if (backButton != null)
                backButton.Enabled = index > 0;
            // With 3 pages, Finish is enabled only at index 2. Next is not disabled here; its
            // click handler returns at the last page instead.
            if (finishButton != null)
                finishButton.Enabled = index == pages.Length - 1;
            PageChanged?.Invoke(this, pages[index]);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Hidden pages keep their old size until ShowPage runs again.
            WizardTabPage page = SelectedPage;
            if (page != null)
                page.Bounds = ClientRectangle;
        }

        private void OnNextClick(object sender, System.EventArgs e)
        {
            // At the last page, Next returns without raising MoveNext. At -1 with pages present,
            // it raises MoveNext with a null page and then shows page 0.
            if (selectedIndex >= Pages.Length - 1)
                return;
            CancelEventArgs args = new CancelEventArgs();
            MoveNext?.Invoke(this, SelectedPage, args);
            // If a handler set Cancel, the current page stays and PageChanged is not raised.
            if (!args.Cancel)
                ShowPage(selectedIndex + 1);
        }

        private void OnBackClick(object sender, System.EventArgs e)
        {
            // Back does nothing on the first page or before MoveFirst.
            if (selectedIndex <= 0)
                return;
            CancelEventArgs args = new CancelEventArgs();
            MoveBack?.Invoke(this, SelectedPage, args);
            if (!args.Cancel)
                ShowPage(selectedIndex - 1);
        }

        private void OnFinishClick(object sender, System.EventArgs e)
        {
            // Only raises the event; the wizard neither changes page nor closes on its own.
            Finished?.Invoke(this, new CancelEventArgs());
        }

        private void OnCancelClick(object sender, System.EventArgs e)
        {
            // Like Finish, this click only raises the event and leaves the page and buttons as
            // they are.
            Cancelled?.Invoke(this, new CancelEventArgs());
        }
    }
}
