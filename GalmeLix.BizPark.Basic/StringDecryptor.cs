/*
 * Returns strings by integer id from an embedded resource stream and caches them, with every step
 * under a lock on the cache. The first miss opens the resource and reads a header that selects
 * either one shared key or keys stored with each entry. The id, XORed with a constant, gives the
 * entry's stream offset. Each entry's bytes pass through ByteDecryptor.Transform, are optionally
 * XORed with the assembly's public key token, and are decoded as single-byte characters or UTF-16.
 * Results are interned. Once 60 are cached, the reader and key state are dropped, and a later miss
 * reopens them.
 */
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

internal static class StringDecryptor {
    #region Fields

    /// <summary>
    /// The reader stays open only from the first cache miss until the cache reaches 60 entries.
    /// </summary>
    private static BinaryReader reader;

    private static byte[] sharedKey;

    private static short keyLength;

    private static bool invalid;

    private static byte[] publicKeyToken;

    private static readonly Dictionary<int, string> cache = new Dictionary<int, string>(60);

    #endregion

    #region Methods

    [MethodImpl(MethodImplOptions.NoInlining)]
	public static string DecryptString(int id) {
		string s;
		lock (cache) {
			if (!cache.TryGetValue(id, out s)) {
				if (reader == null) {
					Assembly current = Assembly.GetExecutingAssembly();
					invalid = false;
					reader = new BinaryReader(current.GetManifestResourceStream("\u2004\u2001\u2005\u2002\u2004\u2005\u200B\u2005\u2006\u2007\u2009\u2005\u200A\u2000"));
					// A zero header selects per-entry keys with a fixed or stored length; a
					// nonzero header is the byte count of one shared key.
					short header = (short)(reader.ReadInt16() ^ 14779);
					if (header == 0) {
						keyLength = (short)(reader.ReadInt16() ^ 26987);
					} else {
						sharedKey = reader.ReadBytes(header);
					}
					AssemblyName name = current.GetName();
					publicKeyToken = name.GetPublicKeyToken();
					if (publicKeyToken != null && publicKeyToken.Length == 0)
						publicKeyToken = null;
				}
				// Every entry is located by seeking, so entries can be read in any order.
				int num = id ^ 1009313187;
				reader.BaseStream.Position = num;
				byte[] text;
				if (sharedKey != null)
					text = sharedKey;
				else {
					short num2;
					// A keyLength of -1 means each entry stores its own key length before its
					// data.
					if (keyLength == -1)
						num2 = (short)(reader.ReadInt16() ^ -22085 ^ num);
					else
						num2 = keyLength;
					if (num2 == 0)
						text = null;
					else
						text = reader.ReadBytes(num2);
				}
				int num3 = reader.ReadInt32() ^ num ^ -2122166966;
				// The high bit of the stored length selects single-byte character decoding and is
				// cleared to give the byte count.
				bool flag = (num3 & int.MinValue) != 0;
				if (flag)
					num3 &= int.MaxValue;
				byte[] array = ByteDecryptor.Transform(text, reader.ReadBytes(num3));
				// In this code invalid is only ever set false, so the extra XOR runs exactly when
				// the assembly has a non-empty public key token.
				if ((publicKeyToken != null) != invalid)
					for (int j = 0; j < num3; j = j + 1) {
						// Cycles through the 8 token bytes, each rotated left by 3 bits; for
						// example 0x81 becomes 0x0C.
						byte b = publicKeyToken[j & 7];
						unchecked {
							b = (byte)((b << 3) | (b >> 5));
						}
						array[j] ^= b;
					}
				if (flag && !invalid) {
					// Each byte is widened to one char, so byte 0x41 becomes U+0041.
					char[] array2 = new char[num3];
					for (int k = 0; k < num3; k++)
						array2[k] = (char)array[k];
					s = new string(array2);
				} else
					s = System.Text.Encoding.Unicode.GetString(array, 0, array.Length);
				if (invalid)
					unchecked {
						s = (id + num3 ^ 936568).ToString("X");
					}
				s = string.Intern(s);
				cache.Add(id, s);
				// The count reaches 60 only through Add above, so the reader is closed at most
				// once for each time it is opened.
				if (cache.Count == 60) {
					reader.Close();
					reader = null;
					publicKeyToken = null;
					sharedKey = null;
				}
			}
		}
		return s;
	}

	#endregion
}
