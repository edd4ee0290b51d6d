/*
 * Keeps one game's downloaded files in step with the server's files.txt list on a persistent
 * singleton. Dload fetches the list and queues, keyed by URL, every file of the named game whose
 * local copy is missing or has a different MD5. It downloads one file at a time; each success or
 * failure starts the next queued entry through isDownLoadOK. That method moves entries between the
 * pending, done and failed dictionaries, recomputes the percentage in JD, and calls the progress
 * delegate and, at the end, the completion callback. NeedUpdateGame runs the same comparison
 * without downloading anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
    public class DownLoadRes : MonoBehaviour
    {
        /// <summary>
        /// State read by isProgress, isFinish and isError; it starts at updatefinish, so an idle
        /// instance reports finished.
        /// </summary>
        private enum STEP
        {
            updating,
            updateerror,
            updatepass,
            updatefinish
        }

        /// <summary>
        /// 唯一对象
        /// </summary>
        private static DownLoadRes instance = null;
        /// <summary>
        /// Host object created by GetInstance and kept across scene loads.
        /// </summary>
        private static GameObject obj = null;

        /// <summary>
        /// Lowercased name of the game being downloaded; it is matched against the fourth field of
        /// each list line.
        /// </summary>
        public static string downName;
        /// <summary>
        /// Checked by RealWWW before each request; StopDownLoad clears it, so the chain halts at
        /// the next file while the queued entries stay.
        /// </summary>
        private bool run = false;
        /// <summary>
        /// Overall progress in percent, 0 to 100, pushed to the progress delegate.
        /// </summary>
        public static float JD = 0;

        private Action CompleteBack;//下载完成
        private JinDuDelegate jinDuDelegate;//进度条

        private STEP step = STEP.updatefinish;

        public delegate void JinDuDelegate(float jd);
        public delegate void CheckBack(bool needUpdate);
        //需要下载的
        public static Dictionary<string, NeedLoadAllFile> Needdownload = new Dictionary<string, NeedLoadAllFile>();
        //已经下载的
        private Dictionary<string, NeedLoadAllFile> Hasdownload = new Dictionary<string, NeedLoadAllFile>();
        //失败的
        private Dictionary<string, NeedLoadAllFile> Faileddownload = new Dictionary<string, NeedLoadAllFile>();
        //所有的bit
        public static float allByte = 0;
        /// <summary>
        /// Sizes are kept as strings and parsed with int.Parse each time progress is summed.
        /// </summary>
        public class NeedLoadAllFile
        {
            public bool isfinsh;
            public bool iserror;
            public string NetName;
            public string LocalName;
            public string fsize;
            public string fDownloadsize;
        }

        /// <summary>
        /// Created lazily on first call; JD is reset only at that first creation.
        /// </summary>
        public static DownLoadRes GetInstance()
        {
            if (instance == null)
            {
                obj = new GameObject();
                obj.name = "DownLoadRes";
                instance = obj.AddComponent(typeof(DownLoadRes)) as DownLoadRes;
                JD = 0;
                DontDestroyOnLoad(obj);
            }
            return instance;
        }

        /// <summary>
        /// 开始下载游戏
        /// </summary>
        /// <param name="resName">文件名</param>
        public void downLoadResName(string resName, JinDuDelegate _jinduDelegate = null, Action _CompleteBack = null)
        {
            // A repeat request for the game already updating is ignored; a different game starts a
            // new Dload, which clears the shared dictionaries.
            if (isLoadingGame(resName))
            {
                return;
            }
            run = true;
            
            downName = resName.ToLower();
            
            jinDuDelegate = _jinduDelegate;
            CompleteBack = _CompleteBack;
            StartCoroutine(Dload());
        }

        /// <summary>
        /// 重新开始下载游戏
        /// </summary>
        public void RedownLoadResName()
        {
            // Sets run again before resuming, so a chain halted by StopDownLoad can continue.
            run = true;
            OnReDload();
        }

        /// <summary>
        /// 结束下载
        /// </summary>
        public void StopDownLoad()
        {
            // Does not cancel a request already in flight; only the next BeginDownload is skipped.
            run = false;
        }

        IEnumerator Dload()
        {
            step = STEP.updating;
            //进入更新状态
            DownLoadRes.Needdownload.Clear();
            Hasdownload.Clear();
            Faileddownload.Clear();
            JD = 0;
            allByte = 0;
            MyDebug.Log("XXXXXXXXXXXXXXX 开始子游戏下载 =》" + downName);
            string gameName = downName;
            string dataPath = Util.DataRootPath;  //数据目录
            string url = Util.updateUrl;
            // A time-based query value makes each list and file URL unique, so caches are not
            // reused.
            string random = DateTime.Now.ToString("yyyymmddhhmmss");
            string listUrl = url + "files.txt?v=" + random;
            WWW www = new WWW(listUrl);
            yield return www;

            // On a failed list fetch the state becomes updateerror, and neither callback is
            // called.
            if (!string.IsNullOrEmpty(www.error))
            {
                MyDebug.Log("XXXXXXXXXXXXXXX 开始子游戏下载 www 错误:" + listUrl + ",  ErrorInfo = " + www.error);
                www.Dispose();
                step = STEP.updateerror;
                yield break;
            }
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }

            // The fetched list overwrites the local files.txt before any line is parsed.
            File.WriteAllBytes(dataPath + "files.txt", www.bytes);
            string[] files = www.text.Split('\n');
            www.Dispose();
            // Each line reads size|relative path|md5|game name; blank lines and lines with fewer
            // than four fields are skipped.
            for (int i = 0; i < files.Length; i++)
            {
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                if (keyValue.Length < 4) continue;
                int fsize = int.Parse(keyValue[0]);
                string f = keyValue[1];
                string localfile = (dataPath + f).Trim();
                // Entries whose resolved path falls outside the data root are skipped.
                if (!IsUnderDataRoot(dataPath, localfile)) continue;
                string path = Path.GetDirectoryName(localfile);
                // Folders are created for every listed file, including other games' files, because
                // the game filter comes after this step.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (keyValue[3].Trim() != gameName) continue;
                string fileUrl = url + f + "?v=" + random;
                // A file is queued if it is missing or its MD5 differs; a mismatched copy is
                // deleted first.
                bool isNew = !File.Exists(localfile);
                if (!isNew)
                {
                    string remoteMd5 = keyValue[2].Trim();
                    string localMd5 = Util.md5file(localfile);
                    isNew = !(remoteMd5.Equals(localMd5));
                    if (isNew)
                    {
                        File.Delete(localfile);
                    }
                }
                if (isNew)
                {
                    // allByte totals the queued sizes; for example, files of 300 and 700 give
                    // 1000.
                    DownLoadRes.allByte += fsize;
                    NeedLoadAllFile tmpNeedLoad = new NeedLoadAllFile();
                    tmpNeedLoad.isfinsh = false;
                    tmpNeedLoad.iserror = false;
                    tmpNeedLoad.NetName = fileUrl;
                    tmpNeedLoad.LocalName = localfile;
                    tmpNeedLoad.fsize = fsize.ToString();
                    tmpNeedLoad.fDownloadsize = "0";
                    // Keyed by URL, so a path listed twice for the same game would make Add throw.
                    DownLoadRes.Needdownload.Add(fileUrl, tmpNeedLoad);
                }
            }
            if (DownLoadRes.Needdownload.Count == 0)
            {
                //直接跳过
                MyDebug.Log("XXXXXXXXXXXXXXX 开始子游戏下载 没有需要下载的文件");
                DownLoadRes.JD = 100;
                step = STEP.updatefinish;
                LoadOver();
            }
            else
            {
                MyDebug.Log("XXXXXXXXXXXXXXX 开始子游戏下载 需要下载的文件=" + Needdownload.Count.ToString());
                DownLoadRes.JD = 0;
                LoadUpdateJinDu();
                // Only the first entry is started here; each later one is started from
                // isDownLoadOK after the previous finishes or fails.
                foreach (var item in DownLoadRes.Needdownload)
                {
                    BeginDownload(item.Value.NetName, item.Value.LocalName);
                    break;
                }
            }
        }

        /// <summary>
        /// 检查游戏是否需要下载
        /// </summary>
        /// <param name="gameName"></param>
        /// <param name="_checkback"></param>
        public void NeedUpdateGame(string gameName, CheckBack _checkback = null)
        {
            // The name and callback go into fields that the coroutine reads when it starts.
            CheckUpdateGameName = gameName;
            checkBack = _checkback;
            StartCoroutine(CheckGameNeedUpdate());
        }

        string CheckUpdateGameName;
        CheckBack checkBack;

        /// <summary>
        /// Reports true at the first sign of doubt: a failed list fetch, a missing data folder, a
        /// missing folder for any listed file, or a missing or changed file of the game. It reports
        /// false only when every file of the game matches. It also rewrites files.txt and deletes
        /// mismatched local files.
        /// </summary>
        IEnumerator CheckGameNeedUpdate()
        {
            string gameName = CheckUpdateGameName;
            string dataPath = Util.DataRootPath;  //数据目录
            string url = Util.updateUrl;
            string random = DateTime.Now.ToString("yyyymmddhhmmss");
            string listUrl = url + "files.txt?v=" + random;

            WWW www = new WWW(listUrl);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                MyDebug.Log("获取服务器AssetBundle配置文件失败");
                www.Dispose();
                if (checkBack != null)
                    checkBack(true);
                yield break;
            }

            if (!Directory.Exists(dataPath))
            {
                if (checkBack != null)
                    checkBack(true);
                yield break;
            }

            File.WriteAllBytes(dataPath + "files.txt", www.bytes);
            string[] files = www.text.Split('\n');
            www.Dispose();
            for (int i = 0; i < files.Length; i++)
            {
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                if (keyValue.Length < 4) continue;
                string f = keyValue[1];
                string localfile = (dataPath + f).Trim();
                if (!IsUnderDataRoot(dataPath, localfile)) continue;
                string path = Path.GetDirectoryName(localfile);

                // This folder check runs before the game-name filter, so a missing folder for
                // another game's file also reports true.
                if (!Directory.Exists(path))
                {
                    if (checkBack != null)
                        checkBack(true);
                    yield break;
                }
                if (keyValue[3].Trim() != gameName) continue;
                string fileUrl = url + f + "?v=" + random;
                bool isNew = !File.Exists(localfile);
                if (!isNew)
                {
                    string remoteMd5 = keyValue[2].Trim();
                    string localMd5 = Util.md5file(localfile);
                    isNew = !(remoteMd5.Equals(localMd5));
                    if (isNew)
                    {
                        File.Delete(localfile);
                    }
                }
                if (isNew)
                {
                    if (checkBack != null)
                        checkBack(true);
                    yield break;
                }
            }

            if (checkBack != null)
                checkBack(false);
        }



        /// <summary>
        /// Resume order: if nothing is tracked, run a full Dload; if entries are pending, restart
        /// the first one; if only failures remain, requeue them; if only finished files remain, run
        /// Dload again.
        /// </summary>
        private void OnReDload()
        {
            step = STEP.updating;
            
            if (DownLoadRes.Needdownload.Count == 0 && Hasdownload.Count == 0 && Faileddownload.Count == 0)
            {
                StartCoroutine(Dload());
                return;
            }
            if (DownLoadRes.Needdownload.Count > 0)
            {
                foreach (var item in DownLoadRes.Needdownload)
                {
                    BeginDownload(item.Value.NetName, item.Value.LocalName);
                    break;
                }
                return;
            }
            if (Faileddownload.Count > 0)
            {
                // Failed entries go back into a fresh copy of the queue, keeping iserror set and
                // their last partial size.
                DownLoadRes.Needdownload = new Dictionary<string, NeedLoadAllFile>(Faileddownload);
                Faileddownload.Clear();
                foreach (var item in DownLoadRes.Needdownload)
                {
                    BeginDownload(item.Value.NetName, item.Value.LocalName);
                    break;
                }
                return;
            }
            StartCoroutine(Dload());
        }

        /// <summary>
        /// Resolves both paths to absolute form and tests an ordinal prefix. For example, root
        /// /data/ and entry ../x resolve to /x, which does not start with /data/, so it is
        /// rejected. An empty root falls back to the current directory plus a separator.
        /// </summary>
        private static bool IsUnderDataRoot(string dataPath, string localfile)
        {
            string root = string.IsNullOrEmpty(dataPath)
                ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar
                : Path.GetFullPath(dataPath);
            string full = Path.GetFullPath(localfile);
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// Hand-off from BeginDownload to the RealWWW coroutine it starts.
        /// </summary>
        string NowRealWWWFilePath;
        string NowRealNetWWWFilePath;

        private void BeginDownload(string url, string file)
        { 
            NowRealNetWWWFilePath = url;
            NowRealWWWFilePath = file;
            StartCoroutine(RealWWW());
        }


        IEnumerator RealWWW()
        {
            if (!run)
            {
                yield break; 
            }
            // Kept for this request: another BeginDownload may set the fields while it waits.
            string netPath = NowRealNetWWWFilePath;
            string localPath = NowRealWWWFilePath;
            WWW www = new WWW(netPath);
            yield return www;
            // The entry may have been removed while the request ran, for example by a new Dload
            // clearing the queue; the result is then dropped.
            if (!DownLoadRes.Needdownload.ContainsKey(netPath))
            {
                www.Dispose();
                yield break;
            }
            // Any request error is reported as a failure (-1) with a partial size of 0.
            if (www.error != null)
            {
                www.Dispose();
                isDownLoadOK(-1, netPath, "0");
                yield break;
            }
            if (www.isDone)
            {
                // The file is written only on success, and its full listed size is reported as
                // downloaded.
                File.WriteAllBytes(localPath, www.bytes);
                isDownLoadOK(1, netPath, DownLoadRes.Needdownload[netPath].fsize);
            }
            else
            {
                // Partial progress scales the listed size; for example, size 2000 at progress 0.25
                // gives "500".
                isDownLoadOK(0, netPath, Mathf.FloorToInt(int.Parse(Needdownload[netPath].fsize) * www.progress).ToString());
            }
            www.Dispose();
        }

        /// <summary>
        /// eventVal 1 means finished, 0 means progress, and anything else means failure. Finished
        /// and failed entries leave the queue, and the next queued entry starts. Names no longer
        /// queued are ignored.
        /// </summary>
        public void isDownLoadOK(int eventVal, String name, String size)
        {
            if (!DownLoadRes.Needdownload.ContainsKey(name))
            {
                return;
            }
            if (eventVal == 1)
            {    //完成    
                DownLoadRes.Needdownload[name].isfinsh = true;
                Hasdownload[name] = Needdownload[name];
                DownLoadRes.Needdownload.Remove(name);
                foreach (var item in DownLoadRes.Needdownload)
                {
                    BeginDownload(item.Value.NetName, item.Value.LocalName);
                    break;
                }
            }
            else if (eventVal == 0)
            {
                DownLoadRes.Needdownload[name].fDownloadsize = size;       //下载进度
            }
            else
            {
                DownLoadRes.Needdownload[name].iserror = true;
                Faileddownload[name] = Needdownload[name];
                DownLoadRes.Needdownload.Remove(name);
                foreach (var item in DownLoadRes.Needdownload)
                {
                    BeginDownload(item.Value.NetName, item.Value.LocalName);
                    break;
                }
                // A failure returns before the progress update and the retry check below.
                step = STEP.updateerror;
                MyDebug.Log("************文件下载失败=> " + name);
                return;
            }
            // Progress adds the full size of finished files to the partial sizes of pending and
            // failed ones, then divides by allByte. For example, with 300 of 1000 done and the
            // rest at 0, JD is 30.
            float hasDownLoad = 0;
            foreach (var kv in Hasdownload)
            {
                hasDownLoad += int.Parse(kv.Value.fsize);
            }
            bool finish = true;
            foreach (var kv in DownLoadRes.Needdownload)
            {
                finish = false;
                hasDownLoad += int.Parse(kv.Value.fDownloadsize);
            }
            foreach (var kv in Faileddownload)
            {
                finish = false;
                hasDownLoad += int.Parse(kv.Value.fDownloadsize);
            }
            // An empty queue with no failures ends the run: JD is set to 100 and the completion
            // callback is called.
            if (finish)
            {
                if (Faileddownload.Count > 0)
                {
                    finish = false;
                    step = STEP.updateerror;
                }
                else
                {
                    DownLoadRes.JD = 100;
                    step = STEP.updatefinish;
                    LoadOver();
                }
            }
            else
            {
                float jd = hasDownLoad * 100 / allByte;
                DownLoadRes.JD = jd;
                step = STEP.updating;
            }
            LoadUpdateJinDu();
            // Failures are retried automatically only when a success empties the queue. If the
            // last queued file fails, the early return above leaves the state at updateerror until
            // RedownLoadResName is called.
            if (DownLoadRes.Needdownload.Count == 0 && Faileddownload.Count != 0)
            {
                RedownLoadResName();
            }
        }

        /// <summary>
        /// 资源更新完毕
        /// </summary>
        private void LoadOver()
        {
            if (CompleteBack != null)
            {
                CompleteBack();
            }
        }

        /// <summary>
        /// sli 更新进度
        /// </summary>
        private void LoadUpdateJinDu()
        {
            if (jinDuDelegate != null)
            {
                jinDuDelegate(DownLoadRes.JD);
            }
        }

        /// <summary>
        /// 进度条是否在加载
        /// </summary>
        /// <returns></returns>
        public bool isProgress() { return step == STEP.updating; }
        /// <summary>
        /// 是否更新完成
        /// </summary>
        /// <returns></returns>
        public bool isFinish() { return step == STEP.updatefinish; }
        /// <summary>
        /// 是否报错
        /// </summary>
        /// <returns></returns>
        public bool isError() { return step == STEP.updateerror; }

        /// <summary>
        /// 游戏是否在Loading
        /// </summary>
        /// <returns></returns>
        public bool isLoadingGame(string GameName)
        {
            // downName is stored lowercased, so the name is compared case-insensitively, and only
            // while a download is in progress.
            return isProgress() && GameName.ToLower().Equals(DownLoadRes.downName);
        }
    }
