/*
 * Tests ConfigManager's save and load using a fresh temporary JSON path for each test, set in the
 * constructor and deleted in Dispose, so no two tests share a file. They check three things: a
 * missing file loads as null, saved values load back unchanged, and keys absent from the JSON keep
 * ConfigItem's defaults.
 */
using ServiceRestarter.Config;
using System;
using System.IO;
using Xunit;

namespace Backend.Tests
{
    public class ConfigManagerTests : IDisposable
    {
        private readonly ConfigManager _manager = new ConfigManager();

        public ConfigManagerTests()
        {
            _manager.sConfigPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, as it is after
            // MissingFileGivesNull.
            File.Delete(_manager.sConfigPath);
        }

        [Fact]
        public void MissingFileGivesNull()
        {
            Assert.Null(_manager.LoadConfig());
        }

        [Fact]
        public void SavedSettingsLoadBack()
        {
            var ticks = new DateTime(2000, 1, 1, 22, 15, 0).Ticks;
            _manager.SaveConfig(new ConfigItem { RestartTimeTicks = ticks, RestartSql = false, RestartApi = true });

            var config = _manager.LoadConfig();

            Assert.Equal(ticks, config.RestartTimeTicks);
            Assert.False(config.RestartSql);
            Assert.True(config.RestartApi);
        }

        [Fact]
        public void FieldsMissingFromTheJsonKeepTheDefaults()
        {
            File.WriteAllText(_manager.sConfigPath, "{\n\"RestartSql\": false\n}");

            var config = _manager.LoadConfig();

            Assert.False(config.RestartSql);
            Assert.True(config.RestartApi);
            // RestartApi is expected to be true, so its default is true. The default ticks are
            // taken from a new ConfigItem rather than a fixed number.
            Assert.Equal(new ConfigItem().RestartTimeTicks, config.RestartTimeTicks);
        }
    }
}
