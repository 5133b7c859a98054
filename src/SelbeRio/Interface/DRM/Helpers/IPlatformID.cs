namespace SelbeRio.Interface.DRM.Helpers 
{
	/// <summary>
	/// A source of an ID that a licence key is bound to
	/// </summary>
	public interface IPlatformID 
	{
		string getID();

		CodeAuthType getAuthType();
	}
}
