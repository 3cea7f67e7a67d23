using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonLoader : MonoBehaviour, IPointerDownHandler, IPointerUpHandler 
{
	private Animator _animator;
	private Button _button;
	
	void Awake()
	{
		_animator = gameObject.AddComponent<Animator>();
		_animator.runtimeAnimatorController = OverlayManager.Instance.ButtonAnimatorController;
		// Unscaled time keeps the button animating while PauseGame sets Time.timeScale near zero.
		_animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		
		_button = gameObject.GetComponent<Button>();
		// With the Animation transition, the Button plays its states through the Animator added
		// above instead of tinting or swapping sprites.
		_button.transition = Button.Transition.Animation;
	}

	#region IEventSystemHandler implementation

	public void OnPointerDown (PointerEventData eventData)
	{
	}

	public void OnPointerUp (PointerEventData eventData)
	{
	}

	#endregion
}
