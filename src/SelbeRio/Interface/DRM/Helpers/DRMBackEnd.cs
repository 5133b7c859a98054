/*
 * Common contract for licensing backends, which DRM calls as Initialize, then QuerySupport, then
 * QueryPurchaseStatus after a supported answer; supported and purchased hold the latest answers.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Interface.DRM.Helpers 
{
	[System.Serializable]
	public abstract class DRMBackEnd {

		public bool supported;
		public bool purchased;

		public abstract event UnityAction<bool> SuportStatusUpdated;
		
		public abstract event UnityAction<bool> PurchaseStatusUpdated;
		
		public abstract void Initialize();
		
		public abstract void QuerySupport();
		
		public abstract void QueryPurchaseStatus();
	}
}
