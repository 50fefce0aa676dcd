/*
 * Looks up strings by integer id in an encrypted embedded resource and caches each result in a
 * shared dictionary under a lock. The first lookup opens the resource and reads a header that sets
 * how each entry's key is found. Each id is XORed into a stream offset, and the entry there is
 * read and decrypted with LcgCipher. The bytes are also XORed with the public key token when the
 * assembly has one. Once two strings are cached, the reader and key material are released.
 */
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class StringTable
{
	/// <summary>
	/// Once two entries are cached the reader and keys are dropped, so a later miss reopens the
	/// resource.
	/// </summary>
	private static readonly Dictionary<int, string> cache = new Dictionary<int, string>(2);

	private static BinaryReader reader;

	private static byte[] sharedKey;

	private static short keyLength;

	private static bool hashOnly;

	private static byte[] publicKeyToken;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string Lookup(int id)
	{
		string value;
		lock (cache)
		{
			if (!cache.TryGetValue(id, out value))
			{
				if (reader == null)
				{
					Assembly executingAssembly = Assembly.GetExecutingAssembly();
					hashOnly = false;
					reader = new BinaryReader(executingAssembly.GetManifestResourceStream("\u2000\u2004\u2004\u2008\u2007\u2006\u2001\u2005\u2002\u2003\u2002\u200A"));
					// A nonzero header is the length of one key shared by all entries; zero means
					// a second value gives a fixed per-entry key length, with -1 meaning each
					// entry stores its own.
					int headerLength = reader.ReadInt16() ^ 0x155F;
					if (headerLength != 0)
					{
						sharedKey = reader.ReadBytes(headerLength);
					}
					else
					{
						keyLength = (short)(reader.ReadInt16() ^ 0x3301);
					}
					AssemblyName name = executingAssembly.GetName();
					publicKeyToken = name.GetPublicKeyToken();
					// An empty token counts as none, so unsigned assemblies skip the token XOR
					// pass.
					if (publicKeyToken != null && publicKeyToken.Length == 0)
					{
						publicKeyToken = null;
					}
				}
				int offset = id ^ -765139118;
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
						entryKeyLength = (short)(reader.ReadInt16() ^ 0x7D59 ^ offset);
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
				int size = reader.ReadInt32() ^ offset ^ -840822498;
				// The decoded size's top bit marks one byte per char instead of UTF-16, and is
				// cleared before reading.
				bool isAnsi = (size & int.MinValue) != 0;
				if (isAnsi)
				{
					size &= int.MaxValue;
				}
				byte[] bytes = LcgCipher.Decrypt(key, reader.ReadBytes(size));
				if ((publicKeyToken != null) != hashOnly)
				{
					for (int i = 0; i < size; i++)
					{
						byte tokenByte = publicKeyToken[i & 7];
						// Cycles over eight token bytes, rotating each left by 3.
						tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
						bytes[i] ^= tokenByte;
					}
				}
				if (isAnsi && !hashOnly)
				{
					char[] chars = new char[size];
					for (int j = 0; j < size; j++)
					{
						chars[j] = (char)bytes[j];
					}
					value = new string(chars);
				}
				else
				{
					value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
				}
				if (hashOnly)
				{
					value = (id + size ^ 0xE4A78).ToString("X");
				}
				value = string.Intern(value);
				cache.Add(id, value);
				if (cache.Count == 2)
				{
					reader.Close();
					reader = null;
					publicKeyToken = null;
					sharedKey = null;
				}
			}
		}
		return value;
	}
}
