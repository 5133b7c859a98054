namespace SelbeRio.Interface.DRM.Helpers 
{
	/// <summary>
	/// Kind of ID a key is bound to, stored as int; the Android ones in IDProvider's order, lowest first
	/// </summary>
	public enum CodeAuthType 
	{
		NONE,
		HW_ID,
		ANDROID_ID,
		GOOGLE_ID
	}
}
