// Stand-in for the Google Play services Android bindings that the game's scripts only name: declarations without members.
namespace Com.Google.Android.Gms.Common.Api
{
    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }

    public class PlayerStats
    {
    }
}
