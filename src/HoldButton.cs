using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On-screen button that is held: onDown and onUp on NGUI's press and release, and onPressed
/// every frame while it is held. Hidden while held, it lets go as a release does.
/// </summary>
public class HoldButton : MonoBehaviour
{
	public UnityEvent onDown = new UnityEvent();
	public UnityEvent onUp = new UnityEvent();
	public UnityEvent onPressed = new UnityEvent();

	private bool isPressed;

	void OnPress(bool pressed)
	{
		isPressed = pressed;
		if(pressed)
		{
			onDown.Invoke();
		}
		else
		{
			onUp.Invoke();
		}
	}

	void OnDisable()
	{
		if(isPressed)
		{
			OnPress(false);
		}
	}

	void Update()
	{
		if(isPressed)
		{
			onPressed.Invoke();
		}
	}
}
