/*
 * Runs the game loop on the main thread and feeds it commands from a background thread that reads
 * standard input. Each pass of the loop takes at most one queued command, unless a wait is
 * running, then advances EngineHost by one frame, so a command's effects appear over the frames
 * that follow. Run splits a line into a command word and the rest, and IEShowPromos downloads
 * promo images one by one before opening a popup.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CrossPromoPopup;
using ServiceManager;
using UnityEngine;

/// <summary>
/// The start: hosts the game as Unity would, in real time, and passes the commands typed on standard
/// input (one a line; see README.md) to it. The end of input quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		EngineHost.RealTime = true;
		MainScene.Build();
		BlockingCollection<string> commands = new BlockingCollection<string>();
		// ReadLine blocks, so it runs on its own background thread; the end of input queues quit,
		// so the main loop ends just as it does for a typed quit.
		new Thread(delegate () {
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.Add("quit");
		}) { IsBackground = true }.Start();

		DateTime waitUntil = DateTime.MinValue;
		string command;
		while (!EngineHost.QuitRequested)
		{
			// While a wait runs, commands stay queued but frames keep running; Run returns false
			// for quit, which ends the loop.
			if (DateTime.UtcNow >= waitUntil && commands.TryTake(out command) && !Run(command.Trim(), ref waitUntil)) break;
			EngineHost.RunFrames(1);
		}
	}

	static bool Run(string line, ref DateTime waitUntil)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// rest keeps everything after the command word, inner spaces included; for wait 1.5 it is
		// 1.5, so the commands pause for 1.5 seconds of real time.
		string rest = line.Substring(words[0].Length).Trim();
		Console.WriteLine("> " + line);
		switch (words[0])
		{
			case "tap":
				UnityEngine.UI.Button button = MainScene.FindButton(rest);
				if (button == null) Console.WriteLine("No active button named " + rest);
				else EngineHost.Tap(button);
				break;
			case "back": EngineHost.PressKey(KeyCode.Escape); break;
			case "finish": MainScene.EndLevel("Finished"); break;
			case "fail": MainScene.EndLevel("Failed"); break;
			case "wait": waitUntil = DateTime.UtcNow.AddSeconds(double.Parse(rest, CultureInfo.InvariantCulture)); break;
			// Focus is lost before the pause, and resume undoes the two in reverse order.
			case "pause":
				EngineHost.SendFocus(false);
				EngineHost.SendPause(true);
				break;
			case "resume":
				EngineHost.SendPause(false);
				EngineHost.SendFocus(true);
				break;
			case "click": EngineHost.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
			case "promo": ControlCenter.Instance.StartCoroutine(IEShowPromos(words)); break;
			case "iap":
				bool success = false;
				// Only a JSON object is taken; an array, a bare value or bad JSON leaves receipt
				// null.
				Hashtable receipt = JSON.JsonDecode(rest, ref success) as Hashtable;
				if (receipt == null) Console.WriteLine("Not a JSON object: " + rest);
				else IAPDataSynchronizer.Instance.LogIAP(receipt);
				break;
			case "look": MainScene.Look(); break;
			case "quit": return false;
			default: Console.WriteLine("Unknown command: " + words[0]); break;
		}
		return true;
	}

	// Downloads each image into a PromoItem, then shows the ready ones in the single or multi popup.
	static IEnumerator IEShowPromos(string[] words)
	{
		// Images download one after another; with promo a b, Promo1 and Promo2 are tried, and only
		// the ready ones are shown: one goes to the single popup, two or more to the multi popup.
		List<PromoItem> items = new List<PromoItem>();
		for (int i = 1; i < words.Length; i++)
		{
			PromoItem item = new PromoItem { Name = "Promo" + i, ImageUrl = words[i], AndroidPromoUrl = "market://details?id=com.example.promo" + i };
			yield return ControlCenter.Instance.StartCoroutine(item.IEDownloadSprite());
			if (item.IsReady) items.Add(item);
		}
		if (items.Count == 1) CrossPromoPopup.PopupUtil.LoadPopupPromoSingle(items[0]);
		else if (items.Count > 1) CrossPromoPopup.PopupUtil.LoadPopupPromoMulti(items);
		else Debug.Log("No promo image could be loaded");
	}
}
