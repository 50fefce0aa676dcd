/// <summary>
/// Transforms text in place with an XOR keystream and returns that same array. The seed mixes
/// header bytes 0 to 2 with the text length. A linear congruential step gives two key bytes for
/// each pair of positions, and each output byte also mixes in the previous input byte.
/// </summary>
internal static class ByteDecryptor {
    #region Methods

    public static byte[] Transform(byte[] header, byte[] text) {
        byte num;
        int num2;
        byte num3;
        byte num4;
        unchecked {
            num = header[1];
            num2 = text.Length;
            num3 = (byte)(num2 + 11 ^ num + 7);
        }
        unchecked {
            uint key = (header[0] | ((uint)header[2]) << 8) + (((uint)num3) << 3);
            ushort num5 = 0;
            for (int i = 0; i < num2; i++) {
                if ((i & 1) == 0) {
                    key = key * 214013 + 2531011;
                    num5 = (ushort)(key >> 16);
                }
                num4 = (byte)num5;
                num5 >>= 8;
                byte num6 = text[i];
                text[i] = (byte)(num6 ^ num ^ (byte)(num3 + 3) ^ num4);
                num3 = num6;
            }
        }
        return text;
    }

    #endregion
}
