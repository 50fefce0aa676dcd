using System.Configuration;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 配置文件读写
	/// </summary>
	public class ConfigActor
	{
		/// <summary>
		/// Reads an appSettings value of the running program; null when it is missing.
		/// </summary>
		public static string GetAppSettingValue(string key)
		{
			return ConfigurationManager.AppSettings[key];
		}

		public static string GetAppSettingValue(string key, string defaultValue)
		{
			string value = ConfigurationManager.AppSettings[key];
			return value == null ? defaultValue : value;
		}

		/// <summary>
		/// Writes an appSettings value into the config file of the given program, adding the key
		/// when it is missing, and reloads the section so the new value is read at once.
		/// </summary>
		public static void SetConfiguration(string key, string value, string exePath, bool encrypt)
		{
			Configuration cfg = ConfigurationManager.OpenExeConfiguration(exePath);
			if (encrypt)
				value = CryptActor.DESEncrypt(value, string.Empty, string.Empty);
			if (cfg.AppSettings.Settings[key] == null)
				cfg.AppSettings.Settings.Add(key, value);
			else
				cfg.AppSettings.Settings[key].Value = value;
			cfg.Save();
			ConfigurationManager.RefreshSection("appSettings");
		}

		/// <summary>
		/// Opens the given .config file for reading and writing.
		/// </summary>
		public static Configuration GetAppConfig(string configFile)
		{
			ExeConfigurationFileMap map = new ExeConfigurationFileMap();
			map.ExeConfigFilename = configFile;
			return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
		}
	}
}
