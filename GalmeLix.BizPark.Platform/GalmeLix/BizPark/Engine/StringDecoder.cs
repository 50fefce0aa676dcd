/*
 * Returns strings by integer id from an embedded resource, decoding each one on first request and
 * caching it under a lock. On first use it opens the resource and reads a header that either
 * carries one shared key or says how per-entry keys are sized. It also takes the assembly's public
 * key token. Each id is turned into a stream offset, where an entry key, a length with a flag bit,
 * and the encrypted bytes are read. These bytes go to CipherHelper and are then XORed with the
 * token.
 */
namespace GalmeLix.BizPark.Engine
{
    using System.Reflection;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;

    internal static class StringDecoder
    {
        /// <summary>
        /// Capacity matches the count at which resources are released; a later uncached id finds
        /// reader null and reopens the resource.
        /// </summary>
        private static readonly Dictionary<int, string> cache = new Dictionary<int, string>(7);

        private static BinaryReader reader;

        private static byte[] sharedKey;

        private static short keyLength;

        private static byte[] tokenKey;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetString(int id)
        {
            string item;
			System.Threading.Monitor.Enter(cache);
			try
			{
				if (!cache.TryGetValue(id, out item))
				{
					if (reader == null)
					{
						Assembly currentAssembly = Assembly.GetExecutingAssembly();
						reader = new BinaryReader(currentAssembly.GetManifestResourceStream("\u2002\u2000\u200A\u2002\u2006\u200A\u2008\u2008\u2003\u2007\u2002\u2004\u200B\u2009"));
						short length = (short)(reader.ReadInt16() ^ 19033);
						// Nonzero means a shared key of that many bytes follows; zero means a
						// second value sets keyLength, where -1 makes each entry store its own key
						// size.
						if (length != 0)
						{
							sharedKey = reader.ReadBytes(length);
						}
						else
						{
							keyLength = (short)(reader.ReadInt16() ^ -2849);
						}
						tokenKey = currentAssembly.GetName().GetPublicKeyToken();
						// An empty token, as from an unsigned assembly, is treated as absent so
						// the token XOR is skipped.
						if (tokenKey != null && tokenKey.Length == 0)
						{
							tokenKey = null;
						}
					}
					int position = id ^ 0x03032702;
					reader.BaseStream.Position = position;
					byte[] left;
					if (sharedKey != null)
					{
						left = sharedKey;
					}
					else
					{
						short keySize = keyLength;
						if (keySize == -1)
						{
							keySize = (short)(reader.ReadInt16() ^ 3655 ^ position);
						}
						left = (keySize == 0) ? null : reader.ReadBytes(keySize);
					}
					int count = reader.ReadInt32() ^ position ^ -860454763;
					// The top bit marks one byte per character; e.g. 0x80000004 gives 4 bytes
					// forming 4 chars.
					bool flag = (count & 0x80000000) != 0;
					if (flag)
					{
						count &= 0x7fffffff;
					}
					byte[] data = CipherHelper.Decrypt(left, reader.ReadBytes(count));
					if (tokenKey != null)
					{
						for (int i = 0; i < count; i++)
						{
							byte rotated = tokenKey[i & 7];
							// Rotates left by three bits, e.g. 0x81 becomes 0x0C; i&7 cycles
							// through the first eight token bytes.
							rotated = (byte)((rotated << 3) | (rotated >> 5));
							data[i] = (byte)(data[i] ^ rotated);
						}
					}
					if (flag)
					{
						char[] chars = new char[count];
						for (int j = 0; j < count; j++)
						{
							chars[j] = (char)data[j];
						}
						item = new string(chars);
					}
					else
					{
						// Without the flag the bytes are read as UTF-16 little-endian.
						item = Encoding.Unicode.GetString(data, 0, data.Length);
					}
					item = string.Intern(item);
					cache.Add(id, item);
					if (cache.Count == 7)
					{
						reader.Close();
						reader = null;
						tokenKey = null;
						sharedKey = null;
					}
				}
				return item;
			}
			finally
			{
				// Releases the lock even when reading or decoding throws.
				System.Threading.Monitor.Exit(cache);
			}
        }
    }
}
