namespace Percent {
	/// <summary>
	/// The module's steps, from initialization through loading to the popup shown or hidden.
	/// </summary>
	public enum State {
		INIT,
		INIT_SUCCESS,
		LOAD_SUCCESS,
		LOAD_FAIL,
		SHOW,
		HIDE
	}
}
