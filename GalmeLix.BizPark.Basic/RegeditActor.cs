/*
 * Wraps one registry hive, chosen in the constructor, with methods that read, write, create and
 * delete subkeys and values. Failures come back as the default value, false or null rather than as
 * exceptions. GetRegVal, SetRegVal and DelRegKeyVal close the root key in finally on every call,
 * and Dispose closes it and nulls the field.
 */
using System;
using System.Runtime;

using Microsoft.Win32;

namespace GalmeLix.BizPark.Basic
{
	///<summary>
	///注册表处理
	///</summary>
	[Serializable]
	public class RegeditActor : IDisposable 
	{
		RegistryKey rootkey;

		public RegeditActor(RegeditKeys key)
		{
			switch(key)
			{
				case RegeditKeys.HKEY_CLASSES_ROOT: rootkey = Registry.ClassesRoot; break;
				case RegeditKeys.HKEY_CURRENT_USER: rootkey = Registry.CurrentUser; break;
				case RegeditKeys.HKEY_USERS: rootkey = Registry.Users; break;
				case RegeditKeys.HKEY_CURRENT_CONFIG: rootkey = Registry.CurrentConfig; break;
				// Any RegeditKeys value other than the four above selects LocalMachine.
				default: rootkey = Registry.LocalMachine; break;
			}
		}

		/// <summary>
		/// 取得注册表值
		/// </summary>
		/// <param name="path">路径</param>
		/// <param name="key">键名</param>
		/// <returns>值</returns>
		public string GetRegVal(string path, string key, string def)
		{
			try
			{
				RegistryKey theSubKey = rootkey.OpenSubKey(path);
				if(theSubKey == null)
				{
					// A missing path is created as a side effect of reading, and def is returned.
					CreateRegKey(path);
					return def;
				}
				// GetValue yields def when the value name is absent. If def is also null, ToString
				// throws and the catch returns null.
				return theSubKey.GetValue(key, def).ToString();
			}
			catch{
				return def;
			}
			finally
			{
				rootkey.Close();
			}
		}

		/// <summary>
		/// 设置注册表值
		/// </summary>
		/// <param name="path">路径</param>
		/// <param name="key">键名</param>
		/// <param name="val">值</param>
		public bool SetRegVal(string path, string key, string val)
		{
			try
			{
				// The key is opened writable because SetValue needs write access.
				RegistryKey theSubKey = rootkey.OpenSubKey(path, true);
				if(theSubKey == null)
				{
					// If creation fails this is null, SetValue throws, and the catch returns
					// false.
					theSubKey = CreateRegKey(path);
				}
				theSubKey.SetValue(key, val);
				theSubKey.Flush();
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				rootkey.Close();
			}
		}

		/// <summary>
		/// 创建注册表键/值
		/// </summary>
		/// <param name="path">路径</param>
		public RegistryKey CreateRegKey(string path)
		{
			try
			{
				return rootkey.CreateSubKey(path);
			}
			catch{}
			return null;
		}

		/// <summary>
		/// 删除注册表子路径
		/// </summary>
		/// <param name="path">路径</param>
		public bool DelRegSubKey(string path)
		{
			try
			{
				// DeleteSubKey throws when the path is missing or still has subkeys, and both
				// cases give false.
				rootkey.DeleteSubKey(path);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 删除注册表键值路径,include子path
		/// </summary>
		/// <param name="path">路径</param>
		public bool DelRegSubKeyTree(string path)
		{
			try
			{
				// Unlike DelRegSubKey, this also removes every nested subkey.
				rootkey.DeleteSubKeyTree(path);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 删除注册表键值
		/// </summary>
		/// <param name="path">路径</param>
		/// <param name="key">键名</param>
		/// <returns>删除成功</returns>
		public bool DelRegKeyVal(string path, string key)
		{ // 删除注册表的key Val
			try
			{
				RegistryKey theSubKey = rootkey.OpenSubKey(path, true);
				if(theSubKey != null)
				{
					// DeleteValue throws for a missing value name, which also ends in false.
					theSubKey.DeleteValue(key);
					return true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}
			finally
			{
				rootkey.Close();
			}
		}

		public void Dispose()
		{
			if(rootkey!=null)
			{
				rootkey.Close();
				rootkey = null;
			}
		}
	}
}
