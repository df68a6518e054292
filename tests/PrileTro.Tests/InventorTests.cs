/*
 * Tests migration of older part documents and the gathering of an assembly's companion files,
 * using text documents in a temporary folder for each test. InventorMigrate must rewrite only the
 * "saved-by" line to the current build and leave the other lines alone. The walk test runs the
 * runner's private GetAssemblyFiles by reflection and checks the levels and parent links of the
 * four resulting entries.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Inventor;
using Xunit;

namespace PrileTro.Tests
{
    public class InventorTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "inv" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit runs the constructor and Dispose around every test, so each test has an empty
        /// folder that is deleted with its contents afterwards.
        /// </summary>
        public InventorTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, params string[] lines)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void InventorMigrateSavesAnOldDocumentWithTheCurrentBuild()
        {
            // The build number sits ten below StandInBuild.BuildIdentifier, which makes the
            // document older than the current build.
            string part = Write("Old.ipt", "saved-by " + (StandInBuild.BuildIdentifier - 10), "xref /tmp/Other.ipt", "body");
            using (AssemblyImporter importer = new AssemblyImporter())
            {
                Assert.True(importer.InventorMigrate(part));
            }
            // The reference and body lines come through unchanged; only the first line carries the
            // new build.
            Assert.Equal(new[] { "saved-by " + StandInBuild.BuildIdentifier, "xref /tmp/Other.ipt", "body" }, File.ReadAllLines(part));
        }

        [Fact]
        public void InventorMigrateOfAMissingDocumentFails()
        {
            using (AssemblyImporter importer = new AssemblyImporter())
            {
                // A missing document is reported by a false result, not an exception.
                Assert.False(importer.InventorMigrate(Path.Combine(dir, "Missing.ipt")));
            }
        }

        [Fact]
        public void GetAssemblyFilesQueuesTheIdvAndIdwOfAnAssembly()
        {
            string part = Write("Part.ipt", "body");
            string asm = Write("Frame.iam", "xref " + part);
            string view = Write("Frame.idv", "view");
            string drawing = Write("Frame.idw", "sheet");
            using (AssemblyImporter importer = new AssemblyImporter())
            {
                importer.AsmType = AssemblyTypes.Inventor;
                importer.AddNewListEntry(asm, 10, -1);
                ImportRunner runner = new ImportRunner(null, importer);
                typeof(ImportRunner).GetMethod("GetAssemblyFiles", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(runner, new object[] { new BackgroundWorker { WorkerReportsProgress = true } });
                // The runner is disposed explicitly after the reflected call; the entries it
                // produced stay in the importer's WorkFileList.
                runner.Dispose();

                FileListItem top = importer.WorkFileList.Find(f => f.SourceFileName == asm);
                FileListItem partItem = importer.WorkFileList.Find(f => f.SourceFileName == part);
                FileListItem viewItem = importer.WorkFileList.Find(f => f.SourceFileName == view);
                FileListItem drawingItem = importer.WorkFileList.Find(f => f.SourceFileName == drawing);
                // Four entries: the assembly, the part reached through its reference, and the .idv
                // and .idw files that share the assembly's base name.
                Assert.Equal(4, importer.WorkFileList.Count);
                // Part and view are children of the assembly, one level below it.
                Assert.Equal(11, partItem.Level);
                Assert.True(partItem.IsChildOf(top.Number));
                Assert.Equal(11, viewItem.Level);
                Assert.True(viewItem.IsChildOf(top.Number));
                // The drawing has no parent, is a parent of the assembly and sits one level above it.
                Assert.True(top.IsChildOf(drawingItem.Number));
                Assert.False(drawingItem.IsChildOf(top.Number));
                // With the assembly at level 10, the drawing sits at level 9.
                Assert.Equal(top.Level - 1, drawingItem.Level);
            }
        }
    }
}
