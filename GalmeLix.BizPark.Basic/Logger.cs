using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Text;
namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 日志记录。
	/// </summary>
	public class Logger
	{
		static string m_strLogRecordFile = null;
		static string m_CurrentDateTime = null;
		static string m_logPath;
		static private bool m_Debug = false; // 是否记录详细日志
		/// <summary>
		/// log记录。
		/// </summary>
		static Logger()
		{
			// Touching WFConfiguration here runs its constructor, which logs its own exceptions
			// through this class; the two type initializers depend on each other. When that
			// constructor is what first reaches this class, Instance is still null here: its
			// settings failed before Debug was read, so Debug stays off.
			m_Debug = WFConfiguration.Instance != null && WFConfiguration.Instance.Debug;
			// The fallback is the relative path "logpath", so without the setting logs land under
			// the current directory.
			m_logPath = ConfigActor.GetAppSettingValue("LogFolder", "logpath");
			try
			{
				if (!Directory.Exists(m_logPath))
				{
					Directory.CreateDirectory(m_logPath);
				}
			}
			catch {}
		}

		/// <summary>
		/// debug相关的记录。
		/// </summary>
		/// <param name="message">记录的内容。</param>
		public static void Debug(string message)
		{
			if (m_Debug)
			{
				Write(message);
			}
		}

		/// <summary>
		/// 记录消息。
		/// </summary>
		/// <param name="message">记录的内容。</param>
		public static void Write(string message)
		{
			try
			{
				string fileName = GetLogFile();
				File.AppendAllText(fileName,ProcessMessage(message));
			}
			catch{}
		}
		/// <summary>
		/// 记录异常消息。
		/// </summary>
		/// <param name="ex">异常信息。</param>
		public static void Write(Exception ex)
		{
			try
			{
				string fileName = GetLogFile();
				File.AppendAllText(fileName,ProcessException(ex));
			}
			catch{}
		}

		/// <summary>
		/// 处理message。
		/// </summary>
		/// <param name="message">要处理的内容。</param>
		/// <returns>处理后的文本。</returns>
		private static string ProcessMessage(string message)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(DateTime.Now.ToString("yyyy'-'MM'-'dd'|'HH':'mm':'ss"));
			sb.Append("\r\n");
			sb.Append(message);
			sb.Append("\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// 处理exception message。
		/// </summary>
		/// <param name="ex">要处理的内容。</param>
		/// <returns>处理后的文本。</returns>
		private static string ProcessException(Exception ex)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(DateTime.Now.ToString("yyyy'-'MM'-'dd'|'HH':'mm':'ss"));
			sb.Append("\r\n");
			sb.Append("Source: "+ex.Source);
			sb.Append("\r\n");
			sb.Append("TargetSite: "+ex.TargetSite);
			sb.Append("\r\n");
			sb.Append("Message: "+ex.Message);
			sb.Append("\r\n");
			sb.Append("StackTrace: "+ex.StackTrace);
			sb.Append("\r\n");
			return sb.ToString();
		}

		private static string GetLogFile()
		{
			// A new day resets the file to yyyyMMdd.log.
			if (m_CurrentDateTime != DateTime.Now.ToString("yyyyMMdd"))
			{
				m_CurrentDateTime = DateTime.Now.ToString("yyyyMMdd");
				m_strLogRecordFile = null;
			}
			if (string.IsNullOrEmpty(m_strLogRecordFile))
			{
				m_strLogRecordFile = Path.Combine(m_logPath, m_CurrentDateTime+".log");
			}
			bool exists = true;
			do
			{
				exists = true;
				FileInfo info = new FileInfo(m_strLogRecordFile);
				if (info.Exists){
					// Rolls over past 5120 KB, i.e. over 5 MB.
					if((info.Length/1024)>5120){//5M
						exists=false;
						// The overflow name uses a 12-hour clock (hh) without AM/PM, so 09:15 and
						// 21:15 map to the same file; if that file is also full the loop generates
						// the same name again and spins until the minute changes.
						m_strLogRecordFile = Path.Combine(m_logPath, DateTime.Now.ToString("yyMMddhhmm")+".log");
					}
				}
			} while(!exists);
			return m_strLogRecordFile;
		}
	}
}
