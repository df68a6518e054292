/*
 * Runs the importer against a vault kept in plain folders, configured through VAULT_* environment
 * variables. The constructor clears every variable, points VAULT_ROOT and VAULT_WORKSPACE into a
 * temporary folder for this test, creates vault A and a src folder, and then calls InitShared.
 * OpenVault joins the importer to a vault. Import writes one source file and runs the runner's
 * private CopyAndBuildFileList. InVault gives where a source ends up in the vault or workspace
 * tree. Dispose disposes the importer, resets Shared's static flags and clears the variables
 * before deleting the folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Windows.Forms;
using BlueCieloECM.InnoCielo.Interop.AMEdm;
using BlueCieloECM.InnoCielo.Meridian;
using BlueCieloECM.InnoCielo.Meridian.Client;
using BlueCieloECM.InnoCielo.Meridian.Server;
using PrileTro.Helpers;
using Xunit;

namespace PrileTro.Tests
{
    public class VaultTests : IDisposable
    {
        /// <summary>
        /// Every variable a test may set. All of them are cleared both before and after each test,
        /// so none leaks into the next one.
        /// </summary>
        private static readonly string[] settings = { "VAULT_ROOT", "VAULT_WORKSPACE", "VAULT_AMFS", "VAULT_ON_IMPORT", "VAULT_WORKPACKAGE", "VAULT_FILENAME_RULE" };
        private const BindingFlags instance = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "vault" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One importer per test instance; Dispose releases it.
        /// </summary>
        private readonly AssemblyImporter importer = new AssemblyImporter();

        public VaultTests()
        {
            foreach (string name in settings)
                Environment.SetEnvironmentVariable(name, null);
            Environment.SetEnvironmentVariable("VAULT_ROOT", Path.Combine(dir, "vaults"));
            Environment.SetEnvironmentVariable("VAULT_WORKSPACE", Path.Combine(dir, "ws"));
            Directory.CreateDirectory(Path.Combine(dir, "vaults", "A"));
            Directory.CreateDirectory(Path.Combine(dir, "src"));
            Shared.InitShared();
        }

        public void Dispose()
        {
            importer.Dispose();
            Shared.folderMode = false;
            Shared.m_fCanceled = false;
            Shared.InitShared();
            foreach (string name in settings)
                Environment.SetEnvironmentVariable(name, null);
            Directory.Delete(dir, true);
        }

        // Joins the importer to a vault as the wizard's page 3 and the runner's DoWork do.
        private void OpenVault(string vault = "A")
        {
            importer.AsmType = AssemblyTypes.AutoCAD;
            importer.VaultLink = new BCVaultLink(Environment.MachineName, vault, vault);
            // Proj is the vault folder under which the source's own folder path is rebuilt.
            importer.RootDir = "Proj";
            importer.DocRep = importer.VaultLink.CreateVault();
            importer.InitAMObjects();
        }

        // Where the root folder Proj puts src/name: under it, the source's own folders.
        private string InVault(string top, string name)
        {
            // The source path is absolute, so Path.Combine would discard the prefix; plain
            // concatenation keeps it. For dir /tmp/vaultX, InVault("vaults", "a.dwg") gives
            // /tmp/vaultX/vaults/A/Proj/tmp/vaultX/src/a.dwg.
            return Path.Combine(dir, top, "A", "Proj") + Path.Combine(dir, "src", name);
        }

        private FileListItem Import(string name, string text)
        {
            File.WriteAllText(Path.Combine(dir, "src", name), text);
            importer.AddNewListEntry(Path.Combine(dir, "src", name), 10, -1);
            using (ImportRunner runner = new ImportRunner(null, importer))
            {
                object worker = new BackgroundWorker { WorkerReportsProgress = true };
                // The copy must report success; the single imported entry is always index 0.
                Assert.True((bool)typeof(ImportRunner).GetMethod("CopyAndBuildFileList", instance).Invoke(runner, new[] { worker }));
            }
            return importer.WorkFileList[0];
        }

        private void PutInVault(string name, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(InVault("vaults", name)));
            File.WriteAllText(InVault("vaults", name), text);
        }

        [Fact]
        public void OpenCreateDestFolderMakesNestedFoldersAndFindsThemAgain()
        {
            OpenVault();
            string proj = Path.Combine(dir, "vaults", "A", "Proj");
            using (ImportRunner runner = new ImportRunner(null, importer))
            {
                List<FolderListItem> folders = new List<FolderListItem>();
                // A trailing backslash is accepted. Each folder made is added to the list, parent
                // before child, with backslash paths rooted at the vault.
                BCFolder made = runner.OpenCreateDestFolder(importer.DocRep.Root, "Proj\\Sub\\", "a.dwg", folders, true);
                Assert.Equal("\\Proj\\Sub", made.Path);
                Assert.Equal(new[] { "\\Proj", "\\Proj\\Sub" }, folders.Select(item => item.FPath));
                Assert.Equal(new[] { Path.Combine(proj, "Sub") }, Directory.GetDirectories(proj));

                // The lookup ignores case. With create false, a missing folder gives null and
                // nothing is made on disk.
                BCFolder found = runner.OpenCreateDestFolder(importer.DocRep.Root, "proj\\SUB", "a.dwg", new List<FolderListItem>(), false);
                Assert.Equal("\\Proj\\Sub", found.Path);
                Assert.Null(runner.OpenCreateDestFolder(importer.DocRep.Root, "Proj\\Other", "a.dwg", null, false));
                Assert.Single(Directory.GetDirectories(proj));
            }
        }

        [Fact]
        public void ACancelledRunRemovesTheFoldersMadeSinceTheLastCommit()
        {
            OpenVault();
            string proj = Path.Combine(dir, "vaults", "A", "Proj");
            using (ImportRunner runner = new ImportRunner(null, importer))
            {
                runner.OpenCreateDestFolder(importer.DocRep.Root, "Proj\\Kept", "a.dwg", null, true);
                // ReOpenRepository commits, so Kept survives the cancelled close below while New
                // is removed with its Sub folder.
                importer.ReOpenRepository();
                runner.OpenCreateDestFolder(importer.DocRep.Root, "Proj\\New\\Sub", "a.dwg", null, true);
            }
            Shared.m_fCanceled = true;
            importer.CloseRepository();
            Assert.Equal(new[] { Path.Combine(proj, "Kept") }, Directory.GetDirectories(proj));
        }

        [Fact]
        public void CopyAndBuildFileListImportsANewDocument()
        {
            OpenVault();
            FileListItem item = Import("a.dwg", "drawing");
            Assert.Equal(FileListItem.DocStatus.StatOK, item.Status);
            // The document exists both in the vault tree and as the workspace copy named by
            // DestFileName.
            Assert.Equal("drawing", File.ReadAllText(InVault("vaults", "a.dwg")));
            Assert.Equal(InVault("ws", "a.dwg"), item.DestFileName);
            Assert.Equal("drawing", File.ReadAllText(item.DestFileName));
            // PathInVault is \Proj followed by the full source path with backslashes; the copy
            // stays cache-locked.
            Assert.Equal("\\Proj" + Path.Combine(dir, "src", "a.dwg").Replace('/', '\\'), item.PathInVault);
            Assert.True(item.CacheLocked);
        }

        [Fact]
        public void CopyAndBuildFileListPutsADocumentFromTheTopFolderInTheRootFolder()
        {
            OpenVault();
            importer.RootDir = string.Empty;
            // Path.Combine with a rooted second part returns it unchanged, so Import writes "/" +
            // name at the file-system root. A source with no folders and an empty RootDir lands
            // directly in the vault's root.
            string name = Path.GetFileName(dir) + ".dwg";
            try
            {
                FileListItem item = Import("/" + name, "drawing");
                Assert.Equal("\\" + name, item.PathInVault);
                Assert.Equal("drawing", File.ReadAllText(Path.Combine(dir, "vaults", "A", name)));
            }
            finally
            {
                File.Delete("/" + name);
            }
        }

        [Theory]
        [InlineData(false, "old", "LogMsg_Skipped")]
        [InlineData(true, "new", "LogMsg_Overwritten")]
        public void CopyAndBuildFileListKeepsOrOverridesAnExistingDocumentInFolderMode(bool overrideExisting, string content, string warning)
        {
            OpenVault();
            PutInVault("a.dwg", "old");
            importer.SetFolderMode(true);
            // In folder mode an existing document is not reported as an error: Skip keeps "old"
            // and Overwrite writes "new", each with its own warning text.
            importer.ExistingAction = overrideExisting ? ExistingDocAction.edaOverride : ExistingDocAction.edaSkip;
            FileListItem item = Import("a.dwg", "new");
            Assert.Equal(FileListItem.DocStatus.StatOK, item.Status);
            Assert.Equal(Resources.Resources.ResourceManager.GetString(warning), item.WarningTxt);
            Assert.Equal(content, File.ReadAllText(InVault("vaults", "a.dwg")));
            Assert.Equal(content, File.ReadAllText(item.DestFileName));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CopyAndBuildFileListNamesByTheVaultsRuleOrAutomaticallyWhenThatNameIsInUse(bool nameInUse)
        {
            // The rule is set before the vault is opened. For a.dwg it gives P-a.dwg; when that
            // name is taken, the file gets a name of at least 13 digits and the other document
            // stays untouched.
            Environment.SetEnvironmentVariable("VAULT_FILENAME_RULE", "P-{0}");
            OpenVault();
            importer.UseOrgFileName = false;
            // The rename prompt then takes its default answer.
            Shared.folderMode = true;
            if (nameInUse)
                PutInVault("P-a.dwg", "other");
            FileListItem item = Import("a.dwg", "new");
            Assert.Equal(FileListItem.DocStatus.StatOK, item.Status);
            string name = Path.GetFileName(item.DestFileName);
            if (nameInUse)
            {
                Assert.Matches(@"^\d{13,}\.dwg$", name);
                Assert.Equal("other", File.ReadAllText(InVault("vaults", "P-a.dwg")));
                Assert.Equal(Resources.Resources.LogMsg_DocWasRenamed, item.WarningTxt);
            }
            else
            {
                Assert.Equal("P-a.dwg", name);
            }
            // Whatever name is chosen, the new content sits in the same vault folder that a.dwg
            // would have.
            Assert.Equal("new", File.ReadAllText(Path.Combine(Path.GetDirectoryName(InVault("vaults", "a.dwg")), name)));
        }

        [Fact]
        public void GetBCDocumentFindsTheDocumentOfAWorkspaceCopy()
        {
            OpenVault();
            FileListItem item = Import("a.dwg", "drawing");
            string vaultPath = item.PathInVault;
            item.PathInVault = null;
            // The path is upper-cased with backslashes and PathInVault is cleared. The lookup must
            // match the workspace copy regardless of case and separators, and must fill
            // PathInVault back in.
            item.DestFileName = item.DestFileName.Replace('/', '\\').ToUpperInvariant();
            BCDocument doc = null;
            Assert.True(importer.GetBCDocument(false, item, ref doc));
            Assert.Equal(vaultPath, item.PathInVault);
            // As UpdateAssembly reaches the vault's document object.
            ComInterceptor interceptor = (ComInterceptor)RemotingServices.GetRealProxy(doc.UnderlyingObject);
            Assert.Equal(vaultPath, ((AMDocument)interceptor.TargetObject).ID);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GetBCDocumentOpensTheDocumentsVaultOnlyWhenAllowed(bool canChangeRep)
        {
            Directory.CreateDirectory(Path.Combine(dir, "vaults", "B"));
            OpenVault();
            FileListItem item = Import("a.dwg", "drawing");
            // The open vault is switched to B while the document lives in A. Only with
            // canChangeRep does the lookup move DocRep back to A and succeed.
            importer.DocRep = new BCVaultLink(Environment.MachineName, "B", "B").CreateVault();
            BCDocument doc = null;
            Assert.Equal(canChangeRep, importer.GetBCDocument(canChangeRep, item, ref doc));
            Assert.Equal(canChangeRep ? "A" : "B", importer.DocRep.DisplayName);
            // A later lookup in the vault now open finds the document there.
            Assert.Equal(canChangeRep, importer.GetBCDocument(false, item, ref doc));
        }

        [Theory]
        [InlineData("archive", null, ON_IMPORT_DOCUMENT.amedmArchive, DocumentWorkflowFlags.dwfFrozen)]
        [InlineData("work", "WP1", ON_IMPORT_DOCUMENT.amedmWork, DocumentWorkflowFlags.dwfMyWork)]
        public void GetDocIniStateAsksTheWorkPackageOrElseTheVault(string onImport, string workPackage, ON_IMPORT_DOCUMENT expected, DocumentWorkflowFlags state)
        {
            // Archive without a work package gives amedmArchive and a frozen state; work with WP1
            // gives amedmWork and the "my work" state.
            Environment.SetEnvironmentVariable("VAULT_ON_IMPORT", onImport);
            Environment.SetEnvironmentVariable("VAULT_WORKPACKAGE", workPackage);
            OpenVault();
            importer.GetDocIniState();
            Assert.Equal(expected, importer.OnImportDoc);
            Assert.Equal(state, importer.DocInitState);
        }

        [Fact]
        public void FinishedImportBringsTheFilesInAndPointsTheReferencesAtTheCopies()
        {
            string part = Path.Combine(dir, "src", "sub", "part.dwg");
            Directory.CreateDirectory(Path.GetDirectoryName(part));
            File.WriteAllText(part, "part");
            // The top document refers to the part by absolute path and carries a title line with a
            // Number property.
            File.WriteAllLines(Path.Combine(dir, "src", "top.dwg"), new[] { "xref " + part, "title Number=A-100" });
            // As the wizard joins them: a vault from page 3, the top document from page 2, page 4's title blocks.
            importer.AsmType = AssemblyTypes.AutoCAD;
            importer.ImportTitleBlocks = true;
            importer.VaultLink = new BCVaultLink(Environment.MachineName, "A", "A");
            importer.RootDir = "Proj";
            importer.AddNewListEntry(Path.Combine(dir, "src", "top.dwg"), 10, -1);
            // DocRep is not set here; the full run starts from VaultLink and must end with OK.
            using (ImportRunner runner = new ImportRunner(new LogList(importer), importer))
                Assert.Equal(DialogResult.OK, runner.ShowDialog());

            Assert.All(importer.WorkFileList, item => Assert.Equal(FileListItem.DocStatus.StatOK, item.Status));
            Assert.Equal("part", File.ReadAllText(InVault("vaults", "sub/part.dwg")));
            // The vault copy of top points at the part's destination (entry 1), and its title line
            // is unchanged.
            Assert.Equal(new[] { "xref " + importer.WorkFileList[1].DestFileName, "title Number=A-100" },
                File.ReadAllLines(InVault("vaults", "top.dwg")));
            // The vault's A.documents file records the imported title-block property.
            Assert.Contains("prop Number=A-100", File.ReadAllLines(Path.Combine(dir, "vaults", "A.documents")));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SelectListsTheVaultsAndShowsTheChosenOne(bool ok)
        {
            Directory.CreateDirectory(Path.Combine(dir, "vaults", "B"));
            // B and a dot-named folder are added; the listing must show A and B only.
            Directory.CreateDirectory(Path.Combine(dir, "vaults", ".hidden"));
            Environment.SetEnvironmentVariable("VAULT_WORKPACKAGE", "WP1");
            string[] listed = null;
            using (AssemblyImportWizard wizard = new AssemblyImportWizard())
            using (Timer timer = new Timer { Interval = 50 })
            {
                wizard.Show();
                timer.Tick += (sender, e) =>
                {
                    // The first ListBox on any open form is the vault list. Choosing index 1 (B)
                    // and setting DialogResult ends its modal loop.
                    ListBox list = Application.OpenForms.Cast<Form>().SelectMany(form => form.Controls.OfType<ListBox>()).FirstOrDefault();
                    if (list == null)
                        return;
                    timer.Stop();
                    listed = list.Items.Cast<string>().ToArray();
                    list.SelectedIndex = 1;
                    list.FindForm().DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
                };
                timer.Start();
                // The handler runs the vault dialog modally, and the timer ticks inside that loop.
                typeof(AssemblyImportWizard).GetMethod("btnSelVault_Click", instance).Invoke(wizard, new object[] { null, EventArgs.Empty });
                Assert.Equal(new[] { "A", "B" }, listed);
                TextBox tBoxVault = (TextBox)typeof(AssemblyImportWizard).GetField("tBoxVault", instance).GetValue(wizard);
                WizardTab.WizardControl control = (WizardTab.WizardControl)typeof(WizardTab.WizardForm).GetField("WizardControl1", instance).GetValue(wizard);
                // On OK the box shows vault, work package and machine, and Next is enabled; on
                // Cancel the box is empty and Next stays disabled.
                Assert.Equal(ok ? "B\\WP1 " + Resources.Resources.Page3_On + " \\\\" + Environment.MachineName : string.Empty, tBoxVault.Text);
                Assert.Equal(ok, control.NextButton.Enabled);
            }
        }
    }
}
