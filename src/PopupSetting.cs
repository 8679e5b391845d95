/*
 * Shows and toggles the sound and music settings stored in PlayerPrefs under SoundValue and
 * MusicValue. Start paints each button from its stored value. Each toggle flips the value,
 * repaints its button, and calls TCore.SoundManager.PlayHomeBG.
 */
using UnityEngine;

public class PopupSetting : MonoBehaviour
{
    public GameObject btn_sound;
    public GameObject btn_music;  

    // Use this for initialization
    void Start ()
    {
        // A stored 1 shows the off sprite. Any other value, including the 0 that GetInt returns
        // for a key never set, shows the on sprite.
        if (PlayerPrefs.GetInt("SoundValue") == 1 )
        {
            btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-sound-off";
        }
        else
        {
            btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-sound-on";
        }

        if (PlayerPrefs.GetInt("MusicValue") == 1)
        {
            btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-music-off";
        }
        else
        {
            btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-music-on";
        }
    }


    public void MusicButton()
    {
        int musicValue = PlayerPrefs.GetInt("MusicValue");
        // The value alternates between 1 and 2, so an unset key (0) becomes 1 and the first press
        // switches music off.
        if (musicValue == 1)
        {
            PlayerPrefs.SetInt("MusicValue", 2);
        }
        else
        {
            PlayerPrefs.SetInt("MusicValue", 1);
        }

        TCore.SoundManager.PlayClickButton();
        // The sprite is chosen from the value just saved, not from musicValue, so it always
        // matches what is stored.
        if (PlayerPrefs.GetInt("MusicValue") == 1)
        {
            btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-music-off";
            
        }
        else
        {
            btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-music-on";
        }
      
        TCore.SoundManager.PlayHomeBG();
     
        

	}
	public void SoundButton()
	{
		int soundValue = PlayerPrefs.GetInt("SoundValue");
		// Same 1/2 toggle as MusicButton; an unset key also becomes 1 on the first press.
		if (soundValue == 1)
		{
			PlayerPrefs.SetInt("SoundValue", 2);
		}
		else
        {
			PlayerPrefs.SetInt("SoundValue", 1);
		}

		TCore.SoundManager.PlayClickButton();
		if (PlayerPrefs.GetInt ("SoundValue") == 1) {
            btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-sound-off";
        }else{
            btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = "bt-sound-on";
        }

      
        TCore.SoundManager.PlayHomeBG ();
		// Logs the value read before the toggle, not the new one.
		Debug.Log ("intSound " + soundValue);

    }

	
    public void BackButton()
    {
        TCore.SoundManager.PlayClickButton();
        gameObject.SetActive(false);
    }

	public void MoreGameButton()
	{
	}


    // facebook

    public void ButtonInvFB()
    {
        TCore.SoundManager.PlayClickButton();

    }


}
