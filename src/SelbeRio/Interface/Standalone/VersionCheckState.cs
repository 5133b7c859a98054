/*
 * States of a version check; GlobalInit logs every state except NEWER_ON_SERVER and OK as failed.
 */
namespace SelbeRio.Interface.Standalone 
{
	
	public enum VersionCheckState
	{
		NEWER_ON_SERVER, OK, UNKNOWN, LOADING_FAILED, START, CHECKING, ERROR
	}

}
