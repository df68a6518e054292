/*
 * Checks the importer's work list: enumeration by level, keeping one entry when the same file
 * arrives in two path forms, and the folder scan that builds the import list. Tests build an
 * AssemblyImporter directly, fill it through AddNewListEntry or a temporary folder tree, and read
 * it back through NextEntryByLevel, WorkFileList or GetNextImportDoc. The last test makes the scan
 * fail on an unreadable subfolder. A timer closes the resulting error box, after which
 * BuildImportList raises its stop exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrileTro.Helpers;
using Xunit;

namespace PrileTro.Tests
{
    /// <summary>The importer's work list: its entries and their enumeration by level.</summary>
    public class ImporterListTests
    {
        [Fact]
        public void NextEntryByLevelGivesEachOkEntryOfTheLevelOnce()
        {
            AssemblyImporter importer = new AssemblyImporter();
            // One top entry at level 10 with four level-11 children under entry 0; b.dwg is then
            // switched to an error status so the enumeration has an entry to skip.
            string[] names = { "/v/top.dwg", "/v/a.dwg", "/v/b.dwg", "/v/c.dwg", "/v/d.dwg" };
            int[] levels = { 10, 11, 11, 11, 11 };
            for (int i = 0; i < names.Length; i++)
                importer.AddNewListEntry(names[i], levels[i], i == 0 ? -1 : 0);
            importer.WorkFileList.ForEach(item => item.Status = FileListItem.DocStatus.StatOK);
            importer.WorkFileList[2].Status = FileListItem.DocStatus.StatError;

            // Starts the enumeration at level 11; each read of NextEntryByLevel moves it on until
            // it yields null.
            importer.ResetLevelEnum(11);
            List<string> given = new List<string>();
            // The cap of 10 turns an enumeration that never ends into a failed assertion instead
            // of an endless loop.
            for (FileListItem item = importer.NextEntryByLevel; item != null && given.Count < 10; item = importer.NextEntryByLevel)
                given.Add(item.SourceFileName);

            // The error entry is left out and the remaining ones keep their list order.
            Assert.Equal(new[] { "/v/a.dwg", "/v/c.dwg", "/v/d.dwg" }, given);
        }

        [Fact]
        public void AFileIsListedOnceWhetherGivenOnPageTwoOrByTheReferenceWalk()
        {
            // The program runs from / (start.sh); page 2's path goes through CheckPath.
            string saved = Environment.CurrentDirectory;
            Environment.CurrentDirectory = "/";
            try
            {
                AssemblyImporter importer = new AssemblyImporter();
                int fromPage = importer.AddNewListEntry(Shared.CheckPath("/tmp/x/top.dwg", false), 10, -1);
                // Added again from a deeper level with another parent, the same path returns the
                // existing index instead of adding a second entry.
                int fromWalk = importer.AddNewListEntry("/tmp/x/top.dwg", 12, 1);

                Assert.Equal(fromPage, fromWalk);
                Assert.Single(importer.WorkFileList);
            }
            finally
            {
                Environment.CurrentDirectory = saved;
            }
        }
        [Fact]
        public void BuildImportListLeavesOutTemporaryFilesByTheirOwnName()
        {
            string dir = Path.Combine(Path.GetTempPath(), "priletro-list-" + Guid.NewGuid().ToString("N"));
            // A dotted stem and a folder named like an ini file must not cause exclusion; only
            // a.bak and c.newVer.dwg are to be dropped.
            string[] kept = { "a.dwg", "plan.initial.dwg", Path.Combine("old.ini", "b.dwg") };
            foreach (string name in kept.Concat(new[] { "a.bak", "c.newVer.dwg" }))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, name)));
                File.WriteAllText(Path.Combine(dir, name), name);
            }
            AssemblyImporter importer = new AssemblyImporter { StartFolder = dir };
            // InitLists prepares the importer's lists before BuildImportList fills them.
            importer.InitLists();
            try
            {
                Assert.Equal(kept.Length, importer.BuildImportList());
                List<string> listed = new List<string>();
                // GetNextImportDoc hands each path out through the ref argument and returns false
                // once the list is used up. Both sides are sorted because the scan order is not
                // under test.
                for (string doc = null; importer.GetNextImportDoc(ref doc); )
                    listed.Add(doc);
                Assert.Equal(kept.Select(name => Path.Combine(dir, name)).OrderBy(name => name), listed.OrderBy(name => name));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BuildImportListStopsWithTheErrorWhenASubfolderCannotBeRead()
        {
            // Short folders renamed from the deepest up give a path longer than the system allows.
            string dir = Path.Combine(Path.GetTempPath(), "priletro-deep-" + Guid.NewGuid().ToString("N"));
            string longName = new string('d', 250);
            // Eighteen one-letter folders are made first, while the whole path is still short.
            Directory.CreateDirectory(Path.Combine(Enumerable.Repeat(dir, 1).Concat(Enumerable.Repeat("d", 18)).ToArray()));
            File.WriteAllText(Path.Combine(dir, "a.dwg"), "a");
            // The folder at a depth, below short folders, under the given name.
            Func<int, string, string> at = (depth, name) => Path.Combine(dir, string.Join("/", Enumerable.Repeat("d", depth - 1).Concat(new[] { name })));
            // The renames run deepest first, so each move still sits under short parent names.
            // Afterwards the path is about 18 × 251 characters long.
            for (int depth = 18; depth > 0; depth--)
                Directory.Move(at(depth, "d"), at(depth, longName));
            AssemblyImporter importer = new AssemblyImporter { StartFolder = dir };
            importer.InitLists();
            string shown = null;
            // The timer ticks inside the error box's modal loop. It finds the box by its caption,
            // takes Shared.errorTxt while the box is open, and closes it so BuildImportList can go
            // on.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == Resources.Resources.DUErrorMsg_Caption);
                    if (box == null)
                        return;
                    timer.Stop();
                    shown = Shared.errorTxt;
                    box.Close();
                };
                timer.Start();
                try
                {
                    Assert.Throws<AssemblyImportStopException>(() => importer.BuildImportList());
                }
                finally
                {
                    // Names are restored shallowest first, which keeps each move's path within
                    // limits, and only then can the tree be deleted.
                    for (int depth = 1; depth <= 18; depth++)
                        Directory.Move(at(depth, longName), at(depth, "d"));
                    Directory.Delete(dir, true);
                }
            }
            // The check runs after cleanup so the folders are removed even when no box appeared.
            Assert.Contains("too long", shown);
        }
    }
}
