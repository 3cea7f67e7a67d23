/*
 * Checks the service layer against the shared server: one spawn of each service however many
 * loaders exist, the settings row reaching its fields, a rejected request leaving the sync flag
 * down, the user-data row being created, updated and found again, pending receipts, play and pause
 * tracking, and stored JSON values taking each field's type. Tests that change server settings or
 * request headers restore them in finally blocks because later tests read the same server.
 */
using System;
using System.Collections;
using System.Threading;
using ServiceManager;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static bool SettingsSynced() { return (bool)DataUtil.SettingsDataSync.Value; }

	[Fact]
	public void S1_ServicesSpawnOnceAndStart()
	{
		Game.Start();
		new GameObject("SecondLoader").AddComponent<CustomServicesLoader>();
		EngineHost.RunFrames(2);
		// Only one loader is left, so the services it spawns stay single too.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(CustomServicesLoader)));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(IAdsManager)));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LoadService)));
		Assert.Equal(1, Game.Count("FacebookWrapper stand-in: initialised"));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(SettingsSynchronizer)));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(UserDataSynchronizer)));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(TrackingController)));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(IAPDataSynchronizer)));
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(TestAds)));
	}

	[Fact]
	public void S2_TheSettingsRowReachesItsFields()
	{
		Server.SetSetting("fb_url", "https://www.facebook.com/LevelGameTest");
		try
		{
			Game.Start();
			Assert.True(Game.Until(SettingsSynced));
			Assert.Equal("https://www.facebook.com/LevelGameTest", BaseSettings.FBUrl.Value);
			Assert.Equal(30, (int)IAdsSettings.LimitIAdsTime.Value);
		}
		finally
		{
			// The __op Delete value removes the field from the row, so later starts get no fb_url.
			Server.SetSetting("fb_url", new Hashtable { { "__op", "Delete" } });
		}
	}

	[Fact]
	public void S2_AnErrorAnswerLeavesTheSettingsSyncUndone()
	{
		Game.Start();
		Assert.True(Game.Until(SettingsSynced));
		API.ParseHeaders["X-Parse-REST-API-Key"] = "wrong";
		try
		{
			BaseSettings.SyncSettingsInterval.Value = 0;
			// Sleeping past a second and clearing the throttles makes the resume below due for a
			// settings request.
			Thread.Sleep(1100);
			Game.ClearThrottles();
			EngineHost.SendPause(false);
			// The condition never holds, so this just runs two seconds for the rejected answer to
			// arrive.
			EngineHost.RunUntil(() => false, 2);
			Assert.False(SettingsSynced());
		}
		finally
		{
			API.ParseHeaders["X-Parse-REST-API-Key"] = "game-rest-key";
		}
	}

	[Fact]
	public void S3_TheRowIsCreatedUpdatedAndFoundAgainAfterA404()
	{
		Game.Start();
		Assert.True(Game.Until(() => Game.UserId != ""));
		string id = Game.UserId;
		// Row creation stores this device's UUID, the key used later to find a lost id.
		Assert.Equal(DataUtil.GetDeviceUUID(), Server.Send("GET", "classes/UserData/" + id)["device_uuid"]);

		BaseUserData.PlayTimeCount.Value = 7;
		Game.SyncUserData();
		Assert.Equal(7, Server.Send("GET", "classes/UserData/" + id)["play_count"]);

		Server.Send("DELETE", "classes/UserData/" + id);
		Game.SyncUserData();
		// The 404 on the deleted row clears the id; only the next sync creates a new row.
		Assert.Equal("", Game.UserId);
		Game.SyncUserData();
		string created = Game.UserId;
		Assert.NotEqual("", created);
		Assert.NotEqual(id, created);

		// An id lost on the device is found again by device_uuid.
		BaseUserData.UserId.Value = "";
		Game.SyncUserData();
		Assert.Equal(created, Game.UserId);
	}

	[Fact]
	public void S4_AReceiptIsPostedAndAFailedOneStaysPendingUntilSent()
	{
		Game.Start();
		EngineHost.RunFrames(2);
		// A fresh product name makes the query below match only this test's receipt.
		string product = "coins_" + Guid.NewGuid().ToString("N");
		API.ParseHeaders["X-Parse-REST-API-Key"] = "wrong";
		try
		{
			IAPDataSynchronizer.Instance.LogIAP(new Hashtable { { "product_id", product } });
			Assert.True(Game.Until(() => Game.Log.Contains("IELogIAP-Error")));
			// The rejected receipt stays in the pending list instead of being dropped.
			Assert.Single(IAPUtil.IAPProcessingReceipt);
		}
		finally
		{
			API.ParseHeaders["X-Parse-REST-API-Key"] = "game-rest-key";
		}
		Game.ClearThrottles();
		// Resuming with the right key resends the pending receipt, which empties the list.
		EngineHost.SendPause(false);
		Assert.True(Game.Until(() => IAPUtil.IAPProcessingReceipt.Count == 0));
		Hashtable found = Server.Send("GET", "classes/IAP?where=" + Uri.EscapeDataString("{\"product_id\":\"" + product + "\"}"));
		Assert.Single((ArrayList)found["results"]);
	}

	[Fact]
	public void S5_PlaysPlayTimeAndLocationAreTracked()
	{
		Game.Start();
		EngineHost.RunFrames(2);
		Assert.Equal(1, (int)BaseUserData.PlayCountByPausedTime.Value);
		Assert.True(Game.Until(() => "127.0.0.1" == (string)BaseUserData.LocalIP.Value && SettingsSynced()));
		Assert.Equal("", BaseUserData.Country.Value);

		Thread.Sleep(1100);
		EngineHost.SendPause(true);
		// About 1.1 s of play passed before pausing, so the recorded time falls in 1 to 3 s.
		Assert.InRange((int)BaseUserData.PlayTimeSpend.Value, 1, 3);
		EngineHost.SendPause(false);
		// A pause shorter than BackroundMinimumTime does not count a new play.
		Assert.Equal(1, (int)BaseUserData.PlayCountByPausedTime.Value);

		BaseSettings.BackroundMinimumTime.Value = 0;
		EngineHost.SendPause(true);
		Thread.Sleep(1100);
		EngineHost.SendPause(false);
		// With the minimum at 0, a 1.1 s pause counts the second play.
		Assert.Equal(2, (int)BaseUserData.PlayCountByPausedTime.Value);
	}

	[Fact]
	public void DataFieldsTurnJsonValuesIntoTheirDefaultsType()
	{
		Game.Start();
		bool success = false;
		Hashtable row = (Hashtable)JSON.JsonDecode("{\"sync_data_interval\": 25.0, \"enable_ads\": false, \"quote_total_number\": 2}", ref success);
		DataUtil.StoreData(row, BaseSettings.GameSettingFields);
		// The 25.0 is stored as int 25 and the whole 2 as float 2f, each following its field's
		// default type.
		Assert.Equal(25, (int)BaseSettings.SyncDataInterval.Value);
		Assert.False((bool)BaseSettings.EnableAds.Value);
		Assert.Equal(2f, (float)BaseSettings.QuoteTotalNumber.Value);
		BaseUserData.CurrentVersion.Value = "9.9";
		// CurrentVersion reads back the app version whatever was assigned to it.
		Assert.Equal(Application.version, BaseUserData.CurrentVersion.Value);
		Assert.Equal(DataUtil.GetDeviceUUID(), BaseUserData.UUID.Value);
	}
}
