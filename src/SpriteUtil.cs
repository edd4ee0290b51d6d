/*
 * Static helpers that put sprites on UI Images, either from Resources, through CardUtil, or as
 * fixed default images. They also decode animated GIFs into one sprite per frame with
 * StbImageSharp. Decoded frame lists are cached in CaechGifSprites by file name, so later requests
 * for the same name skip decoding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using StbImageSharp;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;


    public static class SpriteUtil
    {
        /// <summary>
        /// Keyed by file name only, so files with the same name in different folders share one
        /// entry.
        /// </summary>
        public static Dictionary<string, List<Sprite>> CaechGifSprites = new Dictionary<string, List<Sprite>>();


        /// <summary>
        /// 缓存sprite
        /// </summary>
        /// <param name="im">依附对象</param>
        /// <param name="cacheName">缓存前缀</param>
        /// <param name="path">资源路径</param>
        public static void SetImageFormCaechAbsolutePath(UnityEngine.UI.Image im, string cacheName, string path)
        {
            CardUtil.SetImageFormCaechAbsolutePath(im, cacheName, path);
        }

        /// <summary>
        /// 加载本地到指定的缓存
        /// </summary>
        /// <param name="im">依附对象</param>
        /// <param name="spriteName">缓存前缀</param>
        /// <param name="path">资源路径</param>
        public static void SetImageFormLocal(this Image im, String spriteName, String path)
        {
            // The folder is joined directly, so it must end with "/"; for example, "UI/Icons/"
            // plus "head" gives "UI/Icons/head". A missing resource leaves overrideSprite null,
            // and the Image falls back to its sprite.
            path = path + spriteName;
            im.overrideSprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }

        /// <summary>
        ///狼人游戏默认头像
        /// </summary>
        /// <param name="im">依附对象</param>
        public static void SetLangPlayerDefaultIcon(Image im)
        {
            string imagePath = "LangRenSha/TongYong/xingxiang";
            SetImageFormCaechAbsolutePath(im, "Lang_RenWu_Icon", imagePath);
            // Renames the Sprite object now assigned, so every other Image using that Sprite sees
            // the new name; a null sprite would throw here.
            im.sprite.name = "defaultIcon";
        }

        /// <summary>
        ///狼人游戏默认背景
        /// </summary>
        /// <param name="im">依附对象</param>
        public static void SetLangPlayerDefaultBackGroud(Image im)
        {

            string imagePath = "LangRenSha/TongYong/xingxiangbg2";
            SetImageFormCaechAbsolutePath(im, "Lang_RenWu_Backage", imagePath);
            im.sprite.name = "defaultBG";
        }




        /// <summary>
        ///狼人游戏默认背景
        /// </summary>
        /// <param name="im">依附对象</param>
        public static void SetLangPlayerDefaultBgInGame(Image im)
        {

            string imagePath = "LangRenSha/GamePanel/bg1";
            SetImageFormCaechAbsolutePath(im, "Lang_GameBG", imagePath);
            im.sprite.name = "defaultBG";
        }



        /// <summary>
        ///狼人游戏默认头像
        /// </summary>
        /// <param name="im">依附对象</param>
        public static void SetLangPlayerDefaultIconInGame(Image im)
        {

            string imagePath = "LangRenSha/GamePanel/renwu";
            SetImageFormCaechAbsolutePath(im, "Lang_GameRenWu", imagePath);
            im.sprite.name = "defaultIcon";
        }


        /// <summary>
        /// A path containing "://" is fetched with WWW while the calling thread spins until it is
        /// done; any other path is read from disk. Each frame becomes its own texture and a centred
        /// sprite covering the whole texture.
        /// </summary>
        public static List<Sprite> GifToTextureByCS(string FullPath)
        {
            List<Sprite> sprites = new List<Sprite>();
            byte[] bytes;
            if (FullPath.Contains("://"))
            {
                WWW www = new WWW(FullPath);
                System.Threading.SpinWait.SpinUntil(() => www.isDone);
                bytes = www.bytes;
                www.Dispose();
            }
            else
            {
                bytes = File.ReadAllBytes(FullPath);
            }
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                foreach (AnimatedFrameResult frame in ImageResult.AnimatedGifFramesFromStream(stream, ColorComponents.RedGreenBlueAlpha))
                {
                    // The decoder gives rows top-down; a Texture2D keeps them bottom-up.
                    Color32[] pixels = new Color32[frame.Width * frame.Height];
                    for (int y = 0; y < frame.Height; y++)
                    {
                        for (int x = 0; x < frame.Width; x++)
                        {
                            // Four bytes per pixel, with the source row flipped. For example, with
                            // Height 10 and Width 4, y=0 and x=1 read row 9, so i = (9*4+1)*4 =
                            // 148.
                            int i = ((frame.Height - 1 - y) * frame.Width + x) * 4;
                            pixels[y * frame.Width + x] = new Color32(frame.Data[i], frame.Data[i + 1], frame.Data[i + 2], frame.Data[i + 3]);
                        }
                    }
                    // RGBA32 with no mipmaps; Apply uploads the pixels to the GPU before the
                    // sprite is created.
                    Texture2D tex = new Texture2D(frame.Width, frame.Height, TextureFormat.RGBA32, false);
                    tex.SetPixels32(pixels);
                    tex.Apply();
                    sprites.Add(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
                }
            }
            return sprites;
        }

        //读取所有Gif
        public static Dictionary<String, List<Sprite>> GetDicAllGif(string path)
        {
            string gifPath = Path.Combine(MyTypeHelper.GetStreamAssetPath(), path);
            DirectoryInfo directory = new DirectoryInfo(gifPath);
            FileInfo[] files = directory.GetFiles();
            Dictionary<String, List<Sprite>> gifs = new Dictionary<string, List<Sprite>>();
            for (int i = 0; i < files.Length; i++)
            {
                // Only files whose first two bytes read 71 and 73, the "GI" of a GIF header, are
                // decoded; every other file is skipped.
                if (int.Parse(MyTypeHelper.CheckTrueFileName(files[i].FullName)) == 7173)//GIF格式
                {
                    if (CaechGifSprites.ContainsKey(files[i].Name))
                    {
                        List<Sprite> sprites = null;
                        CaechGifSprites.TryGetValue(files[i].Name, out sprites);
                        gifs.Add(files[i].Name, sprites);
                    }
                    else
                    {
                        // The returned list and the cached list come from separate decodes, so
                        // this first call's sprites are not the ones later calls get from the
                        // cache.
                        gifs.Add(files[i].Name, GifToTextureByCS(files[i].FullName));
                        if (!(CaechGifSprites.ContainsKey(files[i].Name)))
                        {
                            CaechGifSprites.Add(files[i].Name, GifToTextureByCS(files[i].FullName));
                        }
                    }
                }

            }
            return gifs;
        }

        //读取某个Gif
        public static List<Sprite> GetGifSprites(string path, String name)
        {
            List<Sprite> sprites = null;
            // A cached name is returned without checking path. Otherwise the file at path/name
            // under StreamingAssets is decoded and cached under name.
            if (CaechGifSprites.ContainsKey(name))
            {
                CaechGifSprites.TryGetValue(name, out sprites);
            }
            else
            {
                string gifPath = Path.Combine(MyTypeHelper.GetStreamAssetPath(), path + "/" + name);
                sprites = GifToTextureByCS(gifPath);
                CaechGifSprites.Add(name, sprites);
            }
            return sprites;
        }
    }
