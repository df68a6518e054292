/*
 * Forms the base wizard frame and passes WizardControl1's events on to virtual hooks that derived
 * forms override. Next and Back go straight to OnWizMoveNext and OnWizMoveBack together with the
 * control's CancelEventArgs. A page change first copies the page's Title into the header label and
 * then calls OnWizPageChanged. Finish and Cancel call their hook first and close the form with OK
 * or Cancel only when the hook left e.Cancel false.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace WizardTab
{
    /// <summary>
    /// The wizard frame: a title and logo on top, the pages in WizardControl1, and the Back, Next,
    /// Finish and Cancel buttons below. Derived wizards override the OnWiz* hooks.
    /// </summary>
    public class WizardForm : Form
    {
        protected WizardControl WizardControl1;
        protected WizardTabPage tabPage1;
        protected Button btnBack;
        protected Button btnNext;
        protected Button btnFinish;
        protected Button btnCancel;
        protected Label WizardTitle;
        protected PictureBox WizardLogo;

        public WizardForm()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent because WizardControl1 is null
            // before it runs; the lambdas call the virtual hooks, so a derived form's overrides
            // receive the events.
            WizardControl1.MoveNext += (control, page, e) => OnWizMoveNext(control, page, e);
            WizardControl1.MoveBack += (control, page, e) => OnWizMoveBack(control, page, e);
            WizardControl1.PageChanged += WizardControl1_PageChanged;
            WizardControl1.Finished += WizardControl1_Finished;
            WizardControl1.Cancelled += WizardControl1_Cancelled;
        }

        protected virtual void OnWizMoveNext(WizardControl pWizard, WizardTabPage pTabPage, CancelEventArgs eCancel)
        {
        }

        protected virtual void OnWizMoveBack(WizardControl pWizard, WizardTabPage pTabPage, CancelEventArgs eCancel)
        {
        }

        protected virtual void OnWizPageChanged(WizardControl pWizard, WizardTabPage pTabPage)
        {
        }

        protected virtual void OnWizCancelled(WizardControl pWizardControl, CancelEventArgs e)
        {
        }

        protected virtual void OnWizFinished(WizardControl pWizardControl, CancelEventArgs e)
        {
        }

        private void WizardControl1_PageChanged(WizardControl pWizardControl, WizardTabPage pWizardTab)
        {
            WizardTitle.Text = pWizardTab.Title;
            OnWizPageChanged(pWizardControl, pWizardTab);
        }

        private void WizardControl1_Finished(WizardControl pWizardControl, CancelEventArgs e)
        {
            OnWizFinished(pWizardControl, e);
            if (!e.Cancel)
            {
                // DialogResult is set before Close, so a caller that used ShowDialog gets OK back.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void WizardControl1_Cancelled(WizardControl pWizardControl, CancelEventArgs e)
        {
            // If the hook sets e.Cancel, the form stays open and DialogResult is left unchanged.
            OnWizCancelled(pWizardControl, e);
            if (!e.Cancel)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// The four buttons are handed to WizardControl1 as its Back, Next, Finish and Cancel
        /// buttons; the title and logo share the top 60 pixels (406 + 104 = 510, the client width)
        /// above the 295-pixel page area that starts at y 60.
        /// </summary>
        private void InitializeComponent()
        {
            this.WizardControl1 = new WizardTab.WizardControl();
            this.tabPage1 = new WizardTab.WizardTabPage();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.WizardTitle = new System.Windows.Forms.Label();
            this.WizardLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.WizardLogo)).BeginInit();
            this.WizardControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardControl1
            // 
            this.WizardControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.WizardControl1.Controls.Add(this.tabPage1);
            this.WizardControl1.Location = new System.Drawing.Point(0, 60);
            this.WizardControl1.Name = "WizardControl1";
            this.WizardControl1.Size = new System.Drawing.Size(510, 295);
            this.WizardControl1.TabIndex = 0;
            this.WizardControl1.BackButton = this.btnBack;
            this.WizardControl1.NextButton = this.btnNext;
            this.WizardControl1.FinishButton = this.btnFinish;
            this.WizardControl1.CancelButton = this.btnCancel;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(510, 295);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(182, 365);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // btnBack
            // 
            this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnBack.Location = new System.Drawing.Point(262, 365);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "< Back";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(342, 365);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next >";
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnFinish.Location = new System.Drawing.Point(422, 365);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 23);
            this.btnFinish.TabIndex = 3;
            this.btnFinish.Text = "Finish";
            // 
            // WizardTitle
            // 
            this.WizardTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.WizardTitle.BackColor = System.Drawing.SystemColors.Window;
            this.WizardTitle.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.WizardTitle.Location = new System.Drawing.Point(0, 0);
            this.WizardTitle.Name = "WizardTitle";
            this.WizardTitle.Size = new System.Drawing.Size(406, 60);
            this.WizardTitle.TabIndex = 5;
            this.WizardTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // WizardLogo
            // 
            this.WizardLogo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.WizardLogo.BackColor = System.Drawing.SystemColors.Window;
            this.WizardLogo.Location = new System.Drawing.Point(406, 0);
            this.WizardLogo.Name = "WizardLogo";
            this.WizardLogo.Size = new System.Drawing.Size(104, 60);
            this.WizardLogo.TabIndex = 6;
            this.WizardLogo.TabStop = false;
            // 
            // WizardForm
            // 
            this.ClientSize = new System.Drawing.Size(510, 394);
            this.Controls.Add(this.WizardTitle);
            this.Controls.Add(this.WizardLogo);
            this.Controls.Add(this.WizardControl1);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.btnCancel);
            this.Name = "WizardForm";
            this.Text = "Wizard";
            ((System.ComponentModel.ISupportInitialize)(this.WizardLogo)).EndInit();
            this.WizardControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
