using UnityEngine;

/// <summary>
/// The prefabs that the states and popups instantiate.
/// </summary>
public class PrefabPool : ServiceManager.Singleton<PrefabPool>
{
	public GameObject HomePanel;
	public GameObject LevelPanel;
	public GameObject PopupWin;
	public GameObject PopupLose;
	public GameObject PopupMessage;
	public GameObject PopupPause;
}
