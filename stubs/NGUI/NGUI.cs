// Replacement for the NGUI plug-in: own code written from what the game calls. Labels and sprites
// keep what they show; a button runs its onClick list when tapped. See README.md.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public int fontSize;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class TweenScale : MonoBehaviour
{
}

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback callback;

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		callback();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		foreach (EventDelegate call in onClick.ToArray()) call.Execute();
	}
}
