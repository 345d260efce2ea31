/*
 * Reads the season1_clips_v3 file from StreamingAssets, writes its bytes to a local intro file,
 * loads that file as an AssetBundle and assigns its intro VideoClip to the player. The write
 * folder is StreamingAssets on Windows and persistentDataPath on other platforms.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;

public class TempScript : MonoBehaviour 
{
	private string savePath;
	public VideoPlayer video;

	private IEnumerator Start () 
	{
		InitPath();
		// Reading through UnityWebRequest allows StreamingAssets to be read on platforms such as
		// Android, where the folder sits inside the compressed package.
		using var www = UnityWebRequest.Get(Path.Combine(Application.streamingAssetsPath, "season1_clips_v3"));
		yield return www.SendWebRequest();
		
		File.WriteAllBytes(Path.Combine(savePath, "intro"), www.downloadHandler.data);
        var bundle = AssetBundle.LoadFromFile(Path.Combine(savePath, "intro"));
        Debug.Log(bundle.LoadAllAssets());
        
        video.clip = bundle.LoadAsset<VideoClip>("intro");
    } 

	private void InitPath()
	{
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			savePath = Application.streamingAssetsPath;
		}
		else
		{
			savePath = Application.persistentDataPath;
		}
	}
}
