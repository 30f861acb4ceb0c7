/*
 * One footprint: its position, angle, time and side, with a JSON round trip in which every field
 * is stored as a string. Angle and time are written with float.ToString and read with float.Parse,
 * both in the current culture, so reading must use the number format used for writing. Side goes
 * through Helper.ParseEnum.
 */
using UnityEngine;

public class Footprint 
{
    public Vector2 position;
    public float angle;
    public float time;
    public Side side;

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        json.AddField("Position", Helper.Vector2ToString(position));
        json.AddField("Angle", angle.ToString());
        json.AddField("Time", time.ToString());
        json.AddField("Side", side.ToString());

        return json;
    }

    public override string ToString()
    {
        return "Position: " + position + " Angle: " + angle + " Time: " + time + " Side: " + side.ToString();
    }

    public static Footprint Parse(JSONObject json)
    {
        Footprint info = new Footprint();

        info.position = Helper.StringToVector2(json.GetField("Position").str);
        info.angle = float.Parse(json.GetField("Angle").str);
        info.time = float.Parse(json.GetField("Time").str);
        info.side = Helper.ParseEnum<Side>(json.GetField("Side").str);

        return info;
    }
}
