/*
 * Decrypts a byte array in place with a keyed stream: a linear congruential generator seeded from
 * key bytes 0 and 2 and the data length supplies mask bytes, and each output byte also mixes in
 * key byte 1 and the previous input byte.
 */
namespace GalmeLix.BizPark.Engine
{
    internal static class CipherHelper
    {
        public static byte[] Decrypt(byte[] key, byte[] data)
        {
            byte keyByte = key[1];
            int length = data.Length;
            // Addition binds tighter than XOR, so this is (length+11)^(keyByte+7); for length 5
            // and keyByte 2 that gives 16^9 = 25.
            byte previous = (byte)(length + 11 ^ keyByte + 7);
            uint state = key[0] | ((uint)key[2] << 8);
            state += ((uint)previous) << 3;
            ushort bits = 0;
            for (int i = 0; i < length; i++)
            {
                // One generator step serves two bytes: the low byte of its upper 16 bits masks the
                // even index, the next byte masks the odd one.
                if ((i & 1) == 0)
                {
                    state = (state * 0x343fd) + 0x269ec3;
                    bits = (ushort)(state >> 0x10);
                }
                byte mask = (byte)bits;
                bits = (ushort)(bits >> 8);
                byte current = data[i];
                data[i] = (byte)(((current ^ keyByte) ^ (previous + 3)) ^ mask);
                // The chain uses the encrypted input byte, saved before it was overwritten.
                previous = current;
            }
            return data;
        }
    }
}
