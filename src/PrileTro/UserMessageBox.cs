using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrileTro
{
    /// <summary>
    /// The prompt Shared.ShowMessage shows: the document name, the message, the buttons the box
    /// style asks for, an optional "apply to all" check box and an optional details list.
    /// </summary>
    internal class UserMessageBox : Form
    {
        private const int boxWidth = 420;
        private MBResult mvarAnswer = MBResult.MBR_CANCEL;
        private CheckBox cBoxToAll;

        /// <summary>
        /// Shows the box on the UI thread of an open form of the application (through Invoke when
        /// called from the import's worker thread) and waits for the answer, then sets Result and
        /// FMsgBoxComplete.
        /// </summary>
        public static void ShowBox(MessageInfo msgInfo)
        {
            Form owner = null;
            Form[] forms = new Form[Application.OpenForms.Count];
            ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
            // The last visible form is the top one, e.g. the progress dialog during an import.
            foreach (Form form in forms)
            {
                if (form != null && !form.IsDisposed && form.IsHandleCreated && form.Visible)
                    owner = form;
            }

            MBResult res;
            if (owner != null && owner.InvokeRequired)
                res = (MBResult)owner.Invoke(new Func<MBResult>(() => Ask(msgInfo, owner)));
            else
                res = Ask(msgInfo, owner);

            msgInfo.Result = res;
            msgInfo.FMsgBoxComplete = true;
        }

        private static MBResult Ask(MessageInfo msgInfo, Form owner)
        {
            using (UserMessageBox box = new UserMessageBox(msgInfo))
            {
                box.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                box.ShowDialog(owner);
                return box.mvarAnswer;
            }
        }

        private UserMessageBox(MessageInfo msgInfo)
        {
            MBStyle style = msgInfo.BoxStyle;
            Text = Resources.Resources.MessageBox_Caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            int top = 12;
            if (!string.IsNullOrEmpty(msgInfo.DocName))
            {
                Label lblDocName = AddLabel(msgInfo.DocName, ref top);
                lblDocName.Font = new Font(Font, FontStyle.Bold);
            }
            AddLabel(msgInfo.Message, ref top);

            if ((style & MBStyle.MBS_ADVACED) != 0 && msgInfo.errorCollection != null)
            {
                ListBox lBoxDetails = new ListBox();
                lBoxDetails.Name = "lBoxDetails";
                lBoxDetails.HorizontalScrollbar = true;
                lBoxDetails.SetBounds(12, top, boxWidth - 24, 100);
                foreach (string line in msgInfo.errorCollection)
                    lBoxDetails.Items.Add(line);
                Controls.Add(lBoxDetails);
                top += lBoxDetails.Height + 8;
            }

            top += 4;
            if ((style & MBStyle.MBS_TO_ALL) != 0)
            {
                cBoxToAll = new CheckBox();
                cBoxToAll.Name = "cBoxToAll";
                cBoxToAll.Text = "Apply to all";
                cBoxToAll.SetBounds(12, top, 150, 23);
                Controls.Add(cBoxToAll);
            }

            // The button set: YES_NO_CANCEL is 0, so it is what is left when no other bit is set.
            Button btnYes, btnNo = null, btnCancel = null;
            if ((style & MBStyle.MBS_CONTINUE_CANCEL) != 0)
            {
                btnYes = NewButton("btnContinue", "Continue", MBResult.MBR_YES);
                btnCancel = NewButton("btnCancel", Resources.Resources.Wizard_btnCancel, MBResult.MBR_CANCEL);
            }
            else
            {
                btnYes = NewButton("btnYes", "Yes", MBResult.MBR_YES);
                if ((style & MBStyle.MBS_YES_CANCEL) == 0)
                    btnNo = NewButton("btnNo", "No", MBResult.MBR_NO);
                if ((style & MBStyle.MBS_YES_NO) == 0)
                    btnCancel = NewButton("btnCancel", Resources.Resources.Wizard_btnCancel, MBResult.MBR_CANCEL);
            }

            int left = boxWidth - 12;
            foreach (Button btn in new Button[] { btnCancel, btnNo, btnYes })
            {
                if (btn != null)
                {
                    left -= btn.Width;
                    btn.Location = new Point(left, top);
                    left -= 6;
                }
            }

            // MBS_ACTIVE_CANCEL is 0: without an ACTIVE bit Cancel is the default, or Yes when
            // the box has no Cancel.
            Button defButton = btnCancel ?? btnYes;
            if ((style & (MBStyle.MBS_ACTIVE_YES | MBStyle.MBS_ACTIVE_CONTINUE)) != 0)
                defButton = btnYes;
            else if ((style & MBStyle.MBS_ACTIVE_NO) != 0 && btnNo != null)
                defButton = btnNo;
            AcceptButton = defButton;
            ActiveControl = defButton;
            if (btnCancel != null)
                CancelButton = btnCancel;

            ClientSize = new Size(boxWidth, top + 23 + 12);
        }

        private Label AddLabel(string text, ref int top)
        {
            Label lbl = new Label();
            lbl.Text = text;
            Size size = TextRenderer.MeasureText(text ?? string.Empty, Font, new Size(boxWidth - 24, 0), TextFormatFlags.WordBreak);
            lbl.SetBounds(12, top, boxWidth - 24, size.Height + 4);
            Controls.Add(lbl);
            top += lbl.Height + 8;
            return lbl;
        }

        /// <summary>
        /// The "apply to all" check adds MBR_TO_ALL to every answer but Cancel.
        /// </summary>
        private Button NewButton(string name, string text, MBResult answer)
        {
            Button btn = new Button();
            btn.Name = name;
            btn.Text = text;
            btn.Size = new Size(75, 23);
            btn.UseVisualStyleBackColor = true;
            btn.Click += (sender, e) =>
            {
                mvarAnswer = answer;
                if (answer != MBResult.MBR_CANCEL && cBoxToAll != null && cBoxToAll.Checked)
                    mvarAnswer |= MBResult.MBR_TO_ALL;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(btn);
            return btn;
        }
    }
}
