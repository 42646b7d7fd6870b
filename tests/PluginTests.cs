/*
 * Checks that PluginVersion reports ModuleVersions.Version, and that Logger creates its log file
 * together with its folder and appends to it.
 */
using System.IO;
using System.Threading.Tasks;
using UniteAudioCameraHubModule.Constants;
using Xunit;

namespace UniteAudioCameraHubModule.Tests
{
    public class PluginTests
    {
        [Fact]
        public void VersionIsTheModuleVersion()
        {
            Assert.Equal(ModuleVersions.Version, PluginVersion.GetVersion().ToString());
        }

        [Fact]
        public async Task LoggerStartsANewLogInItsFolderAndAppends()
        {
            // The random folder name does not exist yet, so the Logger must create it, and each
            // run gets a file of its own.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "plugin.log");
            var logger = new Logger(path);
            await logger.WriteToLogAsync("first");
            await logger.WriteToLogAsync("second");

            var restarted = new Logger(path);
            // Constructing a Logger on an existing path removes the old file before anything is
            // written.
            Assert.False(File.Exists(path));
            await restarted.WriteToLogAsync("third");

            var lines = File.ReadAllLines(path);
            Assert.Single(lines);
            // After the restart only "third" remains, written after a prefix that ends in ": ".
            Assert.EndsWith(": third", lines[0]);
        }
    }
}
