/*
 * Table-driven checks of two path helpers in Shared. BuildDestPath must map drive, UNC,
 * vault-share and slash-rooted sources under a root folder, and CheckPath must trim stray blanks
 * and a trailing separator.
 */
using PrileTro.Helpers;
using Xunit;

namespace PrileTro.Tests
{
    public class SharedTests
    {
        [Theory]
        [InlineData(@"C:\a\b.dwg", @"Root", @"Root\a\b.dwg")]
        [InlineData(@"C:\a\b.dwg", "", @"a\b.dwg")]
        [InlineData(@"\\server\share\a\b.dwg", @"Root", @"Root\a\b.dwg")]
        [InlineData(@"\\server\share\a\b.dwg", "", @"a\b.dwg")]
        [InlineData(@"\\server\x\Vault,Main\Proj\a.dwg", @"Root", @"Root\Proj\a.dwg")]
        [InlineData(@"\\server\x\Vault,Main\Proj\a.dwg", "", @"Proj\a.dwg")]
        [InlineData("/tmp/a/b.dwg", @"Root", @"Root\tmp\a\b.dwg")]
        [InlineData("/tmp/a/b.dwg", "", @"tmp\a\b.dwg")]
        [InlineData(@"\\server\x\Vault,Main.dwg", @"Root", @"Root\Vault,Main.dwg")]
        [InlineData("tmp/a/b.dwg", @"Root", "")]
        public void BuildDestPathMapsEachSourceForm(string source, string root, string expected)
        {
            // The preset value shows that dest is always written. A relative source such as
            // tmp/a/b.dwg gives an empty string, and a share path loses everything up to the
            // "Vault,Main" segment, so Proj\a.dwg lands under Root.
            string dest = "unchanged";
            Shared.BuildDestPath(source, root, ref dest);
            Assert.Equal(expected, dest);
        }

        [Theory]
        [InlineData(@"C:\Proj\ A", false, @"C:\Proj\A")]
        [InlineData(@"P\", true, "P")]
        public void CheckPathKeepsAOneLetterSegmentNextToARemovedRun(string path, bool removeLast, string expected)
        {
            // A blank before a one-letter segment is dropped, and removeLast strips the trailing
            // separator from P\.
            Assert.Equal(expected, Shared.CheckPath(path, removeLast));
        }
    }
}
