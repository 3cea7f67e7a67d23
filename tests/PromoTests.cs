/*
 * Checks that a promo item downloads its sprite from a URL, caches the bytes under the data path,
 * loads them again from that cache once the source is gone, and that the single and multi popups
 * show the item's sprite and open its store link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CrossPromoPopup;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromoTests
{
	// A 3 x 2 PNG.
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==";

	static PromoItem Download(string url)
	{
		PromoItem item = new PromoItem { Name = "Promo", ImageUrl = url, AndroidPromoUrl = "market://details?id=com.example.promo" };
		bool done = false;
		ControlCenter.Instance.StartCoroutine(IEDownload(item, delegate { done = true; }));
		Assert.True(Game.Until(() => done));
		return item;
	}

	static IEnumerator IEDownload(PromoItem item, Action onDone)
	{
		// Waiting on the nested coroutine makes onDone run only after the download ends, whether
		// it succeeded or not.
		yield return ControlCenter.Instance.StartCoroutine(item.IEDownloadSprite());
		onDone();
	}

	[Fact]
	public void S8_PromoImagesAreCachedAndShownInTheirPopups()
	{
		Game.Start();
		string source = Path.Combine(Game.DataPath, "promo.png");
		File.WriteAllBytes(source, Convert.FromBase64String(Png));
		PromoItem first = Download("file://" + source);
		Assert.True(first.IsReady);
		Assert.Equal(3f, first.MyImageSprite.rect.width);
		Assert.Equal(2f, first.MyImageSprite.rect.height);

		string cached = Path.Combine(Game.DataPath, "CrossPromo", "promo.png");
		// Wait until the cache file holds every source byte before the source is deleted.
		Assert.True(Game.Until(() => File.Exists(cached) && new FileInfo(cached).Length == Convert.FromBase64String(Png).Length));
		File.Delete(source);
		// With the source deleted, a ready item can only have come from the cache.
		Assert.True(Download("file://" + source).IsReady);
		Assert.Contains("promo.png loaded from local", Game.Log);
		Assert.False(Download("file://" + Path.Combine(Game.DataPath, "missing.png")).IsReady);

		CrossPromoPopup.PopupUtil.LoadPopupPromoSingle(first);
		EngineHost.RunFrames(2);
		Button view = MainScene.FindButton("Promo");
		Assert.Same(first.MyImageSprite, view.GetComponent<Image>().sprite);
		Assert.Equal("Promo", view.GetComponentInChildren<Text>().text);
		Game.Tap("Promo");
		Assert.Contains("Application.OpenURL: market://details?id=com.example.promo", Game.Log);
		Game.Tap("Close");

		CrossPromoPopup.PopupUtil.LoadPopupPromoMulti(new List<PromoItem> { first, first });
		EngineHost.RunFrames(2);
		// The multi popup shows one Image per item in the list.
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(Image)).Length);
	}
}
