/*
 * Colours a button's background and icon images, either from a chapter's palette, from fixed
 * colour-blind constants, or from colours passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour
{
    public Image image;
    public Image image_icon;

	// Use this for initialization
	void Start ()
    {
		
	}

    public void SetIconColor(Color color)
    {
        image_icon.color = color;
    }

    public virtual void SetColor(Chapter chapter)
    {
        // In colour-blind mode both chapter colours are replaced by constants, keeping the same
        // roles for background and icon.
        this.image.color = GameData.isColorBlind ? Constants.colorBlind_environmentColor : chapter.environmentColor;
        this.image_icon.color = GameData.isColorBlind ? Constants.colorBlind_bgColor : chapter.bgColor;
    }

    public virtual void SetColor(Color buttonColor, Color iconColor)
    {
        this.image.color = buttonColor;

        // Only this overload checks for an unassigned icon; SetIconColor and the Chapter overload
        // use it directly.
        if(this.image_icon)
        {
            this.image_icon.color = iconColor;
        }
    }
}
