/*
 * Tests the log list form and the user message box. The log test writes a start line, two batches
 * of entries with ClearFileList between them, and a stop line. It then checks the tab-separated
 * log file and that the list view kept the rows of both batches. Other tests cover placing the log
 * form beside a wizard at the screen corner, a log path that cannot be written, and a prompt asked
 * from a worker thread that returns the chosen button with "apply to all" ticked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PrileTro.Tests
{
    public class LogAndPromptTests
    {
        [Fact]
        public void FolderRunOfTwoDocumentsFillsListAndLogFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "priletro-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AssemblyImporter imp = new AssemblyImporter();
            imp.LogFileName = Path.Combine(dir, "import.log");
            imp.StartTime = "1/2/2024 10:00:00";
            LogList log = new LogList(imp);
            try
            {
                // The start line has to be written before any entries, since the assertions expect
                // it as the first line of the file.
                log.WriteLogStart();
                imp.AddNewListEntry(Path.Combine(dir, "a.dwg"), 10, -1);
                imp.AddNewListEntry(Path.Combine(dir, "x.dwg"), 11, 0);
                imp.WorkFileList[0].Status = FileListItem.DocStatus.StatOK;
                imp.WorkFileList[0].PathInVault = @"Proj\a.dwg";
                imp.WorkFileList[1].Status = FileListItem.DocStatus.StatError;
                imp.WorkFileList[1].MsgTxt = "not found";
                imp.WorkFileList[1].ExtMsgList = new List<string> { "r1", "r2" };
                log.WriteLogEntries();
                // Clearing the work list between batches is how the test shows that the rows
                // already logged are kept.
                imp.ClearFileList();
                imp.AddNewListEntry(Path.Combine(dir, "b.dwg"), 10, -1);
                imp.WorkFileList[0].Status = FileListItem.DocStatus.StatOK;
                imp.WorkFileList[0].WarningTxt = "renamed";
                log.WriteLogEntries();
                imp.EndTime = "1/2/2024 10:05:00";
                log.WriteLogStop(true);

                string[] lines = File.ReadAllLines(imp.LogFileName);
                // Five lines: start, a.dwg, x.dwg, b.dwg and stop.
                Assert.Equal(5, lines.Length);
                Assert.Contains("1/2/2024 10:00:00", lines[0]);
                // Columns are source, vault path, status, message, warning and extra messages. An
                // OK entry with no messages leaves the last three empty.
                Assert.Equal(new[] { Path.Combine(dir, "a.dwg"), @"Proj\a.dwg", "OK", "", "", "" }, lines[1].Split('\t'));
                // The extra messages r1 and r2 are joined with "; " into the last column.
                Assert.Equal(new[] { Path.Combine(dir, "x.dwg"), "", "Error", "not found", "", "r1; r2" }, lines[2].Split('\t'));
                Assert.StartsWith(Path.Combine(dir, "b.dwg") + "\t", lines[3]);
                Assert.Contains("renamed", lines[3]);
                Assert.Contains("1/2/2024 10:05:00", lines[4]);
                // WriteLogStop(true) marks the stop line as an abort.
                Assert.Contains("abort", lines[4]);

                // The list keeps the rows of both documents although the work list now holds one.
                log.Show();
                // The list view is found by its control name, searching nested controls.
                ListView lv = (ListView)log.Controls.Find("lvFiles", true)[0];
                Assert.Equal(lines.Skip(1).Take(3).ToArray(),
                    lv.Items.Cast<ListViewItem>().Select(i => string.Join("\t", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray());
            }
            finally
            {
                log.Close();
                log.Dispose();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ListCentredOnAWizardAtTheScreensEdgeStaysOnTheScreen()
        {
            // The wizard sits at the screen's top-left corner, where plain centring would push
            // part of the log form off screen.
            using (Form wizard = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) })
            using (LogList log = new LogList(new AssemblyImporter()) { StartPosition = FormStartPosition.CenterParent })
            {
                wizard.Show();
                // Closing on Shown lets ShowDialog return once the form has been placed, so its
                // bounds can be checked.
                log.Shown += (sender, e) => log.Close();
                log.ShowDialog(wizard);

                Assert.True(Screen.FromControl(wizard).WorkingArea.Contains(log.Bounds), log.Bounds.ToString());
            }
        }

        [Fact]
        public void LogFileThatCannotBeWrittenDoesNotStopTheImport()
        {
            AssemblyImporter imp = new AssemblyImporter();
            // The folder does not exist; the test passes as long as none of the three writes
            // throws.
            imp.LogFileName = "/nonexistent-dir/sub/import.log";
            imp.AddNewListEntry("/tmp/a.dwg", 10, -1);
            using (LogList log = new LogList(imp))
            {
                log.WriteLogStart();
                log.WriteLogEntries();
                log.WriteLogStop(false);
            }
        }

        /// <summary>
        /// The prompt is asked from a worker thread, as the import does; a timer on the UI thread
        /// ticks inside the box's modal loop, ticks "apply to all" and clicks the given button.
        /// </summary>
        [Theory]
        [InlineData("btnContinue", MBResult.MBR_YES_TO_ALL)]
        [InlineData("btnCancel", MBResult.MBR_CANCEL)]
        public void ContinueCancelToAllAnswerFromWorker(string button, MBResult expected)
        {
            // A continue/cancel prompt offering "to all"; Result starts unset so the test can see
            // that the box writes it.
            MessageInfo info = new MessageInfo
            {
                BoxStyle = MBStyle.MBS_CONTINUE_CANCEL | MBStyle.MBS_TO_ALL,
                DocName = "a.dwg",
                Message = "The document could not be opened.",
                Result = MBResult.MBR_NOTSET
            };
            bool boxSeen = false, hasNo = true;
            using (Form host = new Form())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.OfType<UserMessageBox>().FirstOrDefault(f => f.Visible);
                    if (box == null)
                        return;
                    timer.Stop();
                    boxSeen = true;
                    // A continue/cancel style must not offer a No button.
                    hasNo = box.Controls.Find("btnNo", true).Length > 0;
                    ((CheckBox)box.Controls.Find("cBoxToAll", true)[0]).Checked = true;
                    ((Button)box.Controls.Find(button, true)[0]).PerformClick();
                };
                host.Show();
                timer.Start();
                // A background thread cannot keep the test process alive if the prompt never
                // returns.
                Thread worker = new Thread(() => UserMessageBox.ShowBox(info)) { IsBackground = true };
                worker.Start();
                DateTime limit = DateTime.Now.AddSeconds(30);
                // The test thread pumps messages so the timer can tick and the box can be handled,
                // and gives up after 30 seconds.
                while (worker.IsAlive && DateTime.Now < limit)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                host.Close();
            }
            Assert.True(boxSeen);
            Assert.False(hasNo);
            Assert.True(info.FMsgBoxComplete);
            // With "to all" ticked, Continue gives MBR_YES_TO_ALL and Cancel gives MBR_CANCEL.
            Assert.Equal(expected, info.Result);
        }
    }
}
