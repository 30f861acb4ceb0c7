/// <summary>
/// Holds 18 achievement identifiers as compile-time string constants, so callers refer to a named
/// field instead of repeating the literal. Each value is its field name with the achievement_
/// prefix dropped, uppercased and prefixed with ACHIEVEMENT_ID_. Because these are const, the
/// values are copied into calling code when it is compiled, so after changing one, every assembly
/// that uses it must be rebuilt to see the new value.
/// </summary>
public static class GPGSIds
{
    public const string achievement_dont_go_alone = "ACHIEVEMENT_ID_DONT_GO_ALONE";
    public const string achievement_uncontrollable = "ACHIEVEMENT_ID_UNCONTROLLABLE";
    public const string achievement_wait_for_me = "ACHIEVEMENT_ID_WAIT_FOR_ME";
    public const string achievement_obstacles = "ACHIEVEMENT_ID_OBSTACLES";
    public const string achievement_keep_on_going = "ACHIEVEMENT_ID_KEEP_ON_GOING";
    public const string achievement_you_cant_just_go = "ACHIEVEMENT_ID_YOU_CANT_JUST_GO";
    public const string achievement_our_name = "ACHIEVEMENT_ID_OUR_NAME";
    public const string achievement_careless = "ACHIEVEMENT_ID_CARELESS";
    public const string achievement_dangerous = "ACHIEVEMENT_ID_DANGEROUS";
    public const string achievement_meet = "ACHIEVEMENT_ID_MEET";
    public const string achievement_feeling_tired = "ACHIEVEMENT_ID_FEELING_TIRED";
    public const string achievement_be_careful = "ACHIEVEMENT_ID_BE_CAREFUL";
    public const string achievement_watch_where_youre_going = "ACHIEVEMENT_ID_WATCH_WHERE_YOURE_GOING";
    public const string achievement_walk_walk_walk = "ACHIEVEMENT_ID_WALK_WALK_WALK";
    public const string achievement_lost = "ACHIEVEMENT_ID_LOST";
    public const string achievement_asymmetric = "ACHIEVEMENT_ID_ASYMMETRIC";
    public const string achievement_unstable = "ACHIEVEMENT_ID_UNSTABLE";
    public const string achievement_faithful = "ACHIEVEMENT_ID_FAITHFUL";
}
