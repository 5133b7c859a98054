/*
 * Lazy singleton that holds the device identifier sources CodeDRM uses and picks among them,
 * either by type or by their order.
 */
using SelbeRio.Interface.DRM.Android;
using SelbeRio.Interface.DRM.Helpers;
using SelbeRio.Interface.DRM.Windows;
using UnityEngine;

namespace SelbeRio.Interface.DRM 
{
	public class IDProvider {
		
		private static IDProvider instance;
		
		private IDProvider()
		{
			// The constructor registers itself as the instance, which is how getInstance fills the
			// field.
			instance = this;
		}
		
		public static IDProvider getInstance()
		{
			if(instance == null)
			{
				new IDProvider();
			}
			return instance;
		}
		private IPlatformID[] iders = new IPlatformID[0];
		
		public string getID(CodeAuthType authType)
		{
			
			foreach(IPlatformID id in iders)
			{
				if(id.getAuthType() == authType)
				{
					return id.getID();
				}
			}
			
			throw new System.Exception("Invalid ider?");
			
		}
		
		public string getHighestOrderID()
		{
			// Scans from the last source back, so sources later in the array win; sources with an
			// empty ID are skipped, and if none is found the result is an empty string.
			for(int i=iders.Length-1;i>=0;i--)
			{
				string id = iders[i].getID();
				if(!string.IsNullOrEmpty(id))
				{
					return id;
				}
			}
			return string.Empty;
		}
		
		public CodeAuthType getHighestOrderType()
		{
			for(int i=iders.Length-1;i>=0;i--)
			{
				string id = iders[i].getID();
				if(!string.IsNullOrEmpty(id))
				{
					return iders[i].getAuthType();
				}
			}
			return CodeAuthType.NONE;
		}
		
		public bool createIDers()
		{
			
			iders = new IPlatformID[]{new AndroidID(),new GoogleID()};
			return true;
		}
		
	}
}
