/*
 * Describes a result that carries the loaded player stats alongside its status.
 */
namespace Com.Google.Android.Gms.Games.Stats {
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
		Com.Google.Android.Gms.Games.Stats.PlayerStats getPlayerStats();
	}
}
