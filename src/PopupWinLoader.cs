/*
 * Runs the win popup, which shows the time and the best time as whole numbers. The next and
 * restart buttons both reload the state through ControlCenter, each sets its own flag, and then
 * the popup unloads itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupWinLoader : PopupLoader {

	public Text TimeComp;
	public Text BestTimeComp;

	//Buttons
	public Button RestartButton;
	public Button NextButton;

	public override void Awake()
	{
		base.Awake ();

		NextButton.onClick.AddListener (delegate {
			ControlCenter.Instance.ReloadState();
			ControlCenter.Instance.IsNext = true;
			Unload ();
		});

		RestartButton.onClick.AddListener (delegate {
			ControlCenter.Instance.ReloadState();
			ControlCenter.Instance.IsRestarted = true;
			Unload ();
		});
	}

	public void ShowTime(int _time){
		TimeComp.text = _time.ToString ();
	}

	public void ShowBestTime(int _bestTime){
		BestTimeComp.text = _bestTime.ToString ();
	}
}
