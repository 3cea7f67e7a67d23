using UnityEngine;

/// <summary>
/// Spawns the game's popups under OverlayManager's PopupHolder, as CrossPromoPopup.PopupUtil does
/// for the promo popups.
/// </summary>
public static class PopupUtil
{
	public static GameObject LoadPopupWin()
	{
		return LoadPopup(PrefabPool.Instance.PopupWin);
	}

	public static GameObject LoadPopupLose()
	{
		return LoadPopup(PrefabPool.Instance.PopupLose);
	}

	public static GameObject LoadPopupMessage()
	{
		return LoadPopup(PrefabPool.Instance.PopupMessage);
	}

	public static GameObject LoadPopupPause()
	{
		return LoadPopup(PrefabPool.Instance.PopupPause);
	}

	static GameObject LoadPopup(GameObject prefab)
	{
		OverlayManager.Instance.PopupHolder.gameObject.SetActive(true);
		GameObject go = (GameObject)GameObject.Instantiate(prefab);
		go.transform.SetParent(OverlayManager.Instance.PopupHolder, false);
		return go;
	}
}
