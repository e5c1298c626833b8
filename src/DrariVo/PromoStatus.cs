namespace DrariVo {
	/// <summary>
	/// The badge a title carries on the app wall.
	/// </summary>
	public enum PromoStatus {
		NONE,
		NEW,
		HOT
	}
}
