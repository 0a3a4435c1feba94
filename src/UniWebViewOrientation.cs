/// <summary>
/// 画面の向き
/// </summary>
public enum UniWebViewOrientation
{
	/// <summary>
	/// Passed to the insets callback; this code returns the same margins for both values.
	/// </summary>
	Portrait,
	LandScape
}
