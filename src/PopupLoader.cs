using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the popups; a popup without a loader of its own closes with its CloseButton.
/// </summary>
public class PopupLoader : MonoBehaviour
{
	public Button CloseButton;

	public virtual void Awake()
	{
		if(CloseButton != null)
		{
			CloseButton.onClick.AddListener(Unload);
		}
	}

	public virtual void Start()
	{
	}

	public void Unload()
	{
		Destroy(gameObject);
	}
}
