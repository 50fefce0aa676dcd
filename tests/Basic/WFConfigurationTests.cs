/*
 * Writes a config whose MaxWorkThread is not a number and whose LogFolder is a new temporary
 * folder, makes it the configuration of a new AppDomain, and reads the settings there. The case
 * passes when the read gives 0 and exactly one .log file appears in that folder.
 */
using System;
using System.IO;
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Basic
{
    public class WFConfigurationTests
    {
        // The settings are read once per program, so each case runs in a domain of its own with
        // its own config file.
        [Fact]
        public void NonNumericSettingIsLoggedAndTheConfigurationStillLoads()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string config = Path.Combine(dir, "engine.config");
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings>" +
                "<add key=\"MaxWorkThread\" value=\"ten\" /><add key=\"LogFolder\" value=\"" + dir + "\" />" +
                "</appSettings></configuration>");
            AppDomainSetup setup = new AppDomainSetup();
            // The new domain loads the test and engine assemblies from the same folder as this
            // one.
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = config;
            AppDomain domain = AppDomain.CreateDomain("settings", null, setup);
            try
            {
                domain.DoCallBack(ReadConfiguration);
                Assert.Single(Directory.GetFiles(dir, "*.log"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        private static void ReadConfiguration()
        {
            // "ten" cannot be parsed as a number, so MaxWorkThread is expected to come back as 0.
            Assert.Equal(0, WFConfiguration.Instance.MaxWorkThread);
        }
    }
}
