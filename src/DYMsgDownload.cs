/*
 * Fetches a message image from a server, caches it on disk and exposes it as a texture.
 * DownloadThread builds a key=value request with PropertyList and hex-encodes it with
 * EncryptString as the data query value. It decodes the reply the same way into Status, Version,
 * FileName and Command. If the stored Version matches and the file is on disk, the cached image is
 * loaded; otherwise the image is downloaded, saved as PNG, and the new values are kept in the
 * statics and PlayerPrefs. Init must run first, since it sets PicSavePath and the stored values
 * that DownloadThread compares against.
 */
using UnityEngine; 
using System.Collections; 
using System.IO;
using System;
using System.Collections.Generic;

public class DYMsgDownload
{
	/// <summary>
	/// Holds key=value pairs case-insensitively by upper-casing every key on store and lookup, and
	/// carries the hex XOR codec used for request and reply text.
	/// </summary>
	private class PropertyList{
		private Dictionary<string,string> Propertys = new Dictionary<string,string>();
		
		public PropertyList(){}
		
		/// <summary>
		/// Parses one pair per line, and trimming also strips a trailing carriage return. Only the
		/// first '=' splits, so "a=b=c" gives key A and value "b=c". Lines with no '=' or starting
		/// with '=' are skipped, and a repeated key makes Dictionary.Add throw.
		/// </summary>
		public PropertyList(string sData)
		{	
			string[] sLines = sData.Split('\n');
			for(int n = 0 ; n < sLines.Length ; n++)
			{
				string TmpLine = sLines[n];
				TmpLine = TmpLine.Trim();
				int iPos = TmpLine.IndexOf("=");
				if(iPos > 0)
				{
					string sKey = TmpLine.Substring(0, iPos).Trim().ToUpper();
					string sValue = TmpLine.Substring(iPos + 1).Trim();
					Propertys.Add(sKey, sValue);
				}
			}
		}
		
		public string GetData(string sKey)
		{
			sKey = sKey.ToUpper();
			if(Propertys.ContainsKey(sKey))
			{
				return Propertys[sKey];
			}else
			{
				return "";	
			}
		}
		
		/// <summary>
		/// A missing key or an unparsable value yields 0, because TryParse sets its out value to 0
		/// on failure; GetLong follows the same rule.
		/// </summary>
		public int GetInt(string sKey)
		{
			sKey = sKey.ToUpper();
			int iRet = 0;
			if(Propertys.ContainsKey(sKey))
			{
				Int32.TryParse(Propertys[sKey],out iRet);
			}
			return iRet;
		}
		
		public long GetLong(string sKey)
		{
			sKey = sKey.ToUpper();
			long lRet = 0;
			if(Propertys.ContainsKey(sKey))
			{
				Int64.TryParse(Propertys[sKey],out lRet);
			}
			return lRet;
		}
		
		public void SetData(string sKey,string sData)
		{
			sKey = sKey.ToUpper();
			if(Propertys.ContainsKey(sKey))
			{
				Propertys.Remove(sKey);
			}
			Propertys.Add(sKey, sData);
		}
		
		/// <summary>
		/// Emits KEY=value lines joined by '\n' in the dictionary's enumeration order, which is the
		/// form the parsing constructor reads back.
		/// </summary>
		override public string ToString()
		{
			ArrayList Lines = new ArrayList();
			foreach(string sKey in Propertys.Keys)
			{
				Lines.Add(sKey+"="+Propertys[sKey]);
			}
			String[] sLines = (String[])Lines.ToArray(typeof(string));
	        return String.Join("\n", sLines);
		} 
		
		/// <summary>
		/// Each UTF-8 byte is XORed with a random byte in 0..124 and with iKey % 127, then written
		/// as two lowercase hex digits; the random byte is appended last so DecryptString can undo
		/// it. Example: key 300 gives 0x2e, and "AB" with random 0x05 becomes 0x41^0x05^0x2e = 0x6a
		/// and 0x42^0x05^0x2e = 0x69, giving "6a6905".
		/// </summary>
		public static string EncryptString(int iKey,string sData)
		{
			if(sData == null)
				return "";
			System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
			byte xorKey = (byte)(iKey%127);
			System.Random rnd = new System.Random();
			byte xorTs = (byte)rnd.Next(125);
			byte[] bDataArray = utf8.GetBytes(sData);
			string sRet = "";
			
			for (int i = 0; i < bDataArray.Length; i++)
			{
				bDataArray[i] = (byte)(bDataArray[i] ^ xorTs ^ xorKey);
				sRet += Convert.ToString(bDataArray[i], 16).PadLeft(2, '0');
			}
			sRet += Convert.ToString(xorTs, 16).PadLeft(2,'0');
			return sRet;
		}
		
		/// <summary>
		/// Reverses EncryptString: the last two hex digits are the random byte and each earlier
		/// pair is one data byte, so "6a6905" with key 300 gives back "AB". Input shorter than 3
		/// characters returns an empty string. Non-hex characters make int.Parse throw, and an odd
		/// length leaves one character unread before the final pair.
		/// </summary>
		public static string DecryptString(int iKey,string sData)
		{
			byte xorKey = (byte)(iKey%127);
			if(sData == null)
				return "";
			if(sData.Length < 3)
				return "";
			
			byte[] bData = new byte[sData.Length / 2 - 1];
			string value = sData.Substring(sData.Length - 2, 2);
			byte xorTs = (byte)(int.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier));
			
			for (int i = 0; i < bData.Length; i++)
			{
				value = sData.Substring(i * 2, 2);
				bData[i] = (byte)(int.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier));
				bData[i] = (byte)(bData[i] ^ xorTs ^ xorKey);
			}
			
			System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
			string sRet = utf8.GetString(bData);
			return sRet;
		}

	}
	
	
	static string ServerUrl = "http://messages.example/message";
	static string ServerMsgUrl = ServerUrl + "/Manager.aspx?data=";
    static string ServerPicUrl = ServerUrl + "/data/";
    static string PicSavePath = string.Empty;
	
	static int DecodeKey = 1682;
	
	public static bool IsFinish = false;
	
	public static string GameID = "159";
	public static string LanID = "JPN";
	
	public static int Version = 0;
	public static string FileName = "";
	public static string Command = "";
	
	public static Texture2D MsgTexture = null;
	
	/// <summary>
	/// Stays -1 until a reply is decoded. Once it holds another value, later DownloadThread calls
	/// exit at once, while a failed request leaves it at -1 so a later call runs again.
	/// </summary>
	private static int mNewVersion = -1;
	
	public static void Init(string sGameID, string sLanID)
	{
		GameID = sGameID;
		LanID = sLanID;
		
		PicSavePath = Application.persistentDataPath + "/download/";
		
		Version = PlayerPrefs.GetInt("Version", 0);
		FileName = PlayerPrefs.GetString("FileName", "");
		Command = PlayerPrefs.GetString("Command", "");
	}
	
	public static IEnumerator DownloadThread()
	{
		if (mNewVersion != -1)
		{
			yield break;
		}
		
		//Start ...
		Debug.Log("ServerProcess.RunCommand Start ...");
		
        PropertyList cmd = new PropertyList();
        cmd.SetData("Cmd", "Check");
        cmd.SetData("GameID", GameID);
        cmd.SetData("LanID", LanID);

        string sEncrypt = PropertyList.EncryptString(DecodeKey, cmd.ToString());
		
        string sUrl = ServerMsgUrl + sEncrypt;
		Debug.Log("URL : " + sUrl);
		
		WWW hs_post = new WWW(sUrl);
        yield return hs_post;
        if (hs_post.error != null)
        {
			Debug.LogError("WWW Error! " + hs_post.error);
			yield break;
        }
        string sRet = hs_post.text.Trim();
        string sDecrypt = PropertyList.DecryptString(DecodeKey, sRet);
        Debug.Log("URL Decrypt: " + sDecrypt);
        
        
        PropertyList Results = new PropertyList(sDecrypt);
        
        int NewStatus = Results.GetInt("Status");
        // Set before the Status check, so even a no-message reply blocks later runs.
        mNewVersion = Results.GetInt("Version");
        string NewFileName = Results.GetData("FileName");
        string NewCommand = Results.GetData("Command");
		
		string ImgageFile = PicSavePath + NewFileName;
		
		if(NewStatus == 0)
		{
			Debug.LogWarning("Message Check : No Message!");
			yield break;
		}
		
		// Rejects names that resolve outside PicSavePath or to the folder itself before the name
		// is used to read, write or build the download URL.
		if(!IsInsideSaveFolder(ImgageFile))
		{
			Debug.LogError("Message Check : Invalid FileName " + NewFileName);
			yield break;
		}
		
		// If the version matches but the cached file is gone, control falls through to a fresh
		// download.
		if(mNewVersion == Version)
		{
			Debug.Log("Read Cache Image  : " + ImgageFile);
			if (File.Exists(ImgageFile))
			{
				byte[] bytes = File.ReadAllBytes(ImgageFile);
	            MsgTexture  = new Texture2D(16, 16, TextureFormat.RGB24, false);
				MsgTexture.LoadImage(bytes);
				if(MsgTexture != null)
				{
					IsFinish = true;
				}
				yield break;
			}
		}
		
		string url = ServerPicUrl + NewFileName;
		
		//开始请求资源
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error != null)
		{
			Debug.LogError("WWW Error! " + www.error);
			yield break;
		}
		
		// WriteAllBytes does not create missing folders, so the folder must exist before saving.
		if(Directory.Exists(PicSavePath) == false)
		{
			Directory.CreateDirectory(PicSavePath);
		}
		
		MsgTexture = www.texture;
        byte[] pngData  = MsgTexture.EncodeToPNG();
        File.WriteAllBytes(ImgageFile, pngData);
		
		Version = mNewVersion;
		FileName = NewFileName;
		Command = NewCommand;
		
		if(MsgTexture != null)
		{
			IsFinish = true;
		}
		
		PlayerPrefs.SetInt("Version", mNewVersion);
		PlayerPrefs.SetString("FileName", NewFileName);
		PlayerPrefs.SetString("Command", NewCommand);
		
		Debug.Log("Message Version  : " + mNewVersion);
		Debug.Log("Message FileName  : " + FileName);
		Debug.Log("Message Command  : " + Command);
	}
	
	/// <summary>
	/// Makes both paths absolute and adds a trailing separator to the base, so a sibling such as
	/// download2 fails the prefix test; the length rule rejects the folder itself. Example: base
	/// /p/download/ with name ../x.png resolves to /p/x.png and fails. Empty inputs become the
	/// current directory, and any exception returns false.
	/// </summary>
	private static bool IsInsideSaveFolder(string sPath)
	{
		try
		{
			string sBase = Path.GetFullPath(string.IsNullOrEmpty(PicSavePath) ? "." : PicSavePath);
			if (!sBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				sBase += Path.DirectorySeparatorChar;
			}
			string sFull = Path.GetFullPath(string.IsNullOrEmpty(sPath) ? "." : sPath);
			return sFull.StartsWith(sBase, StringComparison.Ordinal) && sFull.Length > sBase.Length;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
