/*
 * Lazily created singleton that forwards camera and album requests to native functions linked into
 * the iOS player; on other platforms both calls do nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

    public class IOSHelper
    {
        private static IOSHelper _instance;

        public static IOSHelper _Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IOSHelper();
                }
                return _instance;
            }
        }

        /// <summary>
        /// "__Internal" binds to native code statically linked into the iOS build, so these symbols
        /// must exist in a native plugin there.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void IOS_OpenCamera();
        [DllImport("__Internal")]
        private static extern void IOS_OpenAlbum();


        //ios打开相机
        public void OpenCamera()
        {
            // The platform check keeps the native entry point from being called where it does not
            // exist.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOS_OpenCamera();
            }

        }

        //ios打开相册
        public void OpenAlbum()
        {

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                MyDebug.Log("打开ios相册");
                IOS_OpenAlbum();
            }
        }
    }
