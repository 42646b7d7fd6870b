using System.IO;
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
        public void LoggerStartsANewLogInItsFolderAndAppends()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "plugin.log");
            var logger = new Logger(path);
            logger.WriteToLogAsync("first").Wait();
            logger.WriteToLogAsync("second").Wait();

            var restarted = new Logger(path);
            Assert.False(File.Exists(path));
            restarted.WriteToLogAsync("third").Wait();

            var lines = File.ReadAllLines(path);
            Assert.Single(lines);
            Assert.EndsWith(": third", lines[0]);
        }
    }
}
