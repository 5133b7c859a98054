// Stand-in for Prime31's Google Play billing plugin; not its code: only the members this game calls. It answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public class GooglePurchase {
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo {
		public string productId;
	}

	/// The billing calls; every answer comes through GoogleIABManager on a later frame.
	public static class GoogleIAB {
		static HashSet<string> bought;
		static bool logging;

		public static void init(string publicKey) {
			GoogleIABManager.Later(GoogleIABManager.RaiseSupported);
		}

		public static void enableLogging(bool shouldEnable) {
			logging = shouldEnable;
		}

		public static void queryInventory(string[] skus) {
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			if (bought != null)
				foreach (string sku in bought)
					purchases.Add(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			if (logging)
				Debug.Log("GoogleIAB: inventory holds " + purchases.Count + " purchase(s)");
			GoogleIABManager.Later(() => GoogleIABManager.RaiseInventory(purchases));
		}

		public static void purchaseProduct(string sku) {
			if (bought == null || !bought.Contains(sku)) {
				Debug.Log("GoogleIAB: " + sku + " was not bought (billing stand-in)");
				return;
			}
			GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
			GoogleIABManager.Later(() => GoogleIABManager.RaisePurchase(purchase));
		}

		/// Stand-in only, for tests: marks the item bought, so the inventory lists it and buying it succeeds.
		public static void markPurchasedForTest(string sku) {
			if (bought == null)
				bought = new HashSet<string>();
			bought.Add(sku);
		}
	}

	class GoogleIABDriver : MonoBehaviour {
		void Update() {
			GoogleIABManager.Deliver();
		}
	}

	public static class GoogleIABManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;

		static readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
		static GoogleIABDriver driver;

		public static void Reset() {
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
		}

		/// A new driver (the first, or after the host destroyed the old one) starts with no answers due.
		internal static void Later(Action answer) {
			if (driver == null) {
				pending.Clear();
				GameObject go = new GameObject("[GoogleIAB]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<GoogleIABDriver>();
			}
			pending.Add(new KeyValuePair<float, Action>(Time.time, answer));
		}

		/// Gives the answers queued in an earlier frame.
		internal static void Deliver() {
			List<KeyValuePair<float, Action>> due = pending.FindAll(p => p.Key < Time.time);
			pending.RemoveAll(p => p.Key < Time.time);
			foreach (KeyValuePair<float, Action> p in due)
				p.Value();
		}

		internal static void RaiseSupported() {
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		internal static void RaiseInventory(List<GooglePurchase> purchases) {
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, new List<GoogleSkuInfo>());
		}

		internal static void RaisePurchase(GooglePurchase purchase) {
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}
	}
}
