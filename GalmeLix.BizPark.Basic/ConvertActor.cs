using System;
using System.Collections;
using System.Text;

namespace GalmeLix.BizPark.Basic
{
	/// <summary>
	/// 类型转换
	/// </summary>
	public class ConvertActor
	{
		public static DictionaryEntry[] FromHashTable(IDictionary table)
		{
			DictionaryEntry[] entries = new DictionaryEntry[table.Count];
			table.CopyTo(entries, 0);
			return entries;
		}

		public static Hashtable FromDictionaryEntryArray(DictionaryEntry[] entries)
		{
			Hashtable table = new Hashtable();
			if (entries != null)
			{
				foreach (DictionaryEntry entry in entries)
					table[entry.Key] = entry.Value;
			}
			return table;
		}

		/// <summary>
		/// The values of the dictionary as an array of the given element type.
		/// </summary>
		public static Array ToArray(Type type, IDictionary table)
		{
			Array array = Array.CreateInstance(type, table.Count);
			table.Values.CopyTo(array, 0);
			return array;
		}

		public static string ToHex(byte[] data)
		{
			StringBuilder sb = new StringBuilder(data.Length * 2);
			foreach (byte b in data)
				sb.Append(b.ToString("X2"));
			return sb.ToString();
		}

		public static byte[] FromHex(string hex)
		{
			byte[] data = new byte[hex.Length / 2];
			for (int i = 0; i < data.Length; i++)
				data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			return data;
		}

		/// <summary>
		/// "true" in any case or "1" is true.
		/// </summary>
		public static bool ToBoolean(string value)
		{
			return string.Compare(value, bool.TrueString, true) == 0 || value == "1";
		}

		public static DateTime ToDateTime(string value)
		{
			return DateTime.Parse(value);
		}

		/// <summary>
		/// The enum value of the name (any case) or number; null when the text names none.
		/// </summary>
		public static object StringToEnum(Type type, string value)
		{
			try
			{
				return Enum.Parse(type, value, true);
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
