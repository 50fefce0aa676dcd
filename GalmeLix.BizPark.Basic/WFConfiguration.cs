using System;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 系统配置信息。
	/// </summary>
	[Serializable()]
	public class WFConfiguration
	{
		public const string CUSTOMASSEMBLYFOLDER = "Plugin";
		private string m_Provider;
		private string m_ConnectionString;
		private int m_MaxWorkThread;
		private int m_DBPool;
		private bool m_Debug;

		private string m_ApplicationPath = string.Empty;

		private bool m_Firewall = true;

		/// <summary>
		/// 构造函数。
		/// </summary>
		private WFConfiguration()
		{

			try
			{
				m_Provider = ConfigActor.GetAppSettingValue("Provider","System.Data.OleDb");
				// Null when unset, so ConnectionString stays null and no decryption is tried.
				m_ConnectionString = ConfigActor.GetAppSettingValue("ConnectionString",null);
				if (!String.IsNullOrEmpty(m_ConnectionString))
				{
					// Decrypted with empty key and IV arguments.
					m_ConnectionString = CryptActor.DESDecrypt(m_ConnectionString,string.Empty,string.Empty);
				}
				// Parse failures land in the catch, leaving this and later fields at their
				// defaults (0, false); Firewall stays true.
				m_MaxWorkThread =int.Parse(ConfigActor.GetAppSettingValue("MaxWorkThread", "10"));
				m_DBPool  =int.Parse(ConfigActor.GetAppSettingValue("DBPool", "10"));
				m_Firewall = bool.Parse(ConfigActor.GetAppSettingValue("IsTrustClient","true"));
				m_Debug = bool.Parse(ConfigActor.GetAppSettingValue("Debug","false"));
			}
			catch(Exception ex)
			{
				// Logger's static constructor reads Instance, so reaching it from here sees
				// Instance not yet assigned; it then leaves Debug off.
				Logger.Write(ex);
			}
		}

		/// <summary>
		/// 单实例。
		/// </summary>
		public static readonly WFConfiguration Instance = new WFConfiguration();

		/// <summary>
		/// 连接池的连接数量。
		/// </summary>
		public int MaxDBPool
		{
			get
			{
				return m_DBPool;
			}
			set
			{
				m_DBPool = value;
			}
		}

		/// <summary>
		/// 允许的最大线程。
		/// </summary>
		public int MaxWorkThread
		{
			get
			{
				return m_MaxWorkThread;
			}
			set
			{
				m_MaxWorkThread = value;
			}
		}

		/// <summary>
		/// 所在应用目录的绝对路径。
		/// </summary>
		public string ApplicationPath
		{
			get
			{
				return m_ApplicationPath;
			}
			set
			{
				// Always keeps one trailing backslash so callers can append file names directly; a
				// null value throws.
				if (value.EndsWith("\\"))
				{
					m_ApplicationPath = value;
				}
				else
				{
					m_ApplicationPath = value + "\\";
				}
			}
		}

		/// <summary>
		/// 数据提供程序。
		/// </summary>
		public string Provider
		{
			get
			{
				return m_Provider;
			}
			set
			{
				m_Provider = value;
			}
		}
		/// <summary>
		/// 数据库联接字符串。
		/// </summary>
		public string ConnectionString
		{
			get
			{
				return m_ConnectionString;
			}
			set
			{
				m_ConnectionString = value;
			}
		}

		/// <summary>
		/// 防火墙设置。
		/// </summary>
		public bool Firewall
		{
			get
			{
				return m_Firewall;
			}
		}
		/// <summary>
		/// 是否调试。
		/// </summary>
		public bool Debug
		{
			get
			{
				return m_Debug;
			}
		}
	}
}
