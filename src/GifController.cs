/*
 * Pressing A starts a coroutine. One frame later it sends both menu characters walking their
 * waypoint arrays. After 3.5 more seconds it fades the canvas group to full opacity over 1.2
 * seconds with DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GifController : MonoBehaviour
{

    public MenuCharacterObj leftCharacter;
    public MenuCharacterObj rightCharacter;

    public MenuWaypointObj[] leftCharacterWaypoints;
    public MenuWaypointObj[] rightCharacterWaypoints;

    public EnvironmentController environmentController;

    public LevelController levelController;
    public CanvasGroup canvasGroup;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each press starts another routine, so repeated presses run overlapping walks and fades.
        if(Input.GetKeyDown(KeyCode.A)){
            StartCoroutine("GifRoutine");
        }
    }

    IEnumerator GifRoutine(){
        yield return null;

        // Started by name on each character, so the walk runs on that character's component; a
        // string-started coroutine takes one argument, here the waypoint array.
        leftCharacter.StartCoroutine("WalkRoutine", leftCharacterWaypoints);
        rightCharacter.StartCoroutine("WalkRoutine", rightCharacterWaypoints);

        yield return new WaitForSeconds(3.5f);

        canvasGroup.DOFade(1, 1.2f);
    }
}
