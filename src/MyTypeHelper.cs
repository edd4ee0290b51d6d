/*
 * Reads a file's first two bytes and returns them as concatenated decimal numbers, for example 71
 * and 73 give "7173". It also builds the jar:file URL of the Android StreamingAssets folder.
 */
using System;
using System.IO;
using UnityEngine;

    public class MyTypeHelper
    {
        public MyTypeHelper()
        {

        }

        //判断是否为真正的文件格式
        public static String CheckTrueFileName(string path)
        {
            MyDebug.Log("CheckTrueFileName:");
            // Opening sits outside the try, so a missing or locked file throws to the caller.
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);   //传入文件path和模式打开方式，以及读写方式open  
            BinaryReader reader = new BinaryReader(fileStream);  //以文件流方式为参数，读取文件  
                                                       //BinaryWriter,BinaryReader 以二进制方式读写文件  
            string bx = " ";
            // A file shorter than two bytes ends the reads early: empty leaves " ", and one byte
            // leaves just that byte's number.
            try
            {
                bx = reader.ReadByte().ToString();

                byte secondByte = reader.ReadByte();
                bx += secondByte.ToString();//字符串连接
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            reader.Close();
            fileStream.Close();
            MyDebug.Log("bx:" + bx);

            return bx;
        }


        //获取 StreamingAssetsPath 路径
        public static string GetStreamAssetPath()
        {
            // Points inside the APK, where Application.dataPath is the package file and assets is
            // the StreamingAssets folder.
            return "jar:file://" + Application.dataPath + "!/assets";
        }
    }
