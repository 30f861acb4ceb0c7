// Scene-building helpers for the start: objects, engine components named after the fields they
// fill, buttons with their labels and sounds, and the placeholder art and sound.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject UIObj(string name, Transform parent = null)
    {
        return Obj(name, parent, true);
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Gives every unset engine field (widgets, renderers, transforms, plain objects) a fresh child
    /// object named after the field. Fields of the game's own types are linked by hand.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        bool ui = component.transform is RectTransform;
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            object value = field.GetValue(component);
            if (value != null && !value.Equals(null))
                continue;
            if (type == typeof(GameObject))
            {
                field.SetValue(component, Obj(field.Name, component.transform, ui));
            }
            else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(Component).Assembly)
            {
                GameObject child = Obj(field.Name, component.transform, ui || typeof(RectTransform).IsAssignableFrom(type) || type.Namespace == "UnityEngine.UI");
                field.SetValue(component, typeof(Transform).IsAssignableFrom(type) ? child.transform : Fill(child.AddComponent(type)));
            }
        }
        return component;
    }

    /// <summary>A label with a UILocalizedLabel, as the scene's translated labels have.</summary>
    public static Text Label(Transform parent, string key, string name = "label")
    {
        Text text = Add<Text>(UIObj(name, parent));
        text.fontSize = 40;
        UILocalizedLabel localized = Add<UILocalizedLabel>(text.gameObject);
        localized.label = text;
        localized.key = key;
        return text;
    }

    /// <summary>
    /// A button object with its image, click action and, in the game's menus, a menu sound and a
    /// translated label.
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, string key = null, bool withSound = true)
    {
        GameObject go = UIObj(name, parent);
        Add<Image>(go);
        Button button = Add<Button>(go);
        button.onClick.AddListener(onClick);
        if (withSound)
        {
            UIButtonSFX sfx = Add<UIButtonSFX>(go);
            sfx.sfxType = SFXType_Menu.Button;
            button.onClick.AddListener(sfx.OnClicked);
        }
        if (key != null)
            Label(go.transform, key);
        return button;
    }

    /// <summary>A button that also carries one of the game's UIButton scripts.</summary>
    public static T UIButton<T>(string name, Transform parent, UnityAction onClick, string key = null, bool withSound = true) where T : UIButton
    {
        Button button = Button(name, parent, onClick, key, withSound);
        T uiButton = Add<T>(button.gameObject);
        uiButton.image = button.image;
        return Fill(uiButton);
    }

    /// <summary>Blank placeholder art of that many world units.</summary>
    public static Sprite BlankSprite(float width, float height)
    {
        return Sprite.Create(new Texture2D((int)width, (int)height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1f);
    }

    /// <summary>Silent placeholder sound of that length.</summary>
    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
