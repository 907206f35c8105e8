/*
 * Checks that all three ways ZipHelper zips a folder put every entry under the folder's own name,
 * "Recipe/…", and that zipping a folder that does not exist returns false. Each run builds a new
 * folder under the temp path with one file at the top and one in a subfolder, and zips it to a
 * file next to it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using ZalmeFen.Controls.UIControl.Helper;

namespace ZalmeFen.Tests.Controls
{
    /// <summary>
    /// Recipe export zips a recipe folder; the recipe screen itself is WPF and runs on Windows.
    /// </summary>
    public class RecipeExportTests
    {
        private static string RecipeFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Recipe");
            Directory.CreateDirectory(Path.Combine(folder, "Sub"));
            File.WriteAllText(Path.Combine(folder, "a.xml"), "a");
            File.WriteAllText(Path.Combine(folder, "Sub", "b.xml"), "b");
            return folder;
        }

        /// <summary>
        /// Keeps file entries only, turns backslashes into slashes, removes a leading slash and
        /// sorts ordinally; "Recipe/Sub/b.xml" sorts first because 'S' comes before 'a'.
        /// </summary>
        private static string[] Files(string zip)
        {
            using (var file = new ZipFile(zip))
                return file.Cast<ZipEntry>().Where(e => e.IsFile).Select(e => e.Name.Replace('\\', '/').TrimStart('/')).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void AnExportedRecipeKeepsItsTopFolderInEveryEntry()
        {
            var folder = RecipeFolder();
            // Every call below writes to this same path, so each check reads the archive the call
            // just made.
            var zip = folder + ".zip";

            Assert.True(new ZipHelper().Zip(folder, zip));
            Assert.Equal(new[] { "Recipe/Sub/b.xml", "Recipe/a.xml" }, Files(zip));

            // Zipping the folder directly, not through Zip, gives the same entries.
            Assert.True(new ZipHelper().ZipDirectory(folder, zip));
            Assert.Equal(new[] { "Recipe/Sub/b.xml", "Recipe/a.xml" }, Files(zip));

            // The static form takes a cancellation token and returns nothing, so only the entries
            // are checked.
            ZipHelper.CompressDirectoryToZip(folder, zip, CancellationToken.None);
            Assert.Equal(new[] { "Recipe/Sub/b.xml", "Recipe/a.xml" }, Files(zip));
            Assert.False(new ZipHelper().Zip(folder + "-missing", zip));
        }
    }
}
