/*
 * Encrypts and decrypts strings with DES, giving Base64 text, and makes 8-character ASCII
 * passwords, either from a SHA-1 hash of an input or from random bytes.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System;

public class Security
{
    private const int DATA_SIZE = 8;
    public Security()
    {
    }

    public string encrypt(string clearText, string key)
    {
        SymmetricAlgorithm des = DES.Create();
        // The ASCII bytes of key serve as both DES key and IV, so key must encode to 8 bytes, as
        // the strings from get_pass do; the text is encrypted as UTF-16 bytes.
        ICryptoTransform ct = des.CreateEncryptor(GetBytes(key), GetBytes(key));
        byte[] input = Encoding.Unicode.GetBytes(clearText);
        byte[] output = ct.TransformFinalBlock(input, 0, input.Length);
        return Convert.ToBase64String(output);
    }
    public string decrypt(string cipherText, string key)
    {
        SymmetricAlgorithm des = DES.Create();
        ICryptoTransform ct = des.CreateDecryptor(GetBytes(key), GetBytes(key));
        byte[] input = Convert.FromBase64String(cipherText);
        byte[] output = ct.TransformFinalBlock(input, 0, input.Length);
        return Encoding.Unicode.GetString(output);
    }

    public string get_pass(string input)
    {
        SHA1 sha1 = new SHA1Managed();
        var hashed = sha1.ComputeHash(Encoding.ASCII.GetBytes(input));
        // The 20-byte SHA-1 hash is cut to its first DATA_SIZE bytes, so the same input always
        // gives the same 8-character password.
        Array.Resize<byte>(ref hashed, DATA_SIZE);
        return GetString(hashed);
    }
    public string get_pass()
    {
        // Random counterpart of the hashed version, drawn from the crypto random generator and
        // masked the same way, so each call gives a new 8-character value.
        byte[] result = new byte[DATA_SIZE];
        RNGCryptoServiceProvider cspRandom = new RNGCryptoServiceProvider();
        cspRandom.GetBytes(result);
        return GetString(result);
    }
    static byte[] GetBytes(string str)
    {
        return Encoding.ASCII.GetBytes(str);
    }

    // Drops each byte's top bit, which ASCII cannot hold, where decoding would turn the whole byte
    // into '?'.
    static string GetString(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++)
            bytes[i] &= 0x7F;
        return Encoding.ASCII.GetString(bytes);
    }


}
