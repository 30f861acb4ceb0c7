/*
 * Declares a stats service that loads player stats through an API client and returns a pending
 * result.
 */
namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats {
		Com.Google.Android.Gms.Common.Api.PendingResult<Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
