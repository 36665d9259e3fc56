// The player stand-in, the program's start: loads "MainMenu", runs frames at a steady rate in real
// time and reads one typed or piped line a frame (phone messages and the commands below). It prints
// the Debug lines, level loads, sounds started, messages sent out and phone status changes.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SetUp.Register();
		Engine.Output += Console.WriteLine;
		GameFifo.Output += line => Console.WriteLine("> " + line);
		Engine.Sound += s => Console.WriteLine("sound " + SetUp.Channel(s) + ": " + s.clip.name + " at volume " + s.volume.ToString("0.##"));

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
		});
		reader.IsBackground = true;
		reader.Start();

		Engine.Boot("MainMenu");
		Stopwatch clock = Stopwatch.StartNew();
		double next = 0;
		float waitUntil = 0;
		while (!Engine.HasQuit)
		{
			string line;
			if (Time.realtimeSinceStartup >= waitUntil && lines.TryTake(out line))
			{
				string[] w = line.Trim().Split(' ');
				float seconds;
				if (w[0] == "wait" && w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					waitUntil = Time.realtimeSinceStartup + seconds;
				else
					Command(line.Trim());
			}
			Engine.Frame();
			next += Engine.FrameTime;
			int sleep = (int)((next - clock.Elapsed.TotalSeconds) * 1000);
			if (sleep > 0) Thread.Sleep(sleep);
		}
	}

	/// <summary>One typed line: a command word, else a phone's message.</summary>
	public static void Command(string line)
	{
		string[] w = line.Split(' ');
		int n;
		if (line.Length == 0) return;
		if (w[0] == "connect" && w.Length > 1 && int.TryParse(w[1], out n)) GameFifo.SetStatus(n, enumDeviceStatus.good);
		else if (w[0] == "disconnect" && w.Length > 1 && int.TryParse(w[1], out n)) GameFifo.SetStatus(n, enumDeviceStatus.bad);
		else if (w[0] == "key" && w.Length > 1) Input.Press(w[1]);
		else if (w[0] == "mouse" && w.Length > 2) Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
		else if (w[0] == "click") Input.Press("mouse0");
		else if (w[0] == "lang" && w.Length > 1) GameFifo.LangCode = w[1];
		else if (w[0] == "screen") Screen();
		else if (w[0] == "quit") Application.Quit();
		else GameFifo.Receive(line);
	}

	/// <summary>What the last frame drew, each 3D picture (with its alpha below 1) and the enabled cameras' viewport fractions.</summary>
	static void Screen()
	{
		Console.WriteLine("screen " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + ":");
		foreach (Drawn d in Engine.Drawing) Console.WriteLine("  " + d);
		foreach (GameObject go in Engine.Objects())
		{
			Renderer r = go.renderer;
			if (r != null && r.enabled && go.activeInHierarchy && r.material.mainTexture != null)
				Console.WriteLine("  picture " + go.name + ": " + r.material.mainTexture.name + (r.material.color.a < 1 ? " alpha " + r.material.color.a.ToString("0.##") : ""));
		}
		foreach (GameObject go in Engine.Objects())
		{
			Camera c = go.GetComponent<Camera>();
			if (c != null && c.enabled && go.activeInHierarchy) Console.WriteLine("  camera " + go.name + " " + c.rect.ToString("F2"));
		}
	}
}
