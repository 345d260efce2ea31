/*
 * Fetches the season list as JSON at startup, falling back to the copy saved in player prefs when
 * the request fails, then downloads the chosen season's scene asset bundle and its video-clip
 * bundle. Start begins WaitForRequest, which fills dataItems and calls SetData(0). SetData runs
 * LoadSceneData, which hands off to LoadClipData once the scene bundle is done. LoadClipData
 * either opens the cached clip bundle from the persistent data folder or starts CreatNewFile to
 * download and cache it first. The loading panel, progress fill and percentage text are shared by
 * every download step. Loaded clips replace the contents of the shared ClipData asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ZalvaFen.Hud;
using ZalvaFen.Scene;
using Newtonsoft.Json;
using Season1.ComicScene.Script;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

namespace ZalvaFen.Managers
{
    public class AssetLoader : MonoBehaviourSingleton<AssetLoader>
    {
        #region variables

        [SerializeField] private GameObject loading;
        [SerializeField] private Image slider;
        [SerializeField] private Text loadingText;

        [SerializeField] private Text percentageText;
        /// <summary>
        /// Bundle of the currently selected season; it is unloaded together with its loaded assets
        /// before a new bundle replaces it in LoadSceneData.
        /// </summary>
        public AssetBundle sceneAssetBundle;
        /// <summary>
        /// Bundle opened from the cached clip file; it is unloaded with all its loaded assets
        /// before each reload.
        /// </summary>
        public AssetBundle clipAssetBundle;
        const string sceneUrl = "https://games.example/api/GetGameAssetBundle2/?GameName=SampleGame3&tester=false";
        private Data data;
        /// <summary>
        /// Season entries parsed from the server or cached JSON, then reversed, so index 0 is the
        /// last entry of the JSON list.
        /// </summary>
        [Space] public List<DataItems> dataItems;
        private MessageData messageData;
        private const string MessageDataPath = "Manager/MessageData";

        /// <summary>
        /// Scene paths inside sceneAssetBundle; filled only when that bundle is a streamed-scene
        /// bundle, otherwise it keeps its previous value.
        /// </summary>
        [Space] public string[] sceneList;
        private ClipData clipData;
        private const string ClipPath = "Clip/ClipData";

        /// <summary>
        /// Index into dataItems of the season last passed to SetData.
        /// </summary>
        public int seasonIndex;

        #endregion

        #region unity api

        private void Start()
        {
            messageData = Resources.Load<MessageData>(MessageDataPath);
            // The coroutine runs only until it yields on the request, so data and clipData below
            // are assigned before any response is handled.
            StartCoroutine(WaitForRequest());

            data = Resources.Load<Data>("Scene/Data.asset");
            clipData = Resources.Load<ClipData>(ClipPath);
        }

        private IEnumerator WaitForRequest()
        {
            // The using declaration disposes the request when the coroutine finishes.
            using var sceneRequest = UnityWebRequest.Get(sceneUrl);
            loading.SetActive(true);
            loadingText.text = "در حال دریافت اطلاعات اولیه...";
            // Timeout is in seconds; a request still running after 5 seconds reports an error and
            // the cached-copy branch is taken.
            sceneRequest.timeout = 5;
            yield return sceneRequest.SendWebRequest();

            if (sceneRequest.error == null)
            {
                loading.SetActive(false);

                // Saves the raw JSON so a later launch without a connection can start from this
                // copy.
                PlayerPrefsManager.SetDataStatus(sceneRequest.downloadHandler.text);
                dataItems.AddRange(JsonConvert.DeserializeObject<List<DataItems>>(sceneRequest.downloadHandler.text));
                // For a response listing entries A, B, C, the reversal makes C index 0, and
                // SetData(0) then loads C.
                dataItems.Reverse();
                SetData(0);
            }
            else
            {
                // With no JSON ever saved there is nothing to fall back on, so the message is
                // given a callback that quits the application.
                if (PlayerPrefsManager.GetDataStatus() == string.Empty)
                {
                    messageData.messageActionResponse?.Invoke(true,
                        "بنظر مشکلی در ارتباط با سرور وجود دارد. لطفا مجدد سعی کنید!",
                        () => { Application.Quit(); }, null);
                }
                else
                {
                    loading.SetActive(false);
                    // Same parsing as the online branch, but from the saved JSON.
                    dataItems.AddRange(
                        JsonConvert.DeserializeObject<List<DataItems>>(PlayerPrefsManager.GetDataStatus()));
                    dataItems.Reverse();
                    SetData(0);
                }
            }
        }

        #endregion

        /// <summary>
        /// Records the season and starts loading its bundles; an index outside dataItems throws
        /// here before any coroutine starts.
        /// </summary>
        public void SetData(int index)
        {
            seasonIndex = index;
            StartCoroutine(LoadSceneData(index, dataItems[index].Asset, (uint) dataItems[index].Version));
        }

        /// <summary>
        /// Downloads the scene bundle through Unity's bundle cache, keyed by URL and version, with
        /// CRC 0 so no checksum is checked, updating progress every frame. An empty scenePath skips
        /// straight to the clip stage; a failed download stops before it.
        /// </summary>
        private IEnumerator LoadSceneData(int index, string scenePath, uint version)
        {
            if (scenePath != string.Empty)
            {
                using var webRequestForScene = UnityWebRequestAssetBundle.GetAssetBundle(scenePath, version, 0);
                loading.SetActive(true);
                // Not yielded on; the loop below polls isDone so progress can be drawn each frame.
                webRequestForScene.SendWebRequest();
                loadingText.text = "در حال بارگذاری اطلاعات ...";
                while (!webRequestForScene.isDone)
                {
                    var fill = webRequestForScene.downloadProgress;
                    slider.fillAmount = fill;
                    // P0 formats the fraction as a whole percentage, so a progress of 0.456 shows
                    // as about 46 percent.
                    percentageText.text = fill.ToString("P0");
                    yield return null;
                }

                if (webRequestForScene.error != null)
                {
                    messageData.messageActionResponse?.Invoke(true,
                        "بنظر مشکلی در دریافت اطلاعات پیش اومده. لطفا اینترنت خود را بررسی کنید!",
                        () => { loading.SetActive(false); }, null);
                    // Leaves the clip stage unstarted; the loading panel is hidden only when the
                    // message callback fires.
                    yield break;
                }

                if (sceneAssetBundle != null)
                {
                    // Unload(true) also destroys objects already loaded from the old bundle.
                    sceneAssetBundle.Unload(true);
                }

                sceneAssetBundle = DownloadHandlerAssetBundle.GetContent(webRequestForScene);

                // For a non-scene bundle the panel stays up here and is hidden later by the clip
                // stage.
                if (sceneAssetBundle.isStreamedSceneAssetBundle)
                {
                    sceneList = sceneAssetBundle.GetAllScenePaths();
                    loading.SetActive(false);
                }
            }

            // Title becomes the cache file name, Music the clip bundle URL and Price its version
            // number.
            LoadClipData(dataItems[index].Title, dataItems[index].Music, (uint) dataItems[index].Price);
        }

        /// <summary>
        /// Returns the cache path for a title inside persistentDataPath, or null for a null or
        /// empty title or one that resolves outside that folder. With a base of /data, a title of
        /// clip.bin gives /data/clip.bin, while ../clip.bin resolves to /clip.bin and gives null;
        /// an absolute title fails the same way because Path.Combine returns it unchanged.
        /// </summary>
        private static string GetClipFilePath(string title)
        {
            if (string.IsNullOrEmpty(title))
            {
                return null;
            }

            var basePath = Path.GetFullPath(Application.persistentDataPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var filePath = Path.GetFullPath(Path.Combine(basePath, title));
            return filePath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.Ordinal)
                ? filePath
                : null;
        }

        /// <summary>
        /// Opens the cached clip file only when it exists and its stored cache version is at least
        /// the requested one; otherwise CreatNewFile downloads it. A requested version 3 with a
        /// stored value of 2 causes a fresh download.
        /// </summary>
        private void LoadClipData(string title, string clipPath, uint version)
        {
            var filePath = GetClipFilePath(title);
            if (filePath == null)
            {
                loading.SetActive(false);
                return;
            }

            if (!File.Exists(filePath))
            {
                StartCoroutine(CreatNewFile(title, clipPath, version));
                return;
            }

            if (PlayerPrefsManager.GetVideoCacheStatus(title) < (int) version)
            {
                StartCoroutine(CreatNewFile(title, clipPath, version));
                return;
            }

            if (clipAssetBundle != null)
            {
                clipAssetBundle.Unload(true);
            }

            loading.SetActive(false);
            clipAssetBundle = AssetBundle.LoadFromFile(filePath);
            // Clearing first means only clips from this bundle remain in the shared list.
            clipData.clips.Clear();
            clipData.clips.AddRange(clipAssetBundle.LoadAllAssets<VideoClip>());
        }

        /// <summary>
        /// Downloads the clip bundle as raw bytes, overwrites the cache file, stores the version,
        /// then opens the file as LoadClipData does. A failed download leaves the old file and
        /// stored version as they were, so the next call downloads again.
        /// </summary>
        private IEnumerator CreatNewFile(string title, string clipPath, uint version)
        {
            var filePath = GetClipFilePath(title);
            if (filePath == null)
            {
                loading.SetActive(false);
                yield break;
            }

            using var webRequestForClip = UnityWebRequest.Get(clipPath);
            loading.SetActive(true);
            webRequestForClip.SendWebRequest();
            loadingText.text = "در حال بارگذاری اطلاعات ...";
            while (!webRequestForClip.isDone)
            {
                var fill = webRequestForClip.downloadProgress;
                slider.fillAmount = fill;
                percentageText.text = fill.ToString("P0");
                yield return null;
            }

            if (webRequestForClip.error != null)
            {
                messageData.messageActionResponse?.Invoke(true,
                    "بنظر مشکلی در دریافت اطلاعات پیش اومده. لطفا اینترنت خود را بررسی کنید!",
                    () => { loading.SetActive(false); }, null);
                yield break;
            }

            File.WriteAllBytes(filePath, webRequestForClip.downloadHandler.data);
            // Stored only after the write returns, so an exception while writing leaves the old
            // version and forces a new download next time.
            PlayerPrefsManager.SetVideoCacheStatus(title, (int) version);
            loading.SetActive(false);

            if (clipAssetBundle != null)
            {
                clipAssetBundle.Unload(true);
            }

            clipAssetBundle = AssetBundle.LoadFromFile(filePath);
            clipData.clips.Clear();
            clipData.clips.AddRange(clipAssetBundle.LoadAllAssets<VideoClip>());
        }

        /// <summary>
        /// Loads the scene named by the ScenesList member for this index, minus any extension; an
        /// index with no member becomes its digits as the name. Yielding on this coroutine waits
        /// until the load has finished.
        /// </summary>
        public IEnumerator LoadScene(int sceneIndex)
        {
            var scene = (ScenesList) sceneIndex;
            var fileName = Path.GetFileNameWithoutExtension(scene.ToString());
            yield return SceneManager.LoadSceneAsync(fileName);
        }

        /// <summary>
        /// ClearCache returns false while cached bundles are in use, and then nothing is cleared.
        /// On success the stored clip versions and saved season JSON are also dropped, so the next
        /// launch without a connection offers only quitting.
        /// </summary>
        [ContextMenu("Clean Asset Cash")]
        public void CleanAssetCache()
        {
            if (Caching.ClearCache())
            {
                PlayerPrefsManager.ClearVideoStatusCache();
                PlayerPrefsManager.ClearDataStatus();
                Caching.ClearCache();
                Debug.Log("Successfully cleaned the cache.");
            }
            else
            {
                Debug.LogError("Cache is being used.");
            }
        }
    }
}
