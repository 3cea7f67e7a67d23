/*
 * Runs the pause popup, which has two views: a main panel with resume, settings and quit, and a
 * settings panel with sound and control toggles and a back button. Awake wires every button and
 * hides both panels and the back button, then Start shows the main panel, so the popup always
 * opens in the pause view. Opening settings refreshes both labels from the Settings.Local values.
 * The resume and quit buttons unpause through ControlCenter before the popup unloads itself.
 */
using UnityEngine;
using UnityEngine.UI;
using ServiceManager;

public class PopupPauseLoader : PopupLoader {

	//Buttons
	public Button BackButton;
	public Transform MainPanel;
	public Button ResumeButton;
	public Button SettingsButton;
	public Button QuitButton;

	public Transform SettingsPanel;
	public Button ControlButton;
	public Text ControlButtonText;
	public Button SoundButton;
	public Text SoundButtonText;

	// Use this for initialization
	public override void Awake () {
		base.Awake ();

		ResumeButton.onClick.AddListener (delegate {
			// Unpauses before Unload so the game is running again once the popup is gone.
			ControlCenter.Instance .PauseGame (false);
			Unload ();
		});

		SettingsButton.onClick.AddListener (delegate {
			EnterSettingsState ();
		});

		QuitButton.onClick.AddListener (delegate {
			ControlCenter.Instance.PauseGame (false);
			// Quit also unpauses first, then returns ControlCenter to its previous state.
			ControlCenter.Instance.BackToPreviousState();
			Unload ();
		});

		BackButton.onClick.AddListener (delegate {
			EnterPauseState ();
		});

		SoundButton.onClick.AddListener (delegate {
			ToggleSound();
		});

		ControlButton.onClick.AddListener (delegate {
			ToggleControlMode();
		});

		// Hidden here; Start calls EnterPauseState after base.Start to show the main panel.
		MainPanel.gameObject.SetActive (false);
		SettingsPanel.gameObject.SetActive (false);
		BackButton.gameObject.SetActive (false);
	}

	//Scene loaded
	public override void Start () {
		base.Start ();
		EnterPauseState ();
	}

	//---------------- Pause Functions ---------------//

	private void EnterPauseState(){

		MainPanel.gameObject.SetActive (true);
		SettingsPanel.gameObject.SetActive (false);
		BackButton.gameObject.SetActive (false);
	}

	private void EnterSettingsState() {
		
		SettingsPanel.gameObject.SetActive (true);
		MainPanel.gameObject.SetActive (false);
		BackButton.gameObject.SetActive (true);

		CheckSoundState ();
		CheckControlMode ();
	}

	//Check if joystick mode
	private void CheckControlMode(){

		// The label, the CFJoystick object and the player's control mode are all set from the same
		// stored flag.
		if ((bool)Settings.Local.IsUsingJoystick.Value) {
			ControlButtonText.text = "Control :  Joystick";
			ControlCenter.Instance.CFJoystick.SetActive (true);
			GameObject.FindGameObjectWithTag ("Player").SendMessage ("ChangeControlMode", "joystick");

		} else {
			ControlButtonText.text = "Control :  Touch";
			ControlCenter.Instance.CFJoystick.SetActive (false);
			GameObject.FindGameObjectWithTag ("Player").SendMessage ("ChangeControlMode", "touch");
		}
	}

	//Toggle joystick mode
	private void ToggleControlMode(){
		// Flips the stored flag, then applies it, for example true becomes false, which shows
		// "Control :  Touch" and hides CFJoystick.
		Settings.Local.IsUsingJoystick.Value = !(bool)Settings.Local.IsUsingJoystick.Value;
		CheckControlMode ();
	}

	//Check sound setting
	private void CheckSoundState(){

		if ((bool)Settings.Local.IsSoundOn.Value) {
			SoundButtonText.text = "Sound : On";
		} else {
			SoundButtonText.text = "Sound : Off";
		}
	}

	private void ToggleSound(){
		AudioManager.Ins.ToggleSound ();
		// The label is re-read from IsSoundOn after AudioManager toggles sound.
		CheckSoundState ();
	}
}
