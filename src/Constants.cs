/*
 * Fixed greys for the colour-blind mode: two character shades, with the right one lighter, a
 * near-white background and a dark environment, given as 0–255 values scaled to 0–1.
 */
using UnityEngine;

public class Constants
{
    public static readonly Color colorBlind_characterColorLeft = new Color(155/255f,155/255f,155/255f); 
    public static readonly Color colorBlind_characterColorRight = new Color(196/255f,196/255f,196/255f); 
    public static readonly Color colorBlind_bgColor = new Color(250/255f,250/255f,250/255f); 
    public static readonly Color colorBlind_environmentColor = new Color(52/255f,52/255f,52/255f); 
}
