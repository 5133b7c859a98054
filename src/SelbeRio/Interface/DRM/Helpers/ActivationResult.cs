/*
 * Holds the fields of the activation server's JSON reply as JsonUtility parses it.
 */
namespace SelbeRio.Interface.DRM.Helpers 
{
	public class ActivationResult 
	{
		public bool error;
		public bool activated;
		public int id;
		public string metadata;
	}
}
