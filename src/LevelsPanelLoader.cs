/*
 * Fills ButtonHolder with buttons for levels 1 to totalLevel; each is enabled only if GameUtil
 * reports it unlocked, and a tap sets ControlCenter's level and enters Playground.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button per level, labelled with its number; a locked level's button does not answer.
/// </summary>
public class LevelsPanelLoader : MonoBehaviour
{
	public int totalLevel;
	public Transform ButtonHolder;
	public GameObject LevelButtonPrefab;

	public void Init()
	{
		for(int i = 1; i <= totalLevel; i++)
		{
			// A per-iteration copy, so each click handler keeps its own level rather than the
			// loop's final value.
			int level = i;
			GameObject buttonObj = (GameObject) Instantiate(LevelButtonPrefab);
			buttonObj.transform.SetParent(ButtonHolder, false);
			buttonObj.name = GameUtil.GetLevelName(level);
			buttonObj.GetComponentInChildren<Text>().text = level.ToString();

			Button button = buttonObj.GetComponent<Button>();
			button.interactable = GameUtil.IsLevelUnlocked(GameUtil.GetLevelName(level));
			button.onClick.AddListener(delegate {
				ControlCenter.Instance.CurrentLevel = level;
				ControlCenter.Instance.ChangeState(ControlCenter.State.Playground);
			});
		}
	}
}
