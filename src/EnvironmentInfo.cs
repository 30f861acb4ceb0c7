/*
 * Describes one environment object placed in a level: its type, position, angle, scale, flags,
 * image path and string parameters, with a JSON round trip. The constructor sets defaults of scale
 * (100, 100, 1), isKill true and empty strings and list. Parse requires Type, Position, Angle and
 * Scale, and for any other missing field keeps the default, so data without those fields still
 * loads. Clone copies by writing to JSON and parsing back, which gives the copy its own parameter
 * list.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class EnvironmentInfo
{
    public EnvironmentType type;

    public Vector2 position;
    public float angle;
    public Vector3 scale;
    public bool isKill;

    public bool isFlipX;
    public bool isFlipY;

    public string imagePath;

    public bool isDanger;

    public string mainParameter;

    public List<string> parameterList;

    public EnvironmentInfo() 
    {
        // Scale defaults to 100 on x and y, with z at 1.
        scale = new Vector3(100f, 100f, 1f);
        isKill = true;

        imagePath = string.Empty;
        mainParameter = string.Empty;

        parameterList = new List<string>();

        isDanger = false;
    }

    public EnvironmentInfo(EnvironmentType environmentType) : this()
    {
        this.type = environmentType;
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        json.AddField("Type", type.ToString());

        json.AddField("Position", Helper.Vector2ToString(position));
        // Numbers and flags are stored as strings, so Parse must read them with float.Parse and
        // bool.Parse in a matching format; numbers take the invariant culture on any device.
        json.AddField("Angle", angle.ToString(CultureInfo.InvariantCulture));
        json.AddField("Scale", Helper.Vector3ToString(scale));
        // bool.ToString writes "True" or "False", which bool.Parse accepts when reading back.
        json.AddField("IsKill", isKill.ToString());

        json.AddField("IsFlipX", isFlipX.ToString());
        json.AddField("IsFlipY", isFlipY.ToString());

        json.AddField("IsDanger", isDanger.ToString());

        json.AddField("ImagePath", imagePath);

        json.AddField("MainParameter", mainParameter);

        json.AddField("Parameters", Helper.SerializeList(parameterList));

        return json;
    }

    public EnvironmentInfo Clone()
    {
        // Every field goes through ToJson, so the copy matches the original and shares no list
        // with it.
        return Parse(ToJson());
    }

    public static EnvironmentInfo Parse(JSONObject json)
    {
        // Enum.Parse throws if the stored type name is no longer an EnvironmentType member.
        EnvironmentInfo info = new EnvironmentInfo((EnvironmentType)System.Enum.Parse(typeof(EnvironmentType), json.GetField("Type").str));

        info.position = Helper.StringToVector2(json.GetField("Position").str);
        info.angle = float.Parse(json.GetField("Angle").str, CultureInfo.InvariantCulture);
        info.scale = Helper.StringToVector3(json.GetField("Scale").str);
        
        if(json.HasField("IsKill"))
        {
            info.isKill = bool.Parse(json.GetField("IsKill").str);
        }

        if(json.HasField("IsFlipX"))
        {
            info.isFlipX = bool.Parse(json.GetField("IsFlipX").str);
        }
        
        if(json.HasField("IsFlipY"))
        {
            info.isFlipY = bool.Parse(json.GetField("IsFlipY").str);
        }

        if(json.HasField("ImagePath"))
        {
            info.imagePath = json.GetField("ImagePath").str;
        }
        
        if(json.HasField("MainParameter"))
        {
            info.mainParameter = json.GetField("MainParameter").str;
        }

        if(json.HasField("Parameters"))
        {
            // DeserializeList fills the list the constructor created, rather than replacing it.
            Helper.DeserializeList(json.GetField("Parameters").str, info.parameterList);
        }

        if(json.HasField("IsDanger"))
        {
            info.isDanger = bool.Parse(json.GetField("IsDanger").str);
        }

        return info;
    }
}
