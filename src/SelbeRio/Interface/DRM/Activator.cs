/*
 * Sends a product key to the licensing server and raises ActivationStatusChanged once the answer
 * arrives. The request carries the key, the highest-order device ID with its auth type, and the
 * package name, and is loaded in a coroutine on loaderHelper. The result is SUCCESS or DEMO only
 * when the answer parses and has no error flag, and ERROR otherwise.
 */
using System;
using SelbeRio.Interface.DRM.Helpers;
using UnityEngine;

namespace SelbeRio.Interface.DRM
{
	/// <summary>
	/// Sends a product key to the licensing server; only the server's answer activates it
	/// </summary>
	public class Activator
	{
		public enum Status { SUCCESS, RELOAD, DEMO, ERROR }

		public class ActivationRequest
		{
			public string key;
			public CodeAuthType authType;
			public string auth;

			public ActivationRequest(string key, CodeAuthType authType, string auth)
			{
				this.key = key;
				this.authType = authType;
				this.auth = auth;
			}
		}

		public delegate void ActivationStatusDelegate(Status status, Activator activator, ActivationRequest request);

		public event ActivationStatusDelegate ActivationStatusChanged;

		/// <summary>
		/// The server's last parsed answer
		/// </summary>
		public ActivationResult lastResult;

		private MonoBehaviour loaderHelper;
		private ActivationRequest request;
		private string meta;

		/// <summary>
		/// The constructor creates the ID providers that Activate relies on. meta holds the auth
		/// type until the first answer comes back.
		/// </summary>
		public Activator(MonoBehaviour loaderHelper)
		{
			this.loaderHelper = loaderHelper;
			IDProvider.getInstance().createIDers();
			meta = IDProvider.getInstance().getHighestOrderType().ToString();
		}

		public void Activate(string key)
		{
			// The request is kept so the event can hand listeners what was sent.
			request = new ActivationRequest(key, IDProvider.getInstance().getHighestOrderType(), IDProvider.getInstance().getHighestOrderID());
			string dataForReq = "key=" + WWW.EscapeURL(key) + "&auth=" + WWW.EscapeURL(request.auth) + "&type=" + request.authType.ToString()
				+ "&package=" + ProductConfig.getInstance().PACKAGE_NAME;

			HTTPLoader loader = new HTTPLoader("http://licensing.example/scripts/android/activate.php?" + dataForReq);
			loader.LoadComplete += Loader_LoadComplete;
			loaderHelper.StartCoroutine(loader.load());
		}

		void Loader_LoadComplete(HTTPLoader target, HTTPLoader.HTTPResult result)
		{
			// Status stays ERROR on a transport error, a parse exception or a server error flag.
			// meta then holds the error text or the server metadata.
			Status status = Status.ERROR;
			if(!string.IsNullOrEmpty(result.error))
			{
				meta = result.error;
			}
			else
			{
				try
				{
					// lastResult is stored even when the server flags an error.
					lastResult = JsonUtility.FromJson<ActivationResult>(result.content);
					meta = lastResult.metadata;
					if(!lastResult.error)
					{
						// A valid answer that does not report activation counts as DEMO.
						status = lastResult.activated ? Status.SUCCESS : Status.DEMO;
					}
				}
				catch(Exception e)
				{
					meta = e.Message;
				}
			}

			if(ActivationStatusChanged != null)
			{
				ActivationStatusChanged(status, this, request);
			}
		}

		/// <summary>
		/// What the server said last (or the auth type before any answer), for support
		/// </summary>
		public string getMeta()
		{
			return meta;
		}
	}
}
