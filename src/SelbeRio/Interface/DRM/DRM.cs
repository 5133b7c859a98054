/*
 * Tries licensing backends in order, Android billing first and the code backend second, and loads
 * the Interface level once one of them reports a purchase or all have been tried. Each backend is
 * initialized and asked for support only when it is reached; a supported answer leads to a
 * purchase query, and any negative answer advances the index.
 */
using UnityEngine;
using SelbeRio.Interface.DRM.Helpers;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface.Data;

namespace SelbeRio.Interface.DRM 
{
	public class DRM : MonoBehaviour {

		private int currentBackendIndex = 0;

		private DRMBackEnd[] availableBackends = new DRMBackEnd[0];

		
		void Start()
		{
			availableBackends = new DRMBackEnd[]{new AndroidDRM(),new CodeDRM(this)};
			foreach(DRMBackEnd backend in availableBackends)
			{
				backend.SuportStatusUpdated += Backend_SuportStatusUpdated;
				backend.PurchaseStatusUpdated += Backend_PurchaseStatusUpdated;
			}

			availableBackends[0].Initialize();
			availableBackends[0].QuerySupport();


		}
		
		void Backend_PurchaseStatusUpdated (bool purchased)
		{
			if(purchased)
			{
				SaveDataManager.getInstance().OwnsFullVersion = true;
				loadInterface();
			}else{
				moveToNext();
			}	
		}
		
		void Backend_SuportStatusUpdated (bool supported)
		{
			if(!supported)
			{
				moveToNext(); //let's move on!
			}
			else{
				availableBackends[currentBackendIndex].QueryPurchaseStatus();
			}
		}
		
		
		
		
		/// <summary>
		/// After the last backend fails, the full version is marked as not owned and the interface
		/// loads anyway.
		/// </summary>
		private void moveToNext()
		{
			currentBackendIndex++;
			if(currentBackendIndex < availableBackends.Length)
			{				
				availableBackends[currentBackendIndex].Initialize();
				availableBackends[currentBackendIndex].QuerySupport();//maybe the next supports it?
			}
			else
			{
				SaveDataManager.getInstance().OwnsFullVersion = false;
				loadInterface();
			}
		}
		
		private void loadInterface()
		{
			Navigator.getInstance().LoadLevel("Interface");
		}

	}
}
