using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class Util
{
    /// <summary>
    /// The update server's address, ending in "/"; callers point it at their server.
    /// </summary>
    public static string updateUrl = "http://127.0.0.1:8080/";

    /// <summary>
    /// 下载目录
    /// </summary>
    public static string DataRootPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    /// <summary>
    /// The file's MD5 as 32 lowercase hex digits, the form files.txt carries.
    /// </summary>
    public static string md5file(string file)
    {
        using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
        {
            byte[] hash = MD5.Create().ComputeHash(fs);
            return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        }
    }
}
