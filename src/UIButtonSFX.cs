/*
 * OnClicked plays the menu sound picked by sfxType through AudioController.
 */
using UnityEngine;

public class UIButtonSFX : MonoBehaviour
{
    public SFXType_Menu sfxType;
	
    public void OnClicked()
    {
        AudioController.instance.PlayMenuSFX(sfxType);
    }    
}
