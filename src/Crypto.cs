/*
 * Encrypts and decrypts strings with Rijndael using a 256-bit key and a 256-bit block, and carries
 * the ciphertext as Base64 text. The key is the MD5 hex digest of a fixed seed string, computed
 * once and cached. Each encryption draws 16 random bytes and hashes their Base64 form into a fresh
 * IV, which it keeps in a static field. Callers must read AES_IV right after AES_encrypt and pass
 * that value to AES_decrypt, because the next encryption replaces it.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System;

public class Crypto
{
    static string md5Key;
    static string md5Iv;

    /// <summary>
    /// The 32-character hex digest becomes a 32-byte, 256-bit key through UTF-8 in the cipher
    /// setup.
    /// </summary>
    static string AES_Key
    {
        get
        {
            if (string.IsNullOrEmpty(md5Key))
            {
                md5Key = MD5Hash("AES_KEY_SEED_PLACEHOLDER");
            }
            return md5Key;
        }
    }

    public static string AES_IV
    {
        get
        {
            return md5Iv;
        }
    }

    static string GENERATE_AES_IV()
    {
        byte[] seed = new byte[16];
        using (var rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(seed);
        }
        // Hashing gives 32 hex characters, so the IV is 32 bytes, which matches the 256-bit block
        // size.
        md5Iv = MD5Hash(Convert.ToBase64String(seed));
        return md5Iv;
    }

    // MD5
    public static string MD5Hash(string strData)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] bytesData = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(strData));
        var sb = CommonNew.StrBuilder1;
        for (int i = 0; i < bytesData.Length; i++)
        {
            // Two lowercase hex digits per byte, e.g. 0x0A gives "0a".
            sb.AppendFormat("{0:x2}", bytesData[i]);
        }
        return sb.ToString();
    }

    // 바이트 배열을 문자열로
    string ByteToString(byte[] strByte)
    {
        string str = System.Text.Encoding.Default.GetString(strByte);

        return str;
    }
    // 문자열을 바이트 배열로
    byte[] StringToByte(string str)
    {
        byte[] StrByte = System.Text.Encoding.UTF8.GetBytes(str);
        return StrByte;
    }

    public static string AES_encrypt(string Input)
    {
        // Replaces the shared IV, so AES_IV must be read after this returns if this output is to
        // be decrypted.
        GENERATE_AES_IV();
        // Mode is left at the CBC default, which matches AES_decrypt.
        RijndaelManaged RM = new RijndaelManaged
        {
            KeySize = 256,
            BlockSize = 256,
            Padding = PaddingMode.Zeros,
            Key = System.Text.Encoding.UTF8.GetBytes(AES_Key),
            IV = System.Text.Encoding.UTF8.GetBytes(AES_IV)
        };

        var encryptor = RM.CreateEncryptor(RM.Key, RM.IV);

        byte[] xBuff = null;
        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
            {
                byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
                cs.Write(xXml, 0, xXml.Length);
            }
            xBuff = ms.ToArray();
        }

        return Convert.ToBase64String(xBuff);
    }

    public static string AES_decrypt(string Input, string ivValue)
    {
        RijndaelManaged RM = new RijndaelManaged
        {
            KeySize = 256,
            BlockSize = 256,
            Mode = CipherMode.CBC,
            Padding = PaddingMode.Zeros,
            Key = System.Text.Encoding.UTF8.GetBytes(AES_Key),
            IV = System.Text.Encoding.UTF8.GetBytes(ivValue)
        };
        var decryptor = RM.CreateDecryptor();
        byte[] xBuff = null;
        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
            {
                byte[] xXml = Convert.FromBase64String(Input);
                cs.Write(xXml, 0, xXml.Length);
            }
            xBuff = ms.ToArray();
        }

        // Removes the NUL bytes added by zero padding, along with any NULs the plaintext itself
        // ended with.
        return System.Text.Encoding.UTF8.GetString(xBuff).TrimEnd('\0');
    }

}
