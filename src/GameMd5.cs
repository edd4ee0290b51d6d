/*
 * Hashes a string's UTF-8 bytes with MD5 and returns 32 uppercase hex characters, since
 * BitConverter's dash-separated uppercase pairs are joined.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

    public class GameMd5 : MonoBehaviour
    {
        public GameMd5()
        {

        }


        public static string StringToMd5(string tempString)
        {
            MD5 md5Hash = MD5.Create();
            byte[] data = Encoding.UTF8.GetBytes(tempString);
            byte[] md5Data = md5Hash.ComputeHash(data);
            return BitConverter.ToString(md5Data).Replace("-", string.Empty);
        }
    }
