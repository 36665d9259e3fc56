/*
 * GameStart and GameEnd put a command and the user name on CR-LF separated lines, and Send
 * URL-escapes that text into one GET request. Nothing is sent until the returned coroutine is run.
 * The shared UploadResule then reads Uploading, and Succeed or NetworkError once the request ends.
 */
using UnityEngine;
using System.Collections;

public enum enumUploadResule
{
	None,
	Uploading,
	Succeed,
	NetworkError
}

/// <summary>
/// Sends the start and the result of a 1P match to the score server.
/// </summary>
public class UploadScore
{
	public static enumUploadResule UploadResule = enumUploadResule.None;
	
	static string ServerUrl = "http://interface.scoreboard.example/Score/score.aspx?data=";
	
	public static IEnumerator GameStart()
	{
		return Send("Cmd=GameStart\r\nUser=" + GameFifo.UserInfo.Name);
	}
	
	public static IEnumerator GameEnd(string msg)
	{
		return Send("Cmd=GameEnd\r\nUser=" + GameFifo.UserInfo.Name + "\r\n" + msg);
	}
	
	static IEnumerator Send(string data)
	{
		UploadResule = enumUploadResule.Uploading;
		WWW www = new WWW(ServerUrl + System.Uri.EscapeDataString(data));
		yield return www;
		if (www.error == null) UploadResule = enumUploadResule.Succeed;
		else UploadResule = enumUploadResule.NetworkError;
	}
}
