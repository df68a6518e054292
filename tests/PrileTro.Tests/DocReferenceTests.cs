/*
 * Exercises the reference walk, reference redirection and the document-update error messages
 * against small text documents written under a temporary folder for each test. The documents hold
 * lines such as "xref path" or "saved-by n". Each test hands them to the importer or to the
 * document update interop, then checks the work list, the rewritten file or Shared's error state.
 * Private runner methods are reached by reflection through a short-lived ImportRunner. The tests
 * change static fields of Shared, so Dispose puts them back and calls InitShared before deleting
 * the folder, and the next test starts from the same shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using BlueCieloECM.InnoCielo.Interop.AMDocUpdateUtl;
using BlueCieloECM.InnoCielo.Interop.AMEdm;
using PrileTro.Helpers;
using Xunit;

namespace PrileTro.Tests
{
    /// <summary>The reference walk and redirection over documents in the plain text form.</summary>
    public class DocReferenceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named folder
        /// and cannot see another test's files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "docref-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Shared's fields are static. A test that turns folder mode on or fills
            // errorCollection would otherwise leak that state into later tests; InitShared runs
            // only after the fields are cleared.
            Shared.folderMode = false;
            Shared.asmType = AssemblyTypes.None;
            Shared.errorCollection = null;
            Shared.InitShared();
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// Creates any missing folders first and returns the full path, which tests compare against
        /// SourceFileName and write into other documents' references.
        /// </summary>
        private string Write(string relPath, params string[] lines)
        {
            string path = Path.Combine(root, relPath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// The top document goes in at level 10 with parent -1, so it becomes entry 0, and the walk
        /// counts levels from 10.
        /// </summary>
        private static AssemblyImporter NewImporter(string top)
        {
            AssemblyImporter importer = new AssemblyImporter();
            importer.AsmType = AssemblyTypes.AutoCAD;
            importer.AddNewListEntry(top, 10, -1);
            return importer;
        }

        /// <summary>
        /// The runner gets no log list and is disposed as soon as the call returns; the walk's
        /// results stay in the importer's WorkFileList.
        /// </summary>
        private static object CallRunner(AssemblyImporter importer, string method, params object[] args)
        {
            using (ImportRunner runner = new ImportRunner(null, importer))
                return typeof(ImportRunner).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(runner, args);
        }

        [Fact]
        public void GetAssemblyFilesWalksTwoLevelsOfReferences()
        {
            // The top one was saved by an older build: it is read all the same. b.dwg is found
            // only relative to the project file's folder.
            string top = Write("top.dwg", "saved-by 1", "xref sub/a.dwg", "xref gone.dwg", "text");
            string a = Write("sub/a.dwg", @"xref lib\b.dwg");
            string b = Write("lib/b.dwg", "text");
            AssemblyImporter importer = NewImporter(top);
            // The project file is never written; the test only needs its folder to exist as a base
            // for resolving lib\b.dwg.
            importer.AsmSearchPath = Path.Combine(root, "project.ipj");

            CallRunner(importer, "GetAssemblyFiles", new BackgroundWorker { WorkerReportsProgress = true });

            List<FileListItem> list = importer.WorkFileList;
            // gone.dwg does not exist, so it never becomes an entry; only the three files that are
            // found are listed, in walk order.
            Assert.Equal(new[] { top, a, b }, list.ConvertAll(item => item.SourceFileName));
            // Each reference step adds one level: top at 10, a.dwg at 11, b.dwg at 12.
            Assert.Equal(new[] { 10, 11, 12 }, list.ConvertAll(item => item.Level));
            // FoundRefs counts every reference line, the missing one included: top has two xref
            // lines, a has one, and b has none.
            Assert.Equal(new[] { 2, 1, 0 }, list.ConvertAll(item => item.FoundRefs));
            // IsChildOf takes the parent's list index and holds only for the direct parent: b is a
            // child of a (1) but not of top (0).
            Assert.True(list[1].IsChildOf(0) && list[2].IsChildOf(1) && !list[2].IsChildOf(0));
        }

        [Fact]
        public void RedirectReferencesPointsAReferenceAtTheChildsCopy()
        {
            string a = Write("src/sub/a.dwg", "text");
            string top = Write("src/top.dwg", "xref " + a, "xref gone.dwg", "text");
            string topCopy = Write("vault/top.dwg", File.ReadAllLines(top));
            string aCopy = Write("vault/sub/a.dwg", "text");
            AssemblyImporter importer = NewImporter(top);
            // AddNewListEntry returns the new entry's index, used here to reach it. Marking it OK
            // with the vault copy as destination gives the redirection a target for top's
            // reference to a.
            FileListItem child = importer.WorkFileList[importer.AddNewListEntry(a, 11, 0)];
            child.Status = FileListItem.DocStatus.StatOK;
            child.DestFileName = aCopy;
            AMDocumentAccess access = new AMDocUpdateUtlClass().OpenDocumentAccessByPath(topCopy, null, false);

            // The top entry's source path and list index 0 go in beside the access opened on its
            // copy.
            Assert.True((bool)CallRunner(importer, "RedirectReferences", access, top, 0));

            Assert.Equal(amdaResultCode.amdaOK, access.Save());
            // Only the reference whose child has a destination changes. The missing reference and
            // the plain line stay as they were, in their order.
            Assert.Equal(new[] { "xref " + aCopy, "xref gone.dwg", "text" }, File.ReadAllLines(topCopy));
        }

        [Fact]
        public void StoppedReferenceUpdateListsEachReferenceInTheDetails()
        {
            string lost = Path.Combine(root, "lost.dwg");
            string top = Write("top.dwg", "xref gone.dwg", "text", "xref " + lost);
            AMDocUpdateUtlClass docUpdate = new AMDocUpdateUtlClass();
            AMDocumentAccess access = docUpdate.OpenDocumentAccessByPath(top, null, false);
            // With an empty VaultDocument, UpdateReferences fails with a COMException; its code
            // and message are what DocUpdateErrorMsg receives below.
            COMException ex = Assert.Throws<COMException>(() => docUpdate.UpdateReferences(new VaultDocument(), access));
            Shared.folderMode = true;
            bool migrationNeeded = false;

            Assert.False(Shared.DocUpdateErrorMsg(top, ex.ErrorCode, ex.Message, ref migrationNeeded));

            Assert.Equal(Resources.Resources.DUErrorMsg_RefUpdateIncomplete, Shared.errorTxt);
            // The details list each unresolved reference as it is written in the document, the
            // relative one as given and the absolute one in full, in file order.
            Assert.Equal(new[] { "gone.dwg", lost }, Shared.errorCollection);
            Assert.False(migrationNeeded);
        }

        [Fact]
        public void OlderBuildAsksForMigrationOnlyWhenOpenedForWriting()
        {
            string old = Write("old.iam", "saved-by 1");
            AMDocUpdateUtlClass docUpdate = new AMDocUpdateUtlClass();
            // The old document is opened once and closed so that the same access object can be
            // used again by Open below.
            AMDocumentAccess access = docUpdate.OpenDocumentAccessByPath(old, null, true);
            Assert.Equal(amdaResultCode.amdaOK, access.Close());
            Shared.folderMode = true;
            bool accessMigration = false;
            bool updateMigration = false;

            Assert.False(Shared.DocAccessErrorMsg(access.Open(old, false), old, ref accessMigration));
            COMException ex = Assert.Throws<COMException>(() => docUpdate.OpenDocumentAccessByPath(old, null, false));
            Assert.False(Shared.DocUpdateErrorMsg(old, ex.ErrorCode, ex.Message, ref updateMigration));

            // Both routes into the old document, Open on the access and the by-path open that
            // throws, must set their own migration flag.
            Assert.True(accessMigration && updateMigration);
        }

        /// <summary>
        /// Gives UpdateReferences a target document with a fixed ID and vault name and empty
        /// reference and property lists.
        /// </summary>
        private class VaultDocument : AMDocument
        {
            public string ID { get { return @"\top.dwg"; } }
            public string VaultName { get { return "Vault"; } }
            public IList<string> References { get; } = new List<string>();
            public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
        }
    }
}
