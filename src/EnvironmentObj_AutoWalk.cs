/*
 * Turns a piece into a trigger zone that pushes characters. While a Character-tagged collider is
 * inside, its external speed is the vector parsed from the info's main parameter, set on enter and
 * cleared on exit. The characters inside are tracked so Pause can zero the push and Resume can
 * restore it. The sprite is drawn at half transparency.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnvironmentObj_AutoWalk : EnvironmentObj {
    private Vector2 externalSpeed;

    private List<CharacterObj> triggeredCharacterList;

    private void OnTriggerEnter2D (Collider2D other) {
        Debug.Log("OnTriggerEnter2D: " + other);

        if (other.tag != "Character") {
            return;
        }

        CharacterObj characterObj = other.GetComponent<CharacterObj>();

        // Overwrites any push the character already had.
        characterObj.SetExternalSpeed(externalSpeed);

        if (!triggeredCharacterList.Contains(characterObj)) {
            triggeredCharacterList.Add(characterObj);
        }
    }

    private void OnTriggerExit2D (Collider2D other) {
        Debug.Log("OnTriggerExit2D: " + other);

        if (other.tag != "Character") {
            return;
        }

        CharacterObj characterObj = other.GetComponent<CharacterObj>();

        characterObj.SetExternalSpeed(Vector2.zero);

        if (triggeredCharacterList.Contains(characterObj)) {
            triggeredCharacterList.Remove(characterObj);
        }
    }

    public override void SetUp(EnvironmentInfo info, bool isCollide, bool isPreview = false) {
        // isCollide is always passed as true because the zone needs a collider to act as a
        // trigger.
        base.SetUp(info, true);

        collider2D.isTrigger = true;
        externalSpeed = Helper.StringToVector2(info.mainParameter);

        Color color = spriteRenderer.color;
        color.a = 0.5f;
        spriteRenderer.color = color;

        // SetUp must run before any trigger callback, Pause, Resume, Start or Reset, since all of
        // them use this list.
        triggeredCharacterList = new List<CharacterObj>();
    }

    public override void PauseEnvironment () {
        foreach (CharacterObj characterObj in triggeredCharacterList) {
            characterObj.SetExternalSpeed(Vector2.zero);
        }
    }

    public override void ResumeEnvironment () {
        foreach (CharacterObj characterObj in triggeredCharacterList) {
            characterObj.SetExternalSpeed(externalSpeed);
        }
    }

    public override void StartEnvironment (List<EnvironmentObj> allEnvironmentList) {
        base.StartEnvironment(allEnvironmentList);

        // Only the tracking list is cleared; characters keep whatever push they currently have.
        triggeredCharacterList.Clear();
    }

    public override void ResetEnvironment () {
        base.ResetEnvironment();

        triggeredCharacterList.Clear();
    }
}
