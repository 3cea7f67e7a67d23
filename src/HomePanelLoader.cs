/*
 * Play's listener, added in Awake, switches ControlCenter to the Levels state.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanelLoader : MonoBehaviour
{
	public Button PlayButton;

	void Awake()
	{
		PlayButton.onClick.AddListener(delegate {
			ControlCenter.Instance.ChangeState(ControlCenter.State.Levels);
		});
	}
}
