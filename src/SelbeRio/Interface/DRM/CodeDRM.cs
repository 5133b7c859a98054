/*
 * Licenses through a stored activation record that is checked against a remote server, reporting
 * the outcome through PurchaseStatusUpdated. QueryPurchaseStatus loads the saved state from
 * CodeDRMStorage, refreshes its device identifier through IDProvider, signs the request with
 * HMAC-SHA512 under the stored key, and starts an HTTPLoader coroutine on the helper
 * MonoBehaviour. Loader_LoadComplete reads the JSON reply: an activation saves a new state and
 * marks the full version owned, one specific failure sends an upgrade request handled by the same
 * callback, and anything else reports false. QuerySupport reports true whenever it is called.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using SelbeRio.Interface.DRM.Helpers;
using Prime31;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using SelbeRio.Data;
using static SelbeRio.Interface.DRM.Activator;
using SelbeRio.Interface.DRM.Android;

namespace SelbeRio.Interface.DRM
{
	public class CodeDRM : DRMBackEnd
	{
		/// <summary>
		/// Maps each loader in flight to an activation request, so the completion callback knows
		/// which key and identifier to save.
		/// </summary>
		Dictionary<HTTPLoader,ActivationRequest> requests = new Dictionary<HTTPLoader, ActivationRequest>();
		
		public override event UnityAction<bool> SuportStatusUpdated;		
		
		public override event UnityAction<bool> PurchaseStatusUpdated;
		
		private string packageName;
		private MonoBehaviour loaderHelper;
		private IPlatformID[] iders;
		private CodeDRMStorage storage;
		private ISettings settings;
		
		public CodeDRM( MonoBehaviour loaderHelper)
		{
			settings = SettingsFactory.Settings;
			packageName = ProductConfig.getInstance().PACKAGE_NAME;
			this.loaderHelper = loaderHelper;
			storage = new CodeDRMStorage();

		}
		
		public override void Initialize()
		{			
			supported = IDProvider.getInstance().createIDers();
		}
		
		public override void QueryPurchaseStatus ()
		{
			// Without a stored auth type there is no activation, so false is reported without
			// contacting the server.
			if(storage.getState().authType == CodeAuthType.NONE)
			{
				
				if(PurchaseStatusUpdated != null)
				{
					PurchaseStatusUpdated(false);
				}
				
				return;
			}

			CodeDRMState lastState = storage.getState();

			string authCode = string.Empty;

			// getID throws when no identifier source of the stored type exists; that case is
			// reported as not purchased.
			try
			{
				authCode = IDProvider.getInstance().getID(lastState.authType);
			}
			catch
			{
				if(PurchaseStatusUpdated != null)
				{
					PurchaseStatusUpdated(false);
				}

				return;
			}

			if(authCode != lastState.authCode)
			{
				lastState.authCode = authCode;
				storage.setState(lastState);
			}
			
			// When the stored type differs from the type IDProvider picks as highest order, the
			// state switches to that type and its identifier before the request is built.
			if(lastState.authType != IDProvider.getInstance().getHighestOrderType())
			{
				lastState.authCode =IDProvider.getInstance().getHighestOrderID();
				lastState.authType = IDProvider.getInstance().getHighestOrderType();
				storage.setState(lastState);
			}

			float rand = UnityEngine.Random.Range(0f,1f);
			string dataForReq = "ID=" + lastState.ID + "&auth=" + WWW.EscapeURL(lastState.authCode) + "&type=" + lastState.authType.ToString() 
				+ "&package=" + packageName;
			// The signed string joins ID, auth code, type, package and the random value in that
			// order; the random value is also sent as r, so each request carries a different
			// signature.
			string tohash = lastState.ID + lastState.authCode + lastState.authType.ToString() + packageName + rand; 
			string verif = hmac512(tohash,lastState.key);
			dataForReq += "&verif=" + verif + "&v2=true&r="+rand;

			string dataRequest = "http://licensing.example/scripts/android/check.php?" + dataForReq;

			ActivationRequest actReq = new ActivationRequest(lastState.key,lastState.authType,lastState.authCode);

			HTTPLoader loader = new HTTPLoader(dataRequest);
			requests.Add(loader,actReq);
			loader.LoadComplete += Loader_LoadComplete;
			
			loaderHelper.StartCoroutine(loader.load());
			
		}


		
		void Loader_LoadComplete (HTTPLoader target, HTTPLoader.HTTPResult result)
		{
			bool purchaseResult = true;

			if(string.IsNullOrEmpty(result.error)) //may be activated
			{
				if(string.IsNullOrEmpty(result.error)) //may be activated
				{
					ActivationResult res = JsonUtility.FromJson<ActivationResult>(result.content);

					if(res.error)
					{ 
						//purchase was rejected
						purchaseResult = false;
					}
					else
					{
						// The pending entry supplies the key, auth type and auth code that are
						// saved once the server reports activation.
						ActivationRequest acReq = requests[target];

						if(res.activated)
						{ 
							//was used and activated 
							settings.OwnsFullVersion = true;

							settings.UsedKeyToActivate = true;
							CodeDRMState state = new CodeDRMState();
							state.ID = res.id.ToString();
							state.authType = acReq.authType;
							state.key = acReq.key;
							state.authCode = acReq.auth;
							storage.setState(state);

							
						}
						else
						{ 
							// This metadata triggers a follow-up request to the upgrade script
							// with the highest-order identifier; its reply comes back through this
							// same method, so no status is raised here.
							if(res.metadata == "ACTIVATION_FAIL_LT_A_ID")
							{
								CodeDRMState lastState = storage.getState();

								ActivationRequest actReq 
									= new ActivationRequest(acReq.key
									                        ,IDProvider.getInstance().getHighestOrderType(),IDProvider.getInstance().getHighestOrderID());
								
								float rand = UnityEngine.Random.Range(0f,1f);
								string dataForReq = "ID=" + lastState.ID + "&auth=" + WWW.EscapeURL(actReq.auth) + "&type=" + actReq.authType 
									+ "&package=" + packageName;
								string tohash = lastState.ID + actReq.auth + actReq.authType.ToString() + packageName + rand; 
								string verif = hmac512(tohash,lastState.key);
								dataForReq += "&verif=" + verif + "&v2=true&r="+rand;
								
								string dataRequest = "http://licensing.example/scripts/android/upgradeToHigherOrder.php?" + dataForReq;

								HTTPLoader loader = new HTTPLoader(dataRequest);
								requests.Add(loader,acReq);
								loader.LoadComplete += Loader_LoadComplete;
								
								loaderHelper.StartCoroutine(loader.load());

								return;
							}

							purchaseResult = false;

						}


					}
				}
			}
			else
			{
				purchaseResult = false;
			}
		
			if(PurchaseStatusUpdated != null)
			{
				PurchaseStatusUpdated(purchaseResult);
			}
		}
		

		
		public override void QuerySupport ()
		{

			if(SuportStatusUpdated != null)
			{
				SuportStatusUpdated(true);
			}			
			
		}
		
		/// <summary>
		/// Returns the HMAC-SHA512 of the UTF-8 data under the UTF-8 key as 128 uppercase hex
		/// characters, two for each byte of the 64-byte hash.
		/// </summary>
		private string hmac512(string data,string key)
		{
			Encoding encoding = Encoding.UTF8;
			byte[] byteKey = encoding.GetBytes(key);
			
			using (HMACSHA512 hmac = new HMACSHA512(byteKey))
			{
				hmac.ComputeHash(encoding.GetBytes(data));
				string outstring = string.Empty;
				byte[] hashBytes = hmac.Hash;
				for (int i = 0; i < hashBytes.Length; i++)
				{
					outstring += hashBytes[i].ToString("X2");
				}		
				return outstring;
			}
		}
		
		
	}
}
