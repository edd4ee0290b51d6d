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
            FileStream mFileStream = new FileStream(path, FileMode.Open, FileAccess.Read);   //传入文件path和模式打开方式，以及读写方式open  
            BinaryReader mbr = new BinaryReader(mFileStream);  //以文件流方式为参数，读取文件  
                                                       //BinaryWriter,BinaryReader 以二进制方式读写文件  
            string bx = " ";
            try
            {
                bx = mbr.ReadByte().ToString();

                byte headByte2 = mbr.ReadByte();
                bx += headByte2.ToString();//字符串连接
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            mbr.Close();
            mFileStream.Close();
            MyDebug.Log("bx:" + bx);

            return bx;
        }


        //获取 StreamingAssetsPath 路径
        public static string GetStreamAssetPath()
        {
            return "jar:file://" + Application.dataPath + "!/assets";
        }
    }
