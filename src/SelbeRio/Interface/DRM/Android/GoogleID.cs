using SelbeRio.Interface.DRM.Helpers;

namespace SelbeRio.Interface.DRM.Android 
{
	/// <summary>
	/// The signed-in Google account. This build has no Android account access, so there is none (empty).
	/// </summary>
	public class GoogleID : IPlatformID 
	{
		public string getID()
		{
			return string.Empty;
		}

		public CodeAuthType getAuthType()
		{
			return CodeAuthType.GOOGLE_ID;
		}
	}
}
