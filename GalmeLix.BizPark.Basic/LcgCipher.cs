/// <summary>
/// Decrypts data in place and returns the same array, XORing each byte with key[1], the previous
/// ciphertext byte plus 3, and one byte of a linear congruential generator stepped every two bytes.
/// </summary>
internal static class LcgCipher
{
	public static byte[] Decrypt(byte[] key, byte[] data)
	{
		byte keyByte = key[1];
		int length = data.Length;
		byte previous = (byte)(length + 11 ^ keyByte + 7);
		uint state = (uint)key[0] + ((uint)key[2] << 8) + ((uint)previous << 3);
		ushort stream = 0;
		for (int i = 0; i < length; i++)
		{
			if ((i & 1) == 0)
			{
				state = state * 214013u + 2531011u;
				stream = (ushort)(state >> 16);
			}
			byte streamByte = (byte)stream;
			stream >>= 8;
			byte current = data[i];
			data[i] = (byte)(current ^ keyByte ^ previous + 3 ^ streamByte);
			previous = current;
		}
		return data;
	}
}
