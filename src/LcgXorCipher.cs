/// <summary>
/// Decrypts the array in place: each byte is XORed with key[1], the previous input byte plus three,
/// and one byte from a generator seeded by key[0], key[2] and the length.
/// </summary>
internal static class LcgXorCipher {
	public static byte[] Decrypt(byte[] key, byte[] data) {
		byte keyByte = key[1];
		int length = data.Length;
		byte previous = (byte) (length + 11 ^ keyByte + 7);
		uint state = (key[0] | ((uint) key[2] << 8)) + ((uint) previous << 3);
		ushort random = 0;
		for (int index = 0; index < length; index++) {
			if ((index & 1) == 0) {
				// The generator advances once per two bytes, so the low byte of its upper 16 bits
				// serves even indexes and the high byte serves the following odd index.
				state = state * 214013u + 2531011u;
				random = (ushort) (state >> 16);
			}
			byte randomByte = (byte) random;
			random >>= 8;
			byte current = data[index];
			data[index] = (byte) (current ^ keyByte ^ previous + 3 ^ randomByte);
			previous = current;
		}
		return data;
	}
}
