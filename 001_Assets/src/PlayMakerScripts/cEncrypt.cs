/*
 * Encrypts and decrypts byte arrays with the XXTEA block cipher. Encrypt and Decrypt pack bytes
 * into little-endian 32-bit words, run Encryptt or Decryptt over those words in place, then unpack
 * them to bytes. No length word is stored, so output is padded to a multiple of four bytes: 5
 * bytes encrypt to 8, and decrypt back to 8.
 */
using UnityEngine;

internal class cEncrypt : MonoBehaviour 
{
    public static byte[] Encrypt(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
            return Data;
        // Empty input comes back as the same array; anything else goes into a new word array, so
        // Data itself is not changed.
        return ToByteArray(Encryptt(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), false);
    }
 
    public static byte[] Decrypt(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
            return Data;
        return ToByteArray(Decryptt(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), false);
    }
 
    public static uint[] Encryptt(uint[] v, uint[] k)
    {
        int n = v.Length - 1;
        // With only one word (four or fewer input bytes) there is nothing to mix, so the words are
        // returned unchanged.
        if (n < 1)
        {
            return v;
        }
        // A short key is zero-padded to four words; since indices stay in 0..3, only the first
        // four key words are ever used.
        if (k.Length < 4)
        {
            uint[] newKey = new uint[4];
            k.CopyTo(newKey, 0);
            k = newKey;
        }
        uint z = v[n], y = v[0], delta = 0x9E3779B9, sum = 0, e;
        // The round count shrinks as blocks grow: two words give n=1 and 6+52/2 = 32 rounds.
        for (int q = 6 + 52 / (n + 1); q-- > 0; )
        {
            sum += delta;
            e = sum >> 2 & 3;
            for (int p = 0; p < n; p++)
            {
                y = v[p + 1];
                z = v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }
            y = v[0];
            z = v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[n & 3 ^ e] ^ z);
        }
        return v;
    }
 
    public static uint[] Decryptt(uint[] v, uint[] k)
    {
        int n = v.Length - 1;
        if (n < 1)
        {
            return v;
        }
        if (k.Length < 4)
        {
            uint[] newKey = new uint[4];
            k.CopyTo(newKey, 0);
            k = newKey;
        }
 
        uint z = v[n], y = v[0], delta = 0x9E3779B9, sum, e;
        int p, q;
        q = 6 + 52 / (n + 1);
        // Starts sum at its final encryption value, wrapping in uint, so the loop below runs q
        // times back down to zero.
        sum = (uint)(q * delta);
        while (sum != 0)
        {
            e = sum >> 2 & 3;
            for (p = n; p > 0; p--)
            {
                z = v[p - 1];
                y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }
            z = v[n];
            // Here p is 0 after the loop, matching the key index that Encryptt used for word 0.
            y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            sum -= delta;
        }
        return v;
    }
 
    private static uint[] ToUInt32Array(byte[] Data, bool IncludeLength)
    {
        int n = ((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1);
        uint[] result;
        if (IncludeLength)
        {
            result = new uint[n + 1];
            result[n] = (uint)Data.Length;
        }
        else
            result = new uint[n];
        n = Data.Length;
        for (int i = 0; i < n; ++i)
            result[i >> 2] |= (uint)Data[i] << ((i & 3) << 3);
        return result;
    }
 
    private static byte[] ToByteArray(uint[] Data, bool IncludeLength)
    {
        int n;
        if (IncludeLength)
        {
            n = (int)Data[Data.Length - 1];
        }
        else
            n = Data.Length << 2;
        byte[] result = new byte[n];
        for (int i = 0; i < n; ++i)
            result[i] = (byte)(Data[i >> 2] >> ((i & 3) << 3));
        return result;
    }
}
