/*
 * Sets up one level button on the level-select screen from saved progress, and opens the matching
 * popup when the button is clicked. SetLevel must be called first. It stores the level number,
 * reads the highest reached level from CacheGame, and then either fills in earned stars through
 * SetNumStar or shows the button as locked. OnClick then relies on the numLevel and maxLevel
 * values that SetLevel stored to choose between the select-level popup and the popupGetStars
 * popup.
 */
using UnityEngine;

public class LevelItemObj : MonoBehaviour
{

    /// <summary>
    /// Level shown by this button; only SetLevel sets it, and OnClick reads it again.
    /// </summary>
    public int numLevel;
    public int maxLevel;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    private int numStarInLevel;
    public UISprite sNumlevel1;
    public UISprite sNumlevel2;
    public GameObject slevel;
    // Use this for initialization
    void Start()
    {

    }
    public void SetLevel(int num)
    {
        numLevel = num;
        maxLevel = CacheGame.GetMaxLevel();
    
        // Levels up to the highest reached one are playable; e.g. with maxLevel 5, levels 1 to 5
        // show stars and level 6 onward is shown as locked.
        if (numLevel <= maxLevel){

            SetNumStar();
           
        }
        else
        {
            // The locked look comes from appending "1" to the first child's current sprite name,
            // and the level-number sprite group is hidden.
            transform.GetChild(0).GetComponent<UISprite>().spriteName = gameObject.transform.GetChild(0).GetComponent<UISprite>().spriteName + "1";
            slevel.SetActive(false);
            // A locked button keeps its collider only when maxLevel is exactly 16, so OnClick can
            // still send level 17 to popupGetStars.
            if (maxLevel != 16)
            {
                GetComponent<BoxCollider>().enabled = false;    
            }
        
        }

    }
    public void SetNumStar()
    {
        numStarInLevel = CacheGame.GetStar_InLevel(numLevel);

        // Only earned stars are switched to icon_star1, and any other star keeps the sprite it
        // already had; a count outside 1 to 3 changes nothing.
        switch (numStarInLevel)
        {
            case 1:
                star1.spriteName = "icon_star1";
                break;

            case 2:
                star1.spriteName = "icon_star1";
                star2.spriteName = "icon_star1";
                break;

            case 3:
                star1.spriteName = "icon_star1";
                star2.spriteName = "icon_star1";
                star3.spriteName = "icon_star1";
                break;

            default:
                break;
        }

    }

    private void OnClick()
    {
        // Levels below 17 always open the select popup. Level 17 or above opens it only once
        // maxLevel reaches 17; e.g. with maxLevel 16, a click on level 17 shows popupGetStars.
        if (numLevel < 17)
        {
            TCore.SoundManager.PlayClickButton();
            // PopupSelect.Set_ShowPopup reads this curLevel for its title and stars.
            GameContex.curLevel = numLevel;
            SelectLevelScene.Instance.popupSelectLevel.SetActive(true);
            SelectLevelScene.Instance.popupSelectLevel.GetComponent<PopupSelect>().Set_ShowPopup();
        }
        else if (maxLevel < 17)
        {
            TCore.SoundManager.PlayClickButton();
            // hien popup Lock
            SelectLevelScene.Instance.popupGetStars.SetActive(true);
        }
        else
        {
            TCore.SoundManager.PlayClickButton();
            GameContex.curLevel = numLevel;
            SelectLevelScene.Instance.popupSelectLevel.SetActive(true);
            SelectLevelScene.Instance.popupSelectLevel.GetComponent<PopupSelect>().Set_ShowPopup();
        }   
    }
}
