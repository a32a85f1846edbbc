namespace Percent {
	/// <summary>
	/// Pref names of the one promoted game saved after each data load, for use when there is no
	/// internet connection.
	/// </summary>
	public class Badge {
		internal static readonly string PREF_SAVED_GAME_ID_FOR_NO_INTERNET_CONN = "percentBadgeGameId";
		internal static readonly string PREF_SAVED_STORE_URL_FOR_NO_INTERNET_CONN = "percentBadgeStoreUrl";
	}
}
