using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using ServiceManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on the engine stand-in with fresh player prefs, and reads its log.
/// </summary>
public static class Game
{
	static StringWriter log;
	public static string DataPath;

	public static string Log { get { return log.ToString(); } }

	public static void Start(string dataPath = null)
	{
		// A user-data answer still on its way would land in the next world's prefs.
		if (UnityEngine.Object.FindObjectOfType(typeof(UserDataSynchronizer)) != null) WaitForUserDataSync();
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineHost.Reset(DataPath);
		ClearThrottles();
		IAdsUtil.lastShowTime = AdsUtil.anyAdsLastShowTime = 0;
		GoogleMobileAds.Api.InterstitialAd.NoFill = false;
		log = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(log));
		MainScene.Build();
	}

	// DataUtil keeps its request and play-count throttles in memory for the life of the process.
	public static void ClearThrottles()
	{
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
		((IDictionary)typeof(DataUtil).GetField("objLastRequestTimes", flags).GetValue(null)).Clear();
		typeof(DataUtil).GetField("lastPlayTime", flags).SetValue(null, 0);
	}

	public static void Tap(string name)
	{
		Button button = MainScene.FindButton(name);
		Assert.True(button != null, "no active button " + name);
		EngineHost.Tap(button);
		EngineHost.RunSeconds(2);
	}

	public static void Play(int level)
	{
		Tap("Play");
		Tap(GameUtil.GetLevelName(level));
	}

	public static void EndLevel(string result)
	{
		MainScene.EndLevel(result);
		EngineHost.RunSeconds(2);
	}

	public static string Text(string name)
	{
		foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
		{
			if (text.name == name) return text.text;
		}
		return null;
	}

	public static string Label(string button) { return MainScene.FindButton(button).GetComponentInChildren<Text>().text; }
	public static int Count(string line) { return Regex.Matches(Log, Regex.Escape(line)).Count; }
	public static bool Until(Func<bool> condition) { return EngineHost.RunUntil(condition, 20); }
	public static string UserId { get { return BaseUserData.UserId.Value.ToString(); } }

	// As on focus once the interval has passed, after any sync in flight.
	public static void SyncUserData()
	{
		WaitForUserDataSync();
		ClearThrottles();
		Singleton<UserDataSynchronizer>.Instance.SyncDB(true);
		WaitForUserDataSync();
	}

	static void WaitForUserDataSync()
	{
		UserDataSynchronizer sync = Singleton<UserDataSynchronizer>.Instance;
		FieldInfo syncing = typeof(UserDataSynchronizer).GetField("dataSyncing", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.True(Until(() => !(bool)syncing.GetValue(sync)));
	}
}

/// <summary>
/// The Parse server that .ci/run starts, read and changed with the master key, as its admin would.
/// </summary>
public static class Server
{
	static readonly HttpClient client = new HttpClient { BaseAddress = new Uri(MainScene.ParseServerUrl) };

	public static Hashtable Send(string method, string path, object body = null)
	{
		HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), path);
		request.Headers.Add("X-Parse-Application-Id", "game-app-id");
		request.Headers.Add("X-Parse-Master-Key", "game-master-key");
		if (body != null) request.Content = new StringContent(JSON.JsonEncode(body), Encoding.UTF8, "application/json");
		bool success = false;
		return (Hashtable)JSON.JsonDecode(client.Send(request).Content.ReadAsStringAsync().Result, ref success);
	}

	public static void SetSetting(string key, object value)
	{
		Hashtable row = (Hashtable)((ArrayList)Send("GET", "classes/Settings")["results"])[0];
		Send("PUT", "classes/Settings/" + row["objectId"], new Hashtable { { key, value } });
	}
}
