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

    const string securityKey = "REPLACE_WITH_32_BYTE_SECRET_KEY!";

    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(securityKey);
        byte[] rijAlgo = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;
        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(rijAlgo, 0, rijAlgo.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }



    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(securityKey);
        byte[] rijAlgo = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(rijAlgo, 0, rijAlgo.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

}
