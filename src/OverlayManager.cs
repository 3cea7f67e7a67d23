using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The overlay above every state: the Back and Pause buttons, the seconds counter, the popup holder
/// and a full-screen fade.
/// </summary>
public class OverlayManager : ServiceManager.Singleton<OverlayManager>
{
	public RuntimeAnimatorController ButtonAnimatorController;
	public Button BackButton;
	public Button PauseButton;
	public Text PlayTimeTextComp;
	public Transform PopupHolder;
	public GameObject PopupPromoSinglePrefab;
	public GameObject PopupPromoMultiPrefab;

	public GameObject FadeOverlay;
	public float FadeTime = 0.3f;
	public Vector3 BackButtonTopPosition;
	public Vector3 BackButtonBotPosition;

	void Awake()
	{
		BackButton.onClick.AddListener(delegate {
			ControlCenter.Instance.BackToPreviousState();
		});

		PauseButton.onClick.AddListener(delegate {
			ControlCenter.Instance.PauseGame(true);
			PopupUtil.LoadPopupPause();
		});
	}

	// The overlay covers the screen, then clears.
	public IEnumerator IEFadeIn()
	{
		FadeOverlay.SetActive(true);
		yield return new WaitForSeconds(FadeTime);
		FadeOverlay.SetActive(false);
	}

	// The overlay covers the screen and stays until the next fade-in.
	public IEnumerator IEFadeOut()
	{
		FadeOverlay.SetActive(true);
		yield return new WaitForSeconds(FadeTime);
	}

	public void MoveBackButtonTop()
	{
		BackButton.transform.localPosition = BackButtonTopPosition;
	}

	public void MoveBackButtonBot()
	{
		BackButton.transform.localPosition = BackButtonBotPosition;
	}
}
