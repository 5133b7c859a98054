/*
 * Supplies the device's unique identifier and tags it with the ANDROID_ID auth type for key
 * binding.
 */
using SelbeRio.Interface.DRM.Helpers;
using UnityEngine;

namespace SelbeRio.Interface.DRM.Android 
{
	/// <summary>
	/// The device's unique id
	/// </summary>
	public class AndroidID : IPlatformID 
	{
		public string getID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		public CodeAuthType getAuthType()
		{
			return CodeAuthType.ANDROID_ID;
		}
	}
}
