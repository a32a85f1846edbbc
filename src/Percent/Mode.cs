namespace Percent {
	/// <summary>
	/// The popup's orientation: VERTICAL lays it out for portrait, HORIZONTAL for landscape.
	/// </summary>
	public enum Mode {
		VERTICAL,
		HORIZONTAL
	}
}
