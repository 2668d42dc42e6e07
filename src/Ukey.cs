/*
 * Keeps a per-install key in a file. init reads the key if the file exists; otherwise it makes a
 * new 12-character key from cryptographic random bytes and saves it, so later runs read the same
 * key. RandomString builds strings from a seeded generator, and Config uses it for the default
 * user name.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

class Ukey{
	public string key = string.Empty;
    
	public Ukey(){}
    

	public void init(string path){
		Security s = new Security();

		if (File.Exists (path)) {
			key = File.ReadAllText(path);
		} else {
            key = SecureRandomString(12);
			File.WriteAllText(path ,key);
		}
	}

    public static string RandomString(int length, int seed)
    {
        // The same seed and length always give the same string.
        const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()";

        System.Random r = new System.Random(seed);
        return new string(Enumerable.Repeat(chars, length)
            .Select(s => s[r.Next(s.Length)]).ToArray());

    }

    private static string SecureRandomString(int length)
    {
        const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()";

        byte[] bytes = new byte[length];
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            rng.GetBytes(bytes);

        char[] result = new char[length];
        for (int i = 0; i < length; i++)
            result[i] = chars[bytes[i] % chars.Length];
        return new string(result);
    }
}
