/*
 * Turns the importer's work list into six-field rows, shows them in a list view and appends them,
 * tab-separated, to the importer's log file. WriteLogStart and WriteLogStop each add one framing
 * line, and WriteLogEntries adds the rows of the current work list and keeps a copy of them for
 * the form. When the form loads, it fills the list from that copy, or reads the work list directly
 * if WriteLogEntries never ran. All file output goes through WriteLogLines, which reads
 * LogFileName at each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PrileTro
{
    /// <summary>
    /// Result list shown after an import: one row per file of the importer's work list. In folder
    /// mode the rows are collected document by document and also written to the log file.
    /// </summary>
    internal class LogList : Form
    {
        /// <summary>
        /// Read at every call for the work list, log file name, times, folder and vault name, so
        /// the rows and lines show the importer's state at that moment.
        /// </summary>
        private AssemblyImporter asmImporter;
        /// <summary>
        /// Rows collected by WriteLogEntries; the form fills its list from them when it loads,
        /// because WriteLogEntries runs on the import's worker thread.
        /// </summary>
        private List<string[]> mvarRows = new List<string[]>();
        /// <summary>
        /// Set by the first WriteLogEntries call and never cleared, so LogList_Load uses mvarRows,
        /// even when it is empty, instead of reading the work list again.
        /// </summary>
        private bool mvarEntriesWritten = false;

        private System.Windows.Forms.ListView lvFiles;
        private System.Windows.Forms.ColumnHeader colSource;
        private System.Windows.Forms.ColumnHeader colPath;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colMessage;
        private System.Windows.Forms.ColumnHeader colWarning;
        private System.Windows.Forms.ColumnHeader colDetails;
        private System.Windows.Forms.Button btnRetry;
        private System.Windows.Forms.Button btnClose;

        public LogList(AssemblyImporter asmImporter)
        {
            this.asmImporter = asmImporter;
            InitializeComponent();
        }

        public void WriteLogStart()
        {
            // Produces one line of the form "Import started <StartTime>: <StartFolder> ->
            // <VaultName>".
            WriteLogLines(new string[] { string.Format("Import started {0}: {1} -> {2}",
                asmImporter.StartTime, asmImporter.StartFolder, asmImporter.VaultName) });
        }

        /// <summary>
        /// Adds the rows of the current work list, which holds one folder document and its
        /// references, to the list and to the log file.
        /// </summary>
        public void WriteLogEntries()
        {
            mvarEntriesWritten = true;
            List<string> lines = new List<string>();
            foreach (string[] row in GetWorkRows())
            {
                mvarRows.Add(row);
                // A row {"a.dwg", "\P", "OK", "", "", ""} becomes "a.dwg", a tab, "\P", a tab,
                // "OK" and then three tabs, with the empty fields kept so the columns stay
                // aligned.
                lines.Add(string.Join("\t", row));
            }
            WriteLogLines(lines);
        }

        public void WriteLogStop(bool aborted)
        {
            // With aborted set to true, " (aborted)" is appended after the end time; otherwise
            // nothing is appended.
            WriteLogLines(new string[] { string.Format("Import ended {0}{1}",
                asmImporter.EndTime, aborted ? " (aborted)" : string.Empty) });
        }

        /// <summary>
        /// A log file that can't be written is passed over, so the import goes on.
        /// </summary>
        private void WriteLogLines(IEnumerable<string> lines)
        {
            try
            {
                // AppendAllLines creates the file if it does not exist and adds each line followed
                // by a newline.
                File.AppendAllLines(asmImporter.LogFileName, lines);
            }
            catch
            {
            }
        }

        private List<string[]> GetWorkRows()
        {
            List<string[]> rows = new List<string[]>();
            if (asmImporter.WorkFileList != null)
            {
                foreach (FileListItem item in asmImporter.WorkFileList)
                {
                    // Any status other than StatOK or StatError leaves the Status cell empty.
                    string status = string.Empty;
                    if (item.Status == FileListItem.DocStatus.StatOK)
                        status = "OK";
                    else if (item.Status == FileListItem.DocStatus.StatError)
                        status = "Error";
                    // The fields follow the order of the six list view columns; the ExtMsgList
                    // entries are joined with "; ", so an empty list gives an empty Details cell.
                    rows.Add(new string[] { item.SourceFileName, item.PathInVault, status, item.MsgTxt,
                        item.WarningTxt, string.Join("; ", item.ExtMsgList) });
                }
            }
            return rows;
        }

        /// <summary>
        /// Without WriteLogEntries calls (a single assembly) the list shows the work list as it is
        /// now.
        /// </summary>
        private void LogList_Load(object sender, EventArgs e)
        {
            this.Text = Resources.Resources.Wizard_Caption;
            List<string[]> rows = mvarEntriesWritten ? mvarRows : GetWorkRows();
            // BeginUpdate and EndUpdate keep the list from redrawing after each added item.
            lvFiles.BeginUpdate();
            foreach (string[] row in rows)
                lvFiles.Items.Add(new ListViewItem(row));
            lvFiles.EndUpdate();
        }

        /// <summary>Centred on the wizard, the shown list is kept inside the screen, as Windows does and Mono doesn't.</summary>
        protected override void OnShown(EventArgs e)
        {
            System.Drawing.Rectangle screen = Screen.FromControl(this).WorkingArea;
            // If the working area spans 0 to 1920, the width is 760 and Left is 1500, then Min
            // gives 1160 and Max keeps 1160; a form wider than the screen gets its left edge at
            // screen.Left.
            Left = Math.Max(screen.Left, Math.Min(Left, screen.Right - Width));
            Top = Math.Max(screen.Top, Math.Min(Top, screen.Bottom - Height));
            base.OnShown(e);
        }

        #region Designer generated code

        /// <summary>
        /// Retry ends a modal showing with DialogResult.Retry and Close ends it with OK; because
        /// Close is both AcceptButton and CancelButton, Enter and Esc also give OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.lvFiles = new System.Windows.Forms.ListView();
            this.colSource = new System.Windows.Forms.ColumnHeader();
            this.colPath = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colMessage = new System.Windows.Forms.ColumnHeader();
            this.colWarning = new System.Windows.Forms.ColumnHeader();
            this.colDetails = new System.Windows.Forms.ColumnHeader();
            this.btnRetry = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // lvFiles
            // 
            this.lvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colSource, this.colPath, this.colStatus, this.colMessage, this.colWarning, this.colDetails });
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.Location = new System.Drawing.Point(12, 12);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(736, 337);
            this.lvFiles.TabIndex = 0;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.colSource.Text = "Source file";
            this.colSource.Width = 160;
            this.colPath.Text = "Path in vault";
            this.colPath.Width = 150;
            this.colStatus.Text = "Status";
            this.colStatus.Width = 45;
            this.colMessage.Text = "Message";
            this.colMessage.Width = 160;
            this.colWarning.Text = "Warnings";
            this.colWarning.Width = 130;
            this.colDetails.Text = "Details";
            this.colDetails.Width = 90;
            // 
            // btnRetry
            // 
            this.btnRetry.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btnRetry.Location = new System.Drawing.Point(592, 361);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new System.Drawing.Size(75, 23);
            this.btnRetry.TabIndex = 1;
            this.btnRetry.Text = "Retry";
            this.btnRetry.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(673, 361);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // LogList
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(760, 396);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.lvFiles);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "LogList";
            this.ShowInTaskbar = false;
            this.Text = "LogList";
            this.Load += new System.EventHandler(this.LogList_Load);
            ResumeLayout(false);
        }

        #endregion
    }
}
