// Replacement for the 2D Toolkit plug-in: own code written from what the game calls. Sprites and
// animators keep the names they show; a button passes its tap on. See README.md.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName = "";
	public int SortingOrder;

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

// Keeps the clip it is on; with nothing rendered there are no frames to play or reset.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public string clipName = "";

	public void Play(string name)
	{
		clipName = name;
	}

	public void Play()
	{
	}

	public void StopAndResetFrame()
	{
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandler(tk2dButton source);
	public event ButtonHandler ButtonDownEvent;
	public GameObject targetObject;
	public string messageName = "";

	void OnClick()
	{
		if (ButtonDownEvent != null) ButtonDownEvent(this);
		if (targetObject != null && messageName != "") targetObject.SendMessage(messageName, this);
	}
}
