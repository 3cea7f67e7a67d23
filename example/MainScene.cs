/*
 * Builds the whole game world in code: an inactive MainScene holding the camera, audio,
 * ControlCenter and overlay, and an inactive Prefabs root holding the template panels, popups and
 * service objects that PrefabPool, OverlayManager and CustomServicesLoader point at. Every UI
 * piece comes from small helpers that make a named GameObject under a parent and add a component,
 * so each button carries a ButtonLoader and a child Text named Text. Each level gets a registered
 * scene that spawns a Player. FindButton and Look read the live scene by name, standing in for
 * taps and a screen for Program's commands.
 */
using System;
using CrossPromoPopup;
using ServiceManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the part of Unity's scene and prefab files: builds the main scene and the prefabs as blank
/// placeholders (named objects, buttons and texts, no art) and registers the level scenes.
/// </summary>
public static class MainScene
{
	public const string ParseServerUrl = "http://127.0.0.1:1337/parse/";
	public const string LocationApiUrl = "http://127.0.0.1:1338/json";

	public static void Build()
	{
		GameObject scene = new GameObject("MainScene");
		// The scene stays inactive while its fields are wired, so no component's Awake, which
		// hooks listeners from these fields, runs before those fields are set.
		scene.SetActive(false);
		GameObject prefabRoot = new GameObject("Prefabs");
		// This root is never activated, so the templates under it never wake; copies made with
		// Instantiate wake once they are parented under an active holder such as PopupHolder.
		prefabRoot.SetActive(false);
		Transform s = scene.transform, prefabs = prefabRoot.transform;

		Camera camera = Add<Camera>("Main Camera", s);
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera2DScaleSupport>().camera = camera;
		Add<AudioManager>("AudioManager", s);

		ControlCenter control = Add<ControlCenter>("ControlCenter", s);
		control.MainCanvas = Node("MainCanvas", s).transform;
		control.HomeHolder = Node("HomeHolder", control.MainCanvas).transform;
		control.LevelHolder = Node("LevelHolder", control.MainCanvas).transform;
		control.ResultHolder = Node("ResultHolder", s).transform;
		control.CFJoystick = Node("CFJoystick", s);

		OverlayManager overlay = Add<OverlayManager>("Overlay", s);
		Transform o = overlay.transform;
		overlay.ButtonAnimatorController = new RuntimeAnimatorController { name = "ButtonPress" };
		overlay.BackButton = Button("Back", o, "Back");
		overlay.PauseButton = Button("Pause", o, "Pause");
		overlay.PlayTimeTextComp = Label("PlayTime", o, "0");
		overlay.PopupHolder = Node("PopupHolder", o).transform;
		overlay.FadeOverlay = Node("Fade", o);
		// Local positions that MoveBackButtonTop and MoveBackButtonBot switch the Back button
		// between.
		overlay.BackButtonTopPosition = new Vector3(-450, 900, 0);
		overlay.BackButtonBotPosition = new Vector3(-450, -900, 0);
		// Back, Pause, the play time text and the fade start hidden; IEFadeIn and IEFadeOut switch
		// the fade on themselves.
		foreach (Component hidden in new Component[] { overlay.BackButton, overlay.PauseButton, overlay.PlayTimeTextComp, overlay.FadeOverlay.transform })
		{
			hidden.gameObject.SetActive(false);
		}

		PrefabPool pool = Add<PrefabPool>("PrefabPool", s);
		HomePanelLoader home = Add<HomePanelLoader>("HomePanel", prefabs);
		home.PlayButton = Button("Play", home.transform, "Play");
		pool.HomePanel = home.gameObject;

		LevelsPanelLoader levels = Add<LevelsPanelLoader>("LevelPanel", prefabs);
		levels.ButtonHolder = Node("LevelGrid", levels.transform).transform;
		// The level button template sits directly under the inactive Prefabs root rather than
		// inside the panel, and has an empty label.
		levels.LevelButtonPrefab = Button("LevelButton", prefabs, "").gameObject;
		pool.LevelPanel = levels.gameObject;

		PopupWinLoader win = Add<PopupWinLoader>("PopupWin", prefabs);
		win.TimeComp = Label("Time", win.transform, "");
		win.BestTimeComp = Label("BestTime", win.transform, "");
		win.RestartButton = Button("Restart", win.transform, "Restart");
		win.NextButton = Button("Next", win.transform, "Next");
		pool.PopupWin = win.gameObject;
		// The lose and message popups are plain PopupLoaders: a Message text and a Close button,
		// whose click PopupLoader.Awake wires to Unload, destroying the copy.
		pool.PopupLose = Popup<PopupLoader>("PopupLose", prefabs, "You lost").gameObject;
		pool.PopupMessage = Popup<PopupLoader>("PopupMessage", prefabs, "You have finished every level").gameObject;

		PopupPauseLoader pause = Add<PopupPauseLoader>("PopupPause", prefabs);
		// FindButton returns the first active button with a given name, and the overlay already
		// has one named Back, so this button is named SettingsBack.
		pause.BackButton = Button("SettingsBack", pause.transform, "Back");
		pause.MainPanel = Node("MainPanel", pause.transform).transform;
		pause.ResumeButton = Button("Resume", pause.MainPanel, "Resume");
		pause.SettingsButton = Button("Settings", pause.MainPanel, "Settings");
		pause.QuitButton = Button("Quit", pause.MainPanel, "Quit");
		pause.SettingsPanel = Node("SettingsPanel", pause.transform).transform;
		pause.ControlButton = Button("Control", pause.SettingsPanel, "");
		// The Button helper always adds a child Text, so this lookup and the one for Sound find
		// each button's label.
		pause.ControlButtonText = pause.ControlButton.GetComponentInChildren<Text>();
		pause.SoundButton = Button("Sound", pause.SettingsPanel, "");
		pause.SoundButtonText = pause.SoundButton.GetComponentInChildren<Text>();
		pool.PopupPause = pause.gameObject;

		PopupPromoSingleLoader single = Popup<PopupPromoSingleLoader>("PopupPromoSingle", prefabs, "More games");
		// The single popup's item view lives inside the popup, while the multi popup's item
		// template sits under the Prefabs root and is copied once per promo in
		// PopupPromoMultiLoader.Start.
		single.ItemView = PromoView("PromoItem", single.transform);
		overlay.PopupPromoSinglePrefab = single.gameObject;
		PopupPromoMultiLoader multi = Popup<PopupPromoMultiLoader>("PopupPromoMulti", prefabs, "More games");
		multi.ItemHolder = Node("PromoItems", multi.transform).transform;
		multi.ItemPrefab = PromoView("PromoItem", prefabs);
		overlay.PopupPromoMultiPrefab = multi.gameObject;

		CustomServicesLoader services = Add<CustomServicesLoader>("CustomServicesLoader", s);
		// The ads object stays under the inactive Prefabs root; CustomServicesLoader gets it as
		// AdsManager, as it gets the ParseInitialize object below.
		GameObject ads = Node("AdsManager", prefabs);
		IAdmobWrapper admob = ads.AddComponent<IAdmobWrapper>();
		admob.AndroidAdUnitId = admob.iOSAdUnitId = "ca-app-pub-3940256099942544/1033173712";
		admob.AndroidBackupAdUnitId = admob.iOSBackupAdUnitId = "ca-app-pub-3940256099942544/8691691433";
		ads.AddComponent<IAdsManager>();
		ads.AddComponent<VAdsManager>();
		ads.AddComponent<VUnityAdsWrapper>();
		ads.AddComponent<BAdMobWrapper>();
		ads.AddComponent<FacebookWrapper>();
		services.AdsManager = ads;
		APISettings api = Add<APISettings>("ParseInitialize", prefabs);
		api.ParseApplicationID = "game-app-id";
		api.ParseRestAPIKey = "game-rest-key";
		api.ParseServerUrl = ParseServerUrl;
		api.gameObject.AddComponent<LoadService>();
		// The location API on this machine, as the server's Settings row gives it, already in place
		// for the lookup that a first start makes before its first settings sync.
		BaseSettings.LocationAPI.Value = LocationApiUrl;
		services.ParseInitialize = api.gameObject;

		// One registered scene per level from 1 to LevelCount, named by GetLevelName (Level1,
		// Level2, ...); loading any of them creates a Player tagged Player that carries a
		// LevelPlayer.
		for (int i = 1; i <= control.LevelCount; i++)
		{
			EngineHost.RegisterScene(GameUtil.GetLevelName(i), delegate {
				GameObject player = new GameObject("Player");
				player.tag = "Player";
				player.AddComponent<LevelPlayer>();
			});
		}
		// Activating the scene last wakes all of its components once every reference is in place.
		scene.SetActive(true);
	}

	// What a level does when it ends: "Finished" or "Failed" under ResultHolder.
	public static void EndLevel(string result)
	{
		// Each call adds a new empty child, so two calls leave two nodes of the same name.
		Node(result, ControlCenter.Instance.ResultHolder);
	}

	/// <summary>
	/// FindObjectsOfType sees only active objects, so the templates under Prefabs never match; the
	/// first match wins, and null means there was none.
	/// </summary>
	public static Button FindButton(string name)
	{
		foreach (Button button in UnityEngine.Object.FindObjectsOfType(typeof(Button)))
		{
			if (button.name == name) return button;
		}
		return null;
	}

	// In place of a screen: the active buttons and texts, and the GUI buttons of the last frame.
	public static void Look()
	{
		foreach (Button button in UnityEngine.Object.FindObjectsOfType(typeof(Button)))
		{
			// A button whose component is disabled or not interactable is marked (off).
			Console.WriteLine("button " + button.name + (button.enabled && button.interactable ? "" : " (off)"));
		}
		foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
		{
			// Prefixed with the parent's name, so a button label prints as, for example, text
			// Play/Text: Play.
			Console.WriteLine("text " + text.transform.parent.name + "/" + text.name + ": " + text.text);
		}
		foreach (string button in EngineHost.GuiButtons)
		{
			Console.WriteLine("gui button " + button);
		}
	}

	static GameObject Node(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's local transform values under the new parent.
		go.transform.SetParent(parent, false);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// The child Text named Text is what Look prints and what GetComponentInChildren finds for the
	/// Control, Sound and promo views.
	/// </summary>
	static Button Button(string name, Transform parent, string label)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<ButtonLoader>();
		Label("Text", button.transform, label);
		return button;
	}

	/// <summary>
	/// Message and Close are added while the popup is still inactive, so PopupLoader.Awake sees
	/// CloseButton and hooks up Unload.
	/// </summary>
	static T Popup<T>(string name, Transform parent, string message) where T : PopupLoader
	{
		T popup = Add<T>(name, parent);
		Label("Message", popup.transform, message);
		popup.CloseButton = Button("Close", popup.transform, "Close");
		return popup;
	}

	/// <summary>
	/// A Button, an Image and a child Text, the three parts that PopupPromoSingleLoader.ShowPromo
	/// reads from a view.
	/// </summary>
	static GameObject PromoView(string name, Transform parent)
	{
		Button view = Button(name, parent, "");
		view.gameObject.AddComponent<Image>();
		return view.gameObject;
	}
}

/// <summary>
/// The player of a blank level scene: takes the control mode that the game tells it.
/// </summary>
public class LevelPlayer : MonoBehaviour
{
	/// <summary>
	/// Holds the last mode passed to ChangeControlMode, and is null until then.
	/// </summary>
	public string ControlMode;

	void ChangeControlMode(string mode)
	{
		ControlMode = mode;
		Debug.Log("Player control mode: " + mode);
	}
}
