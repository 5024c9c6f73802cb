/*
 * Encrypts and decrypts strings with Rijndael in ECB mode, using a key made from a constant, and
 * passes the ciphertext around as Base64. Decrypt reverses Encrypt when both use the same
 * constant.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SampleScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Its UTF-8 bytes form the key. Rijndael accepts only 16, 24 or 32-byte keys, so a constant of
    /// any other byte length makes the Key setter throw.
    /// </summary>
    const string securityKey = "REPLACE_WITH_32_BYTE_SECRET_KEY!";

    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(securityKey);
        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Key = keyArray;
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rijndael.CreateEncryptor();
        // PKCS7 always adds padding. A 5-byte input becomes one 16-byte block (24 Base64
        // characters), and a 16-byte input becomes two blocks (44 characters).
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }



    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(securityKey);
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Key = keyArray;
        // Padding is left at the RijndaelManaged default of PKCS7, which matches Encrypt. Text
        // that is not valid Base64 throws in FromBase64String.
        rijndael.Mode = CipherMode.ECB;

        ICryptoTransform cTransform = rijndael.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

}
