using System;
using System.Collections.Generic;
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
            string[] names = { "/v/top.dwg", "/v/a.dwg", "/v/b.dwg", "/v/c.dwg", "/v/d.dwg" };
            int[] levels = { 10, 11, 11, 11, 11 };
            for (int i = 0; i < names.Length; i++)
                importer.AddNewListEntry(names[i], levels[i], i == 0 ? -1 : 0);
            importer.WorkFileList.ForEach(item => item.Status = FileListItem.DocStatus.StatOK);
            importer.WorkFileList[2].Status = FileListItem.DocStatus.StatError;

            importer.ResetLevelEnum(11);
            List<string> given = new List<string>();
            for (FileListItem item = importer.NextEntryByLevel; item != null && given.Count < 10; item = importer.NextEntryByLevel)
                given.Add(item.SourceFileName);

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
                int fromWalk = importer.AddNewListEntry("/tmp/x/top.dwg", 12, 1);

                Assert.Equal(fromPage, fromWalk);
                Assert.Single(importer.WorkFileList);
            }
            finally
            {
                Environment.CurrentDirectory = saved;
            }
        }
    }
}
