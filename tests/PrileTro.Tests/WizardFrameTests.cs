/*
 * Drives two wizard forms in memory by clicking their navigation buttons, then checks page order,
 * titles, button enabled states and dialog results. The first test uses a subclass that logs every
 * navigation hook into a list, so the exact order of hook calls can be asserted. The second test
 * reads private controls of AssemblyImportWizard by reflection, sets them the way a user would,
 * and checks what each page shows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WizardTab;
using Xunit;

namespace PrileTro.Tests
{
    public class WizardFrameTests
    {
        /// <summary>
        /// Adds two pages after the designer's first page, so the wizard has three pages with the
        /// titles one, two and three.
        /// </summary>
        private class TestWizard : WizardForm
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// When true, the next-hook cancels the move, so Next leaves the current page selected.
            /// </summary>
            public bool CancelNext;

            public TestWizard()
            {
                WizardControl1.Controls.Add(new WizardTabPage { Title = "two" });
                WizardControl1.Controls.Add(new WizardTabPage { Title = "three" });
                tabPage1.Title = "one";
            }

            public WizardControl Control1 { get { return WizardControl1; } }
            public string TitleText { get { return WizardTitle.Text; } }

            /// <summary>
            /// Logs the index before the move. When CancelNext is set, it cancels the move and no
            /// changed entry follows.
            /// </summary>
            protected override void OnWizMoveNext(WizardControl pWizard, WizardTabPage pTabPage, CancelEventArgs eCancel)
            {
                Calls.Add("next" + pWizard.SelectedIndex);
                eCancel.Cancel = CancelNext;
            }

            protected override void OnWizMoveBack(WizardControl pWizard, WizardTabPage pTabPage, CancelEventArgs eCancel)
            {
                Calls.Add("back" + pWizard.SelectedIndex);
            }

            protected override void OnWizPageChanged(WizardControl pWizard, WizardTabPage pTabPage)
            {
                Calls.Add("changed" + pWizard.SelectedIndex);
            }

            protected override void OnWizFinished(WizardControl pWizardControl, CancelEventArgs e)
            {
                Calls.Add("finished");
            }
        }

        [Fact]
        public void ButtonsMoveThroughPagesAndCallTheHooks()
        {
            using (TestWizard wizard = new TestWizard())
            {
                wizard.Show();
                WizardControl control = wizard.Control1;
                // MoveFirst fires the page-changed hook, which is why the expected log starts with
                // changed0.
                control.MoveFirst();
                Assert.Equal("one", wizard.TitleText);
                Assert.False(control.BackButton.Enabled);
                Assert.False(control.FinishButton.Enabled);

                control.NextButton.PerformClick();
                control.NextButton.PerformClick();
                Assert.Equal("three", wizard.TitleText);
                Assert.True(control.FinishButton.Enabled);
                // Next on the last page logs nothing and keeps index 2. That is why no next2 entry
                // appears in the expected log.
                control.NextButton.PerformClick();
                Assert.Equal(2, control.SelectedIndex);

                control.BackButton.PerformClick();
                Assert.Equal(new[] { "one", "two", "three" }, control.Pages.Select(page => page.Title));
                // Only the selected page is visible, so exactly one page matches.
                Assert.Equal("two", control.Pages.Single(page => ((Control)page).Visible).Title);
                wizard.CancelNext = true;
                control.NextButton.PerformClick();
                Assert.Equal(1, control.SelectedIndex);
                Assert.False(control.FinishButton.Enabled);

                // Each move logs the hook for the old index before the changed entry for the new
                // one. For example, Back from page 2 gives back2 and then changed1.
                Assert.Equal(new[] { "changed0", "next0", "changed1", "next1", "changed2", "back2", "changed1", "next1" }, wizard.Calls);

                wizard.Calls.Clear();
                // Finish is disabled on the middle page, so it is enabled by hand before clicking
                // it.
                control.FinishButton.Enabled = true;
                control.FinishButton.PerformClick();
                Assert.Equal(new[] { "finished" }, wizard.Calls);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }

        /// <summary>
        /// Reads a private instance field by exact name. If no field has that name, GetField
        /// returns null and the call throws.
        /// </summary>
        private static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void WizardStartsOnPageOneAndKeepsTheChoicesOnBack()
        {
            using (AssemblyImportWizard wizard = new AssemblyImportWizard())
            {
                wizard.Show();
                WizardControl control = Field<WizardControl>(wizard, "WizardControl1");
                Assert.Equal(0, control.SelectedIndex);
                Assert.False(control.NextButton.Enabled);

                // Inventor: Next asks for the Apprentice server; page 2 then shows the project file box.
                Field<RadioButton>(wizard, "rbtnInventor").Checked = true;
                control.NextButton.PerformClick();
                Assert.Equal(1, control.SelectedIndex);
                Assert.True(Field<TextBox>(wizard, "tBoxProject").Visible);
                // The test assembly's own path is a file that exists, and once it is set, Next
                // becomes enabled.
                Field<TextBox>(wizard, "tBoxAsm").Text = typeof(WizardFrameTests).Assembly.Location;
                Assert.True(control.NextButton.Enabled);

                // Going back must keep the radio choice and leave Next enabled on page 0.
                control.BackButton.PerformClick();
                Assert.True(Field<RadioButton>(wizard, "rbtnInventor").Checked);
                Assert.True(control.NextButton.Enabled);
                control.CancelButton.PerformClick();
                Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
            }
        }
    }
}
