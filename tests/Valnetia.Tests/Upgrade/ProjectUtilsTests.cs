/*
 * Checks that GetUpgrade finds nothing in an empty main directory and, once version folders exist,
 * returns the update file of the numerically newest version. The test deletes and recreates the
 * real main directory, and removes it again at the end.
 */
using System;
using System.IO;
using System.Text;
using Valnetia.Upgrade.Core;
using Xunit;

namespace Valnetia.Tests.Upgrade
{
    public class ProjectUtilsTests
    {
        [Fact]
        public void GetUpgradeTakesTheNewestFileAndNothingWithoutOne()
        {
            var main = ProjectUtils.GetMainDir();
            if (Directory.Exists(main))
            {
                Directory.Delete(main, true);
            }
            Directory.CreateDirectory(main);
            try
            {
                SoftwareVersionDto none;
                // With no version folders, the result is an empty path and a null DTO.
                Assert.Equal("", ProjectUtils.GetUpgrade(out none));
                Assert.Null(none);

                foreach (var version in new[] { "1.2.0", "1.10.1", "1.9.0" })
                {
                    var dir = Path.Combine(main, "app." + version);
                    Directory.CreateDirectory(dir);
                    var json = "{\"Version\":\"" + version + "\"}";
                    // Each update file holds Base64-encoded UTF-8 JSON carrying only the version.
                    File.WriteAllText(Path.Combine(dir, ProjectUtils.UPDATE_FILE_UPDATE_NAME),
                        Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
                }

                SoftwareVersionDto newest;
                var file = ProjectUtils.GetUpgrade(out newest);
                // 1.10.1 beats 1.9.0 and 1.2.0 by number; a plain text comparison would pick
                // 1.9.0.
                Assert.Equal("1.10.1", newest.Version);
                Assert.Equal(Path.Combine(main, "app.1.10.1", ProjectUtils.UPDATE_FILE_UPDATE_NAME), file);
            }
            finally
            {
                Directory.Delete(main, true);
            }
        }
    }
}
