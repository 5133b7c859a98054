/*
 * Checks through GoogleIAB whether in-app billing is available and whether the configured product
 * has been bought, reporting both answers through the two events of its base backend. Initialize
 * starts the billing plugin on its first call and registers handlers with GoogleIABManager. The
 * support answer arrives asynchronously and is held until QuerySupport has also been called, so
 * the support event fires only once both have happened. QueryPurchaseStatus asks for the inventory
 * of the single SKU, and the success or failure handler sets purchased and raises
 * PurchaseStatusUpdated.
 */
using SelbeRio.Interface.DRM.Helpers;
using Prime31;
using UnityEngine;
using UnityEngine.Events;

namespace SelbeRio.Interface.DRM
{
	public class AndroidDRM : DRMBackEnd
	{
		public override event UnityAction<bool> SuportStatusUpdated;

		public override event UnityAction<bool> PurchaseStatusUpdated;

		private bool initialized;

		/// <summary>
		/// Set when a supported or not supported answer comes back; together with calledQuery it
		/// gates the support event.
		/// </summary>
		private bool supportAnswerRecived;

		private bool calledQuery;

		private string SKU;

		private string LicensingPublicKey;

		public AndroidDRM()
		{
			SKU = ProductConfig.getInstance().IAP_ITEM_NAME;
			LicensingPublicKey = ProductConfig.getInstance().GOOGLE_LICENSING_PUBLIC_KEY;
		}

		public override void Initialize()
		{
			
				// Later calls do not initialize the plugin again; they replay the stored support
				// answer instead.
				if(!initialized){

					initialized = true;
					GoogleIAB.init (LicensingPublicKey);
				}  else	if(supported)
				{
					billingSupportedEvent();
				}   else
				{
					billingNotSupported(string.Empty);
				}

				GoogleIABManager.Reset();

				GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
				GoogleIABManager.billingNotSupportedEvent += billingNotSupported;
				GoogleIABManager.queryInventorySucceededEvent += inventoryQueryDone;
				GoogleIABManager.queryInventoryFailedEvent += HandlequeryInventoryFailedEvent;

				GoogleIAB.enableLogging (true);

		}

		private void HandlequeryInventoryFailedEvent (string obj)
		{
			purchased = false;

			if(PurchaseStatusUpdated != null)
			{
				PurchaseStatusUpdated(purchased);
			}
		}

		public override void QuerySupport ()
		{
			calledQuery = true;
			dispatchSupoortEvent();
		}

		public override void QueryPurchaseStatus ()
		{			
			GoogleIAB.queryInventory(new string[]{SKU});

		}

		private void dispatchSupoortEvent()
		{
			// Either order works: whichever of the plugin answer and the QuerySupport call comes
			// second raises the event.
			if(supportAnswerRecived && calledQuery)
			{
				if(SuportStatusUpdated != null)
				{
					SuportStatusUpdated(supported);
				}
			}
		}

		private void billingNotSupported (string obj)
		{
			supported = false;
			supportAnswerRecived = true;
			dispatchSupoortEvent();
		}

		private void billingSupportedEvent ()
		{
			supported = true;
			supportAnswerRecived = true;
			dispatchSupoortEvent();
		}

		void inventoryQueryDone(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> items )
		{
			Debug.Log("query done!");
			if(purchases.Count == 0)
			{
				purchased = false;
				if(PurchaseStatusUpdated != null)
				{
					PurchaseStatusUpdated(purchased);
				}
				return;
			}
			// Only a purchase of this SKU in the Purchased state counts; other products or states
			// fall through to reporting false.
			foreach(GooglePurchase purchase in purchases)
			{				
				if(purchase.productId == SKU)
				{
					if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
					{
						purchased = true;
						if(PurchaseStatusUpdated != null)
						{
							PurchaseStatusUpdated(purchased);
						}
						return;
					}
				}
			}
			purchased = false;
			if(PurchaseStatusUpdated != null)
			{
				PurchaseStatusUpdated(purchased);
			}	
		
		}

	}
}
