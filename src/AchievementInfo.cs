/// <summary>
/// Holds one achievement's codes, type and extra condition, and converts it to and from a JSON
/// object with matching field names. ToJson writes the type as its enum name and the integer
/// condition as a string, so Parse reads them back with Enum.Parse and int.Parse. Parse expects all
/// five fields to be present.
/// </summary>
public class AchievementInfo
{
    public string code;
    public string code_google;

    public AchievementType type;

    public int extraCondition;
    public string extraCondition_str;

    public AchievementInfo()
    {
        code = "ourways.achv";
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        json.AddField("Code", code);
        json.AddField("Code_Google", code_google);

        json.AddField("Type", type.ToString());

        json.AddField("ExtraCondition", extraCondition.ToString());
        json.AddField("ExtraCondition_STR" , extraCondition_str);

        return json;
    }

    public static AchievementInfo Parse(JSONObject json)
    {
        AchievementInfo info = new AchievementInfo();

        info.code = json["Code"].str;
        info.code_google = json["Code_Google"].str;

        info.type = (AchievementType)System.Enum.Parse(typeof(AchievementType), json["Type"].str);

        info.extraCondition = int.Parse(json["ExtraCondition"].str);
        info.extraCondition_str = json["ExtraCondition_STR"].str;

        return info;
    }
}
