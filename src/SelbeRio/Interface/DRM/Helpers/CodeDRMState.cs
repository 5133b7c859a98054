/*
 * Plain record of a stored activation: identifier type, signing key, server ID and auth code.
 */
using SelbeRio.Interface.DRM.Helpers;
namespace SelbeRio.Interface.DRM.Helpers 
{
	public class CodeDRMState 
	{

		public CodeAuthType authType;
		public string key;
		public string ID;
		public string authCode;
	}
}
