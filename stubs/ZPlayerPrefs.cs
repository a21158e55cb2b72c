// Small working replacement for ZPlayerPrefs (encrypted player prefs): every int is stored
// AES-encrypted in PlayerPrefs under a key made from an HMAC of its name, with keys derived from
// the password and salt that Initialize is given.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    const string Prefix = "zpp:";
    static byte[] cipherKey;
    static byte[] nameKey;

    public static void Initialize(string password, string salt)
    {
        byte[] keys = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 64);
        cipherKey = keys[..32];
        nameKey = keys[32..];
    }

    static string StoredKey(string key)
    {
        return Prefix + Convert.ToHexString(HMACSHA256.HashData(nameKey, Encoding.UTF8.GetBytes(key)));
    }

    public static void SetInt(string key, int value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            byte[] sealedValue = aes.EncryptCbc(BitConverter.GetBytes(value), aes.IV);
            PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(aes.IV) + ":" + Convert.ToBase64String(sealedValue));
        }
    }

    public static int GetInt(string key)
    {
        string stored = PlayerPrefs.GetString(StoredKey(key));
        if (stored.Length == 0) return 0;
        string[] parts = stored.Split(':');
        using (Aes aes = Aes.Create())
        {
            aes.Key = cipherKey;
            return BitConverter.ToInt32(aes.DecryptCbc(Convert.FromBase64String(parts[1]), Convert.FromBase64String(parts[0])), 0);
        }
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteWhere(key => key.StartsWith(Prefix));
    }
}
