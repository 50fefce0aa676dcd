/*
 * Decodes strings by integer id from an embedded resource and caches each result, with all state
 * guarded by a lock on the cache. On first use it opens the resource and reads a header that picks
 * either one shared key or per-entry keys. Each lookup seeks to an offset derived from the id,
 * reads the key and length, and unmasks the bytes with StreamCipher.XorWithKeystream and then the
 * assembly's public key token. Once 162 strings are cached, the reader and keys are released.
 */
using System.IO;
using System.Reflection;
using System.Text;

internal static class StringResolver
{
	private static System.IO.BinaryReader reader;

	private static byte[] sharedKey;

	private static short keyLength;

	private static byte[] publicKeyToken;

	private static readonly System.Collections.Generic.Dictionary<int, string> cache = new System.Collections.Generic.Dictionary<int, string>(162);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static string ResolveString(int id)
	{
		lock (cache)
		{
			string value;
			if (cache.TryGetValue(id, out value))
			{
				return value;
			}
			if (reader == null)
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				reader = new BinaryReader(assembly.GetManifestResourceStream("\u200B\u200A\u2009\u2001\u200B\u2002\u2007\u2003\u2004\u2009\u200B\u2009"));
				short length = (short)(reader.ReadInt16() ^ -8371);
				// A zero header length means there is no shared key; the next value sets keyLength
				// instead, where -1 makes each entry store its own key length.
				if (length == 0)
				{
					keyLength = (short)(reader.ReadInt16() ^ 28427);
				}
				else
				{
					sharedKey = reader.ReadBytes((int)length);
				}
				AssemblyName name = assembly.GetName();
				publicKeyToken = name.GetPublicKeyToken();
				// An empty token is treated like no token, so the token masking step is skipped.
				if (publicKeyToken != null && publicKeyToken.Length == 0)
				{
					publicKeyToken = null;
				}
			}
			int offset = id ^ -920227221;
			reader.BaseStream.Position = (long)offset;
			byte[] key;
			if (sharedKey != null)
			{
				key = sharedKey;
			}
			else
			{
				short entryKeyLength;
				if (keyLength == -1)
				{
					entryKeyLength = (short)(reader.ReadInt16() ^ 6990 ^ offset);
				}
				else
				{
					entryKeyLength = keyLength;
				}
				if (entryKeyLength == 0)
				{
					key = null;
				}
				else
				{
					key = reader.ReadBytes((int)entryKeyLength);
				}
			}
			int length2 = reader.ReadInt32() ^ offset ^ -2093376875;
			// The top bit of the stored length flags one byte per character; clearing it leaves
			// the byte count. Otherwise the bytes are read as UTF-16 little-endian.
			bool singleByte = (length2 & int.MinValue) != 0;
			if (singleByte)
			{
				length2 &= int.MaxValue;
			}
			byte[] data = StreamCipher.XorWithKeystream(key, reader.ReadBytes(length2));
			if (publicKeyToken != null)
			{
				for (int i = 0; i < length2; i++)
				{
					byte b = publicKeyToken[i & 7];
					// Rotates the token byte left by three bits, e.g. 0x81 becomes 0x0C.
					b = (byte)((b << 3) | (b >> 5));
					data[i] = (byte)(data[i] ^ b);
				}
			}
			if (singleByte)
			{
				char[] chars = new char[length2];
				for (int j = 0; j < length2; j++)
				{
					chars[j] = (char)data[j];
				}
				value = new string(chars);
			}
			else
			{
				value = Encoding.Unicode.GetString(data, 0, data.Length);
			}
			value = string.Intern(value);
			cache.Add(id, value);
			// At 162 cached entries the stream is closed and the key state is dropped.
			if (cache.Count == 162)
			{
				reader.Close();
				reader = null;
				publicKeyToken = null;
				sharedKey = null;
			}
			return value;
		}
	}
}
