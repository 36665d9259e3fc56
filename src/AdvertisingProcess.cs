/*
 * Rotates advertising textures across billboard renderers in the current scene. Start loads two
 * built-in textures. Update runs at most once a second: it finds the banner renderers once per
 * scene, then gives each banner a texture in turn from a random start. OnLevelWasLoaded forces a
 * fresh search two seconds after a level loads. ReadIndexFile can replace the textures with files
 * downloaded into RootPath, then hands over to ReadTextureFiles to load them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
//-----------------------------刊登廣告-------------------------
public class AdvertisingProcess : MonoBehaviour 
{
	/// <summary>
	/// Textures cycled onto the banners; an empty array stops Update from assigning anything.
	/// </summary>
	private Texture2D[] AdvertisingTextures;
	/// <summary>
	/// Renderers found for the current scene; cleared and refilled whenever IsSearch is false.
	/// </summary>
	private ArrayList Banners = new ArrayList();
	private bool IsLoad = false;
	private bool IsSearch = false;
	/// <summary>
	/// Start index used on the last refresh, so the next refresh begins on a different texture.
	/// </summary>
	private int OldIndex = 0;
	private float NextRefreshTime = 0.0f;
	
	private string RootURL = "http://interface.scoreboard.example/Score/score.aspx?data=";
	private string RootPath = string.Empty;
	void Start () 
	{
		//-----------------直接讀取預設圖,不用讀取另外下載-------------------------
		AdvertisingTextures = new Texture2D[2];
		AdvertisingTextures[0] = Resources.Load("Photos/Advertising/AD_A") as Texture2D;
		AdvertisingTextures[1] = Resources.Load("Photos/Advertising/AD_B") as Texture2D;
		IsLoad = true;

	}
	
	void Update () 
	{
		if (IsLoad == false) return;
		if (AdvertisingTextures.Length == 0) return;
		if (Time.time < NextRefreshTime) return;
		NextRefreshTime = Time.time + 1.0f;
		if (IsSearch == false) 
		{
			Banners.Clear();
			// Children named "FC" under the "Advertising" object are used. When that object is
			// missing, children named "Ae_card01" under "Billboard" are used instead, and that
			// branch returns, so their textures first change on the next refresh.
			GameObject GAOBilLeftSide = GameObject.Find("Advertising");
			Renderer[] tmpArrayRender;
			if(GAOBilLeftSide==null)
			{
				GAOBilLeftSide = GameObject.Find("Billboard");
				// With neither object present IsSearch stays false and the search repeats each
				// second.
				if(GAOBilLeftSide==null)
				{
					return;
				}
				else
				{
					tmpArrayRender=GAOBilLeftSide.GetComponentsInChildren<Renderer>();
					foreach (Renderer tmpRender in tmpArrayRender) 
					{
						if (tmpRender.name == "Ae_card01") 
						{
							Banners.Add(tmpRender);
						}
					}
					IsSearch = true;
					return;
				}
			}
			if (GAOBilLeftSide == null)
				return;
			tmpArrayRender=GAOBilLeftSide.GetComponentsInChildren<Renderer>();
			foreach (Renderer tmpRender in tmpArrayRender) 
			{
				if (tmpRender.name == "FC") // BillBoard
				{
					Banners.Add(tmpRender);
				}
			}
			IsSearch = true;
		}
		
		if (Banners.Count == 0) return;
		
		// Random start that differs from the last one; with 2 textures and OldIndex 1, a roll of 1
		// becomes 2 and wraps to 0.
		int sIndex = UnityEngine.Random.Range(0,AdvertisingTextures.Length);
		if (OldIndex == sIndex) 
		{
			++sIndex;
		}
		
		if (sIndex >= AdvertisingTextures.Length) {
			sIndex = 0;
		}
		OldIndex = sIndex;
		// Banners get consecutive textures with wrap-around; for example, start 1 with 2 textures
		// and 3 banners gives 1, 0, 1.
		foreach (Renderer tmpRender in Banners) 
		{
			tmpRender.material.mainTexture = AdvertisingTextures[sIndex];
			++sIndex;
			if (sIndex >= AdvertisingTextures.Length) {
				sIndex = 0;
			}
		}
	}
	
	void OnLevelWasLoaded(int level) 
	{
		// The delay gives the new scene time before its renderers are searched.
		NextRefreshTime = Time.time + 2.0f;
		IsSearch = false;
	}
	
	/// <summary>
	/// The first line of the index holds the version number. Only a newer version clears RootPath
	/// and downloads the listed files, and the new version is stored only when all of them are written.
	/// Textures are reloaded from RootPath either way.
	/// </summary>
	IEnumerator ReadIndexFile()
	{
		int lOldVersion = PlayerPrefs.GetInt("AdvertisingVersion",0);
		int lNewVersion = 0;
		string sUrl = RootURL + "Index.txt";
		Debug.Log("ReadIndexFile... ");
		WWW www = new WWW(sUrl);
		yield return www;
		Debug.Log("www.error = " + www.error);
		if (www.error == null) 
		{
			string sRet = www.text.Trim();
			Debug.Log ("URL Return: "+sRet);
			// Splits on '\r' only, and each name is trimmed later to drop the '\n'. An unparsable
			// first line leaves the version at 0, which with the default stored 0 means no
			// download.
			string[] sDatas = sRet.Split("\r\n"[0]);
			int.TryParse(sDatas[0],out lNewVersion);
			if (lNewVersion > lOldVersion) 
			{
				Debug.Log ("New Version = "+lNewVersion);
				// Every file in RootPath is deleted before any download, so a failed file leaves a
				// gap until the next attempt.
				string[] sFiles = Directory.GetFiles(RootPath);
				for (int i=0;i<sFiles.Length;++i) 
				{
					File.Delete(sFiles[i]);
				}
				
				for (int i=1;i<sDatas.Length;++i) 
				{
					string sFileName = sDatas[i].Trim();
					if (sFileName != string.Empty) 
					{
						// Names are checked after joining, so a name that resolves outside
						// RootPath, for example through "..", is skipped.
						string sSaveDir = RootPath.Replace("/","\\") + "\\";
						string sSaveFile = sSaveDir + sFileName;
						if (!IsInsideFolder(sSaveDir, sSaveFile))
						{
							Debug.Log ("Skip "+sFileName);
							continue;
						}
						sUrl = RootURL + sFileName;
						Debug.Log ("Download "+sUrl);
						www = new WWW(sUrl);
						yield return www;
						// A failed file is not saved, and the old version stays so the next start
						// downloads again.
						if (www.error != null) 
						{
							lNewVersion = lOldVersion;
							continue;
						}
						byte[] bytes=www.bytes;
						File.WriteAllBytes(sSaveFile,bytes);
					}
				}
				PlayerPrefs.SetInt("AdvertisingVersion",lNewVersion);
			}
		}
		StartCoroutine(ReadTextureFiles());
	}
	
	/// <summary>
	/// Resolves both paths and accepts the file only if it lies strictly below the folder, compared
	/// case-insensitively; any path error counts as outside.
	/// </summary>
	private static bool IsInsideFolder(string sFolder, string sFile)
	{
		try
		{
			string sBase = Path.GetFullPath(sFolder);
			if (!sBase.EndsWith("\\") && !sBase.EndsWith("/"))
				sBase += Path.DirectorySeparatorChar;
			string sFull = Path.GetFullPath(sFile);
			return sFull.Length > sBase.Length && sFull.StartsWith(sBase, System.StringComparison.OrdinalIgnoreCase);
		}
		catch (System.Exception)
		{
			return false;
		}
	}
	
	IEnumerator ReadTextureFiles()
	{
		string[] sFiles = Directory.GetFiles(RootPath);
		AdvertisingTextures = new Texture2D[sFiles.Length];
		for (int i=0;i<sFiles.Length;++i) 
		{
			string sUrl = "file://" + sFiles[i].Replace("\\","/");
			WWW www = new WWW(sUrl);
			yield return www;
			AdvertisingTextures[i] = www.texture;
		}
		IsLoad = true;
	}
}
