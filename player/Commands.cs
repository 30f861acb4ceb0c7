// The start's input devices as typed commands (see README): time, clicks, touches on the two
// halves of the screen, keys, widget input, window focus, and a print of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the running scene from script lines, one per Run call, as a player would: waits, button
/// clicks, presses and drags on the two input areas, keys, typed text, dropdown picks, toggles and
/// window focus. Buttons and widgets are looked up by object name among active objects, and those a
/// pointer could reach through their canvases and canvas groups are preferred. Screen turns what is
/// visible and audible into text lines, so a script can alternate actions with prints of their
/// result. A failing line is reported and the next one still runs.
/// </summary>
public class Commands
{
    public void Run(string line)
    {
        // Splits into at most three words, the third keeping the rest of the line with its spaces:
        // "type Name hello world" types "hello world", and "press left 100 200" gives the position
        // "100 200".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse alike under a locale that uses a
                    // decimal comma.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // Skips the six characters of "click " on the raw line rather than taking
                    // words[1], so a label with spaces is matched whole.
                    Click(line.Trim().Substring(6).Trim());
                    break;
                case "press":
                case "drag":
                case "release":
                    Touch(words);
                    break;
                case "key":
                    // Case-insensitive; an unknown key name throws and is reported below.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "type":
                    InputField input = Find<InputField>(words[1]);
                    input.text = words.Length > 2 ? words[2] : string.Empty;
                    // Setting the text does not end the edit, so the end-of-edit handlers are
                    // called by hand; with no third word the field is cleared.
                    input.onEndEdit.Invoke(input.text);
                    break;
                case "pick":
                    // Set through the property, so a new index raises the dropdown's change event
                    // as a player's pick would.
                    Find<Dropdown>(words[1]).value = int.Parse(words[2]);
                    break;
                case "toggle":
                    Find<Toggle>(words[1]).isOn = words[2] == "on";
                    break;
                case "focus":
                    Engine.SetFocus(words[1] == "on");
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // A missing word, a bad number or an absent widget ends up here, and the script goes
            // on with its next line.
            Console.WriteLine("Error: " + e.Message + " " + e.StackTrace);
        }
    }

    /// <summary>The button of that name, or the one whose label reads that.</summary>
    void Click(string name)
    {
        Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>();
        // Tries the name among reachable buttons, then the text of a child Text, then the name
        // alone; a button found only by that last match is unreachable, so it ends in the message
        // below.
        Button button = buttons.FirstOrDefault(b => b.name == name && Reachable(b.transform))
            ?? buttons.FirstOrDefault(b => b.GetComponentInChildren<Text>()?.text == name && Reachable(b.transform))
            ?? buttons.FirstOrDefault(b => b.name == name);
        if (button == null || !button.interactable || !Reachable(button.transform))
        {
            Console.WriteLine("Not clickable: " + name);
            return;
        }
        // Calls the listeners directly; no pointer event is raised.
        button.onClick.Invoke();
    }

    /// <summary>Delivered to InputHandler's area handlers as the scene's event triggers would.</summary>
    void Touch(string[] words)
    {
        // With no InputHandler, First throws and Run reports it; any side word but "left" means
        // the right area.
        InputHandler handler = UnityEngine.Object.FindObjectsOfType<InputHandler>().First();
        bool left = words[1] == "left";
        if (words[0] == "release")
        {
            if (left) handler.OnLeftAreaReleased(); else handler.OnRightAreaReleased();
            return;
        }
        string[] xy = words[2].Split(' ');
        // The third word "100 200" becomes the position (100, 200); a release takes no position.
        PointerEventData pointer = new PointerEventData { position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) };
        if (words[0] == "press")
        {
            if (left) handler.OnLeftAreaPressed(pointer); else handler.OnRightAreaPressed(pointer);
        }
        else
        {
            if (left) handler.OnLeftAreaDragged(pointer); else handler.OnRightAreaDragged(pointer);
        }
    }

    /// <summary>
    /// The widget on an active object of that name, a reachable one first; NAME#N is the N-th of
    /// that name in the scene's order.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        string[] parts = name.Split('#');
        T[] found = UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name == parts[0]).ToArray();
        if (found.Length == 0)
            throw new ArgumentException("No active " + typeof(T).Name + " named " + parts[0]);
        if (parts.Length > 1)
            return found[int.Parse(parts[1]) - 1];
        // Without an index, the first reachable match, else the first match at all.
        return found.FirstOrDefault(c => Reachable(c.transform)) ?? found[0];
    }

    /// <summary>Under a Canvas, with every canvas above enabled and every canvas group taking input.</summary>
    static bool Reachable(Transform t)
    {
        bool underCanvas = false;
        // Walks from the object itself up to the root: a disabled canvas, or a canvas group that
        // blocks no raycasts or is not interactable, fails it, and so does finding no canvas at
        // all on the way.
        for (; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (canvas != null && !canvas.enabled || group != null && (!group.blocksRaycasts || !group.interactable))
                return false;
            underCanvas |= canvas != null;
        }
        return underCanvas;
    }

    /// <summary>Shown: under enabled canvases, and no canvas group above it is fully transparent.</summary>
    static bool Visible(Component c)
    {
        bool underCanvas = false;
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            // Alpha counts here instead of input, so a faded-out group hides its widgets from the
            // print while Reachable may still accept them.
            if (canvas != null && !canvas.enabled || group != null && group.alpha <= 0f)
                return false;
            underCanvas |= canvas != null;
        }
        return underCanvas;
    }

    static string Path(Transform t)
    {
        // Only one level of parent is shown, so deeper ancestry is not.
        return t.parent == null ? t.name : t.parent.name + "/" + t.name;
    }

    /// <summary>
    /// What a player would read: the game state (in a scene with a GameController), the visible
    /// texts, fields, dropdown captions, toggles, partly filled bars and pictures, the playing
    /// sounds and the cameras, then where the characters and obstacles are.
    /// </summary>
    public static string Screen()
    {
        List<string> lines = new List<string>();
        if (UnityEngine.Object.FindObjectsOfType<GameController>().Length > 0)
            lines.Add("State: " + GameController.currentState);
        foreach (Behaviour widget in UnityEngine.Object.FindObjectsOfType<Behaviour>())
        {
            string path = Path(widget.transform);
            switch (widget)
            {
                // Sounds and cameras lie under no canvas, so they are reported before the
                // visibility test, which would drop them; disabled ones fall through and are
                // dropped.
                case AudioSource audio when audio.enabled && audio.isPlaying:
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "Sound {0}: {1} volume {2:F2}", path, audio.clip.name, audio.volume));
                    continue;
                case Camera camera when camera.enabled:
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "Camera {0} {1} size {2:F2}", path, (Vector2)camera.transform.position, camera.orthographicSize));
                    continue;
            }
            if (!widget.enabled || !Visible(widget))
                continue;
            switch (widget)
            {
                case Text text when text.text.Length > 0 && text.color.a > 0f:
                    lines.Add(path + ": " + text.text);
                    break;
                case InputField input:
                    lines.Add(path + ": [" + input.text + "]");
                    break;
                case Dropdown dropdown:
                    lines.Add(path + ": <" + (dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : string.Empty) + ">");
                    break;
                case Toggle toggle:
                    lines.Add(path + ": " + (toggle.isOn ? "on" : "off"));
                    break;
                // A full image with no sprite is left out; a half-filled bar with a 64x64 sprite
                // prints "path: fill 0.50 picture 64x64".
                case Image image when image.fillAmount < 1f || image.sprite != null:
                    lines.Add(path + ":" + (image.fillAmount < 1f ? string.Format(CultureInfo.InvariantCulture, " fill {0:F2}", image.fillAmount) : "")
                        + (image.sprite != null ? " picture " + image.sprite.rect.width + "x" + image.sprite.rect.height : ""));
                    break;
            }
        }
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            // Tagged characters and obstacles, boundary walls included, listed at their local
            // positions.
            if (t.tag != "Character" && t.tag != "Environment")
                continue;
            SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
            lines.Add(t.tag + " " + Path(t) + " " + ((Vector2)t.localPosition)
                + (sprite != null ? string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", sprite.color.a) : ""));
        }
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
}
