// Stand-in for the controller platform: the link to the players' phones and to the platform
// service. An in-process queue of incoming phone messages that the player stand-in and tests feed,
// and a record of what the game sends. The service answers the user info request; the purchase
// answer is "unpaid" and the licence is always refused.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum enumDeviceStatus
{
	bad = 0,
	good = 1,
	Connect = good,
	Plaing = good
}

public enum enumDevice
{
	Pad = 1
}

public enum EnumTypeScene
{
	None = 0,
	CheckDevice = 1,
	Start = 2,
	PreparingBox = 5
}

public class FifoDevice
{
	public enumDeviceStatus Status = enumDeviceStatus.bad;
	public Texture2D QREncodeTexture;
}

public class FifoUserInfo
{
	public string Name = string.Empty;
	public bool IsRead = false;
}

public static class GameFifo
{
	public static FifoDevice[] Devices = { new FifoDevice(), new FifoDevice(), new FifoDevice() };
	public static FifoUserInfo UserInfo = new FifoUserInfo();
	public static string LangCode = "en";
	public static bool IsCheckDevice = true;
	/// <summary>Trial version; the purchase answer is "unpaid".</summary>
	public static bool IsDemo = true;
	public static bool IsGetLicense = false;
	public static bool IsAndroid = false;
	public static bool DebugMode = false;
	public static string sSwitchGameResultMessage = string.Empty;
	public static int iGetRewardPoint = -1;
	public static ArrayList FiFoLogs = new ArrayList();
	/// <summary>Every message sent, as "service: msg" or "phone N: msg".</summary>
	public static List<string> Sent = new List<string>();
	public static event Action<string> Output;

	static Queue<string> incoming = new Queue<string>();
	static int[] scenes = new int[3];

	/// <summary>True while phone 1 shows the menu screen.</summary>
	public static bool IsMenuScene { get { return scenes[1] == (int)EnumTypeScene.CheckDevice; } }

	/// <summary>A message from a phone or the platform, read by the next GetMsg.</summary>
	public static void Receive(string msg) { incoming.Enqueue(msg); }

	public static string GetMsg() { return incoming.Count > 0 ? incoming.Dequeue() : string.Empty; }

	public static void ClearFifoData() { incoming.Clear(); }

	static void Record(string line)
	{
		Sent.Add(line);
		if (Output != null) Output(line);
	}

	public static void SendMsg(string msg)
	{
		Record("service: " + msg);
		if (msg == "UserInfo2")
		{
			UserInfo.Name = Environment.UserName;
			UserInfo.IsRead = true;
		}
		else if (msg == "License")
		{
			IsGetLicense = false;
		}
		else if (msg == "GetFullVersion")
		{
			Record("service answers: unpaid");
		}
	}

	public static void SendMsg(int phone, string msg) { Record("phone " + phone + ": " + msg); }
	public static void SendDevMsg(int phone, string msg) { Record("phone " + phone + ": " + msg); }

	/// <summary>Tells phone N which controller screen to show.</summary>
	public static void SetFifoScene(int phone, int scene)
	{
		if (scenes[phone] == scene) return;
		scenes[phone] = scene;
		Record("phone " + phone + ": scene " + (EnumTypeScene)scene);
	}

	public static int Scene(int phone) { return scenes[phone]; }

	/// <summary>Fills the phone's pairing picture.</summary>
	public static void GetQRString(int phone)
	{
		if (Devices[phone].QREncodeTexture == null) Devices[phone].QREncodeTexture = new Texture2D("QR code " + phone);
	}

	public static void SetStatus(int phone, enumDeviceStatus status)
	{
		if (Devices[phone].Status == status) return;
		Devices[phone].Status = status;
		Record("phone " + phone + ": status " + status);
	}

	public static void AddLog(string log)
	{
		FiFoLogs.Add(log);
		if (FiFoLogs.Count > 10) FiFoLogs.RemoveAt(0);
	}

	public static void StopConnect() { Record("service: disconnect"); }

	/// <summary>Puts the platform back to its state at start.</summary>
	public static void Reset()
	{
		Devices = new FifoDevice[] { new FifoDevice(), new FifoDevice(), new FifoDevice() };
		UserInfo = new FifoUserInfo();
		LangCode = "en";
		IsDemo = true;
		IsGetLicense = false;
		sSwitchGameResultMessage = string.Empty;
		iGetRewardPoint = -1;
		FiFoLogs.Clear();
		Sent.Clear();
		incoming.Clear();
		scenes = new int[3];
	}
}
