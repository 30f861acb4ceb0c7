/*
 * Shows or hides this menu by toggling its whole GameObject.
 */
using UnityEngine;

public class LevelEditorMenu : MonoBehaviour
{
    public void SetActive(bool isSet)
    {
        // Hiding also deactivates every child object under it.
        this.gameObject.SetActive(isSet);
    }
}
