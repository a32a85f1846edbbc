namespace Percent {
	/// <summary>
	/// One promoted game from marketDataList. imageUrl holds the portrait or landscape image
	/// address, whichever the display mode uses.
	/// </summary>
	public struct MarketData {
		public int gameId;
		public string storeUrl;
		public string imageUrl;
		public string iconUrl;
	}
}
