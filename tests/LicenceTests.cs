// The licence check at start, the buy box and the disc check. They stay in force: the billing
// stand-in is unpaid unless a test marks the item bought, the licensing stand-in refuses every key.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Prime31;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.DRM.Helpers;
using SelbeRio.Interface.UI;
using UnityEngine;
using Xunit;

public class LicenceTests : EngineTest
{
	/// <summary>The URLs the program requests, as .NET's HTTP handler reports them to diagnostic listeners.</summary>
	sealed class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
	{
		/// <summary>
		/// Writers lock Urls because the diagnostic events can arrive on a thread other than the
		/// test's.
		/// </summary>
		public readonly List<string> Urls = new List<string>();
		readonly List<IDisposable> subscriptions = new List<IDisposable>();
		/// <summary>
		/// Subscribing to AllListeners reports listeners that already exist as well as later ones,
		/// so the HTTP handler's listener is caught whenever it was created.
		/// </summary>
		public Requests() { subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this)); }
		/// <summary>
		/// The subscription is kept so that Dispose can detach it.
		/// </summary>
		public void OnNext(DiagnosticListener l) { if (l.Name == "HttpHandlerDiagnosticListener") lock (Urls) subscriptions.Add(l.Subscribe(this)); }
		public void OnNext(KeyValuePair<string, object> e)
		{
			// The payload's Request property is read by reflection rather than a cast; AbsoluteUri
			// keeps the query string that the first test parses.
			if (e.Key == "System.Net.Http.Request")
				lock (Urls) Urls.Add(((HttpRequestMessage)e.Value.GetType().GetProperty("Request").GetValue(e.Value)).RequestUri.AbsoluteUri);
		}
		public void OnCompleted() { }
		public void OnError(Exception e) { }
		/// <summary>
		/// The using declaration in the test calls this at the method's end, which stops the
		/// capture.
		/// </summary>
		public void Dispose() { lock (Urls) subscriptions.ForEach(s => s.Dispose()); }
	}

	/// <summary>
	/// Expected texts follow whatever language is current, so the assertions don't depend on one
	/// translation.
	/// </summary>
	static string T(string label) { return LanguageProvider.currentLanguage.getText(label); }

	[Fact]
	public void LicenceCheckAtStart()
	{
		using Requests requests = new Requests();
		StartApp();
		Assert.Contains("GoogleIAB: inventory holds 0 purchase(s)", Printed);
		// Before any key state is stored, starting the app sends no request to check.php.
		Assert.DoesNotContain(requests.Urls, u => u.Contains("check.php"));
		Assert.False(SaveDataManager.getInstance().OwnsFullVersion);

		// A stored key state (a made-up key): CodeDRM asks the licensing stand-in, signed with the key; it refuses.
		new CodeDRMStorage().setState(new CodeDRMState { authType = CodeAuthType.ANDROID_ID, key = "made-up", ID = "7", authCode = "old" });
		Load("DRM");
		Assert.True(RunUntilScene("Interface"));
		string url = Assert.Single(requests.Urls, u => u.Contains("check.php"));
		Assert.StartsWith("http://licensing.example/scripts/android/check.php?", url);
		// ParseQueryString drops the leading '?' itself.
		var query = HttpUtility.ParseQueryString(url.Substring(url.IndexOf('?')));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, query["auth"]);
		// The parts are joined without separators, e.g. ID "7", auth "abc" and r "5" give
		// "7abcANDROID_ID" followed by the package name and "5".
		string signed = "7" + query["auth"] + "ANDROID_ID" + ProductConfig.getInstance().PACKAGE_NAME + query["r"];
		// Convert.ToHexString yields upper-case hex, so verif must be sent in upper case to match.
		Assert.Equal(Convert.ToHexString(HMACSHA512.HashData(Encoding.UTF8.GetBytes("made-up"), Encoding.UTF8.GetBytes(signed))), query["verif"]);
		Assert.False(SaveDataManager.getInstance().OwnsFullVersion);

		// Only a purchase the billing stand-in reports makes the game owned.
		GoogleIAB.markPurchasedForTest(ProductConfig.getInstance().IAP_ITEM_NAME);
		Load("DRM");
		Assert.True(RunUntilScene("Interface"));
		Assert.True(SaveDataManager.getInstance().OwnsFullVersion);
	}

	/// <summary>
	/// The error text is read right after the click, so this suits only keys that are rejected
	/// without waiting for a reply.
	/// </summary>
	static string Enter(BuyBox box, string key)
	{
		box.codeInputField.text = key;
		Host.Click(box.activateButton.gameObject);
		return box.activateErrorText.text;
	}

	[Fact]
	public void BuyBoxChecksAndSendsKeys()
	{
		StartApp();
		Assert.True(RunUntilScene("Interface"), "the intro did not end");
		Host.Run(0.2f);
		Host.Click(Find("buyButton"));
		BuyBox box = Find<BuyBox>("buyBox");
		Assert.True(box.gameObject.activeInHierarchy);
		// Mouse capture is off while the box is open and is checked to come back after the box
		// closes and a short run.
		Assert.False(MouseEventProccessor.Instance.captureEvents);

		Host.Click(box.buyButton.gameObject);
		Host.Run(0.5f);
		Assert.Contains("was not bought", Printed);
		Assert.Equal("Interface", Scene);

		Host.Click(box.showActivateButton.gameObject);
		Assert.True(box.codePanel.activeInHierarchy);
		Assert.False(box.questionPanel.activeInHierarchy);
		// The two malformed keys give different error codes, and each message ends with the auth
		// type name.
		Assert.Equal(T("INVALID_KEY") + T("KEY_ERROR_CODE_0") + "ANDROID_ID", Enter(box, "ABCD-123-E"));
		Assert.Equal(T("INVALID_KEY") + T("KEY_ERROR_CODE_1") + "ANDROID_ID", Enter(box, "ABCD_123_EF"));

		// Well-formed (lower case is taken as upper case): locked while the licensing stand-in answers; it refuses.
		box.codeInputField.text = "abcd-123-ef";
		box.activateButton.onClick.Invoke();
		Assert.Equal(T("PLEASE_WAIT"), box.activateErrorText.text);
		Assert.False(box.codeInputField.interactable || box.activateButton.interactable);
		Assert.True(Host.RunUntil(() => box.activateErrorText.text != T("PLEASE_WAIT"), 10f));
		Assert.Equal(T("KEY_DEMO_OCCURED") + T("KEY_ERROR_CODE_2") + "REFUSED_BY_STAND_IN", box.activateErrorText.text);
		Assert.True(box.codeInputField.interactable && box.activateButton.interactable);
		Assert.False(SaveDataManager.getInstance().OwnsFullVersion);

		Host.Click(box.closeButton.gameObject);
		Assert.False(box.gameObject.activeInHierarchy);
		Host.Run(0.2f);
		Assert.True(MouseEventProccessor.Instance.captureEvents);
		Assert.Equal("Interface", Scene);
	}

	[Fact]
	public void DiscCheckWithoutDisc()
	{
		// The check only holds on a machine where no drive root holds data.dll.
		Assert.DoesNotContain(Directory.GetLogicalDrives(), d => File.Exists(d + "data.dll"));
		ProductConfig config = new GameObject("CONFIG_DEBUG").AddComponent<ProductConfig>();
		// An unparseable entry logs an error and leaves alreadyChecked false, so the next call
		// checks again.
		config.SECURITY_DATA = "x,1";
		Assert.False(Security.checkSecurity());
		Assert.Contains("Error: Something went wrong with Security data!", Printed);
		Assert.False(Security.alreadyChecked);
		// Numeric entries parse, the check runs, finds no disc and records that it has checked.
		config.SECURITY_DATA = "68,65,84,65";
		Assert.False(Security.checkSecurity());
		Assert.True(Security.alreadyChecked);
		Assert.Contains("Returning false", Printed);
	}
}
