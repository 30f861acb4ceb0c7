/// <summary>
/// These values come from declaration order, so inserting a member shifts every later value.
/// </summary>
public enum SFXType_InGame
{
    Success,
    Fail
}
public enum SFXType_Menu
{
    Chapter,
    Button,
    Share
}
public enum GameLanguage
{
    English,//英文
    ChineseSimplified,//简体中文
    ChineseTraditional,//繁体中文
    French,//法语
    German,//德语
    Italian,//意大利语
    Japanese,//日语
    Korean,//韩语
    PortugesePortugal,//葡萄牙语（葡萄牙）
    PortugeseBrazil,//葡萄牙语（巴西）
    Russian,//俄语
    Spanish,//西班牙语
    /// <summary>
    /// This entry equals the number of languages, so keep it last and add new languages above it.
    /// </summary>
    Length
}
public enum GameState
{
    None,
    Title,
    ChapterMenu,
    LevelMenu,
    InGame,
    GameEnd
}
public enum BGMType
{
    Menu,
    InGame,
    Success
}
public enum CameraAnchorMode
{
    Center,
    Bottom,
    Top,
    Left,
    Right
}
public enum CameraMatchScreenMode
{
    Landscape,
    Portrait
}
public enum EnvironmentType
{
    Static,//说明文字
    Dynamic,//踩踏机关
    AutoWalk,//自动行走
    Trigger,//触发机关
    Hidden,//隐藏物
    RemoteControl,//遥控对象（星星）
    /// <summary>
    /// This entry counts the environment types, so keep it last.
    /// </summary>
    Length
}
public enum CharacterEyeState
{
    Idle,
    Blink,
    Shiver,
    Success,
    Fail,
    Sleep,
    Approach,
    Separate
}
public enum Side
{
    Left,
    Right
}
public enum AchievementType
{
    /// <summary>
    /// There are five members here, and they do not line up by position with the eighteen GPGSIds
    /// constants.
    /// </summary>
    CompleteChapter,
    DieCrash,
    DieAlone,
    Footprint,
    Credit
}
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source for loading the achievement or event instances.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Get data from cache or network, whichever comes first.
        /// </summary>
        ReadCacheOrNetwork = 0,
        /// <summary>
        /// Only get data from network.
        /// </summary>
        ReadNetworkOnly = 1
    }

    /// <summary>
    /// Values match the Android Gravity flags (TOP 0x30, BOTTOM 0x50, LEFT 0x3, RIGHT 0x5,
    /// CENTER_HORIZONTAL 0x1), so they must not be renumbered.
    /// </summary>
    public enum Gravity
    {
        TOP = 0x30,
        BOTTOM = 0x50,
        LEFT = 0x3,
        RIGHT = 0x5,
        CENTER_HORIZONTAL = 0x1,
    }

    /// <summary>
    /// The collection used with leaderboard.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// These values are set explicitly and start at 1, so keep them as written.
        /// </summary>
        Public = 1,
        Social = 2
    }

    /// <summary>
    /// Which score range to show with the highlighted player. Only effective
    /// when timespan is GlobalAllTime.
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;

    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);

    /// <summary>
    /// An interface that defined all methods associated with an IClient.
    /// </summary>
    internal interface IClientImpl
    {
        Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        /// <summary>
        /// Creates the token client.
        /// </summary>
        /// <returns>The token client.</returns>
        /// <param name="reset">If set to <c>true</c> reset.</param>
        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// Gets the player stats api.
        /// </summary>
        /// <returns>The player stats api.</returns>
        /// <param name="callback">Callback.</param>
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
