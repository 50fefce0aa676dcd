/// <summary>
/// XORs data in place with key[1], the previous input byte plus 3, and a length-seeded linear
/// congruential keystream; key needs at least three bytes.
/// </summary>
internal static class StreamCipher
{
public static byte[] XorWithKeystream(byte[] key, byte[] data)
{
byte keyByte = key[1];
int length = data.Length;
byte previous = (byte)((length + 11) ^ (keyByte + 7));
uint state = (key[0] | ((uint)key[2] << 8)) + ((uint)previous << 3);
ushort keystream = 0;
for (int i = 0; i < length; i++) {
// One generator step feeds two bytes, low byte first.
if ((i & 1) == 0) {
state = state * 214013 + 2531011;
keystream = (ushort)(state >> 16);
}
byte keystreamByte = (byte)keystream;
keystream >>= 8;
byte current = data[i];
data[i] = (byte)(current ^ keyByte ^ (previous + 3) ^ keystreamByte);
previous = current;
}
return data;
}
}
