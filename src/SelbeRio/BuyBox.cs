using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SelbeRio
{
	namespace Interface
	{
		namespace UI
		{
			/// <summary>
			/// Buy box class that controls the dialog that appears when the demo period is over
			/// </summary>
			public class BuyBox : InterfaceCanvasElement
			{
				/// <summary>
				/// Gameobject holding the question panel
				/// </summary>
				public GameObject questionPanel;
				/// <summary>
				/// Code input gameobject holder
				/// </summary>
				public GameObject codePanel;
				/// <summary>
				/// Button to close the box and the software
				/// </summary>
				public Button closeButton;
				/// <summary>
				/// Button to close the box and open the buy panel in the device store
				/// </summary>
				public Button buyButton;
				/// <summary>
				/// Button to switch to the code input
				/// </summary>
				public Button showActivateButton;
				/// <summary>
				/// Button to confirm a product key
				/// </summary>
				public Button activateButton;
				/// <summary>
				/// Input field for the code
				/// </summary>
				public InputField codeInputField;
				/// <summary>
				/// Text element for erros
				/// </summary>
				public Text activateErrorText;

				/// <summary>
				/// Settings object
				/// </summary>
				private SelbeRio.Data.ISettings settings;

				/* Constants for the strings used */
				public string INVALID_KEY="Invalid license key.";
				public string ERROR_OCCURED = "Error occurred while validating your license key. Check your internet connection and try again.";
				public string DEMO_OCCURED = "Your license key is either invalid or was used already.";
				public string PLEASE_WAIT = "Verifying your license key. Please wait...";

				/// <summary>
				/// At the awake of the box the language strings are updated from the provider
				/// </summary>
				public void Awake ()
				{
					// base.Awake runs first. The English defaults above are then always
					// overwritten, and an unknown label leaves an empty string.
					base.Awake ();
					INVALID_KEY = LanguageProvider.currentLanguage.getText ("INVALID_KEY");
					ERROR_OCCURED = LanguageProvider.currentLanguage.getText ("KEY_ERROR_OCCURED");
					DEMO_OCCURED = LanguageProvider.currentLanguage.getText ("KEY_DEMO_OCCURED");
					PLEASE_WAIT = LanguageProvider.currentLanguage.getText ("PLEASE_WAIT");
				}

				/// <summary>
				/// Add button listeners and setup data
				/// </summary>
				public void Start ()
				{
					settings = SelbeRio.Data.SettingsFactory.Settings;
					buyButton.onClick.AddListener (() => {
						// The handler is subscribed before purchaseProduct so a success event
						// raised for this purchase is received.
						GoogleIABManager.purchaseSucceededEvent += GooglePurchaseComplete;
						GoogleIAB.purchaseProduct (ProductConfig.getInstance ().IAP_ITEM_NAME);
					});
				
					showActivateButton.onClick.AddListener (() => {
						questionPanel.SetActive (false);
						codePanel.SetActive (true);
						activateErrorText.text = string.Empty;
					});
				
					activateButton.onClick.AddListener (activateProduct);
					closeButton.onClick.AddListener (closeMe);
				}

				/// <summary>
				/// Register eventlistener that a purchase was made
				/// </summary>
				/// <param name="obj">Object.</param>
				private void GooglePurchaseComplete (GooglePurchase obj)
				{
					// A completed purchase leaves this dialog by loading the DRM scene.
					SceneManager.LoadScene ("DRM");
				}

				/// <summary>
				/// Activate the product using an product key
				/// </summary>
				private void activateProduct ()
				{
					// Input is upper-cased, so the lower-case list below is upper-cased too.
					// Accepted characters are digits, A–Z and '-'.
					string code = codeInputField.text.ToUpper ();
					string valid = "0123456789qwertyuiopasdfghjklzxcvbnm-"; //accepted characters
					valid = valid.ToUpper ();
				
					//check if code is properly typed
					//first test length
					SelbeRio.Interface.DRM.Activator activator = new SelbeRio.Interface.DRM.Activator (this);
					// Code 0 means a wrong length: exactly 11 characters are required, for example
					// "ABCD-123-EF".
					if (code.Length != 11) {
						activateErrorText.text = INVALID_KEY + LanguageProvider.currentLanguage.getText ("KEY_ERROR_CODE_0") + activator.getMeta ();
						return;
					}
					//test characters
					foreach (char c in code) {
						// Code 1 means a character other than a digit, a letter or '-'.
						if (!valid.Contains (c.ToString ())) {
							activateErrorText.text = INVALID_KEY + LanguageProvider.currentLanguage.getText ("KEY_ERROR_CODE_1") + activator.getMeta ();
							return;
						}
					}
				
					//if reached here format is good .. validity is checked later by HQ wanted to minimize the connections to HQ because of IP blocking
					activateErrorText.text = PLEASE_WAIT;
					// Subscribe before Activate so that a status raised during the call is not
					// missed.
					activator.ActivationStatusChanged += HandleActivationStatusChanged;
					activator.Activate (code);
					// Input stays locked until HandleActivationStatusChanged runs.
					this.codeInputField.interactable = false;
					this.activateButton.interactable = false;
				}

				/// <summary>
				/// A product key activation status event listener
				/// </summary>
				/// <param name="status">Status of activation.</param>
				/// <param name="activator">Activator that sent the event.</param>
				/// <param name="request">Request containing the data computed locally.</param>
				void HandleActivationStatusChanged (SelbeRio.Interface.DRM.Activator.Status status, SelbeRio.Interface.DRM.Activator activator, SelbeRio.Interface.DRM.Activator.ActivationRequest request)
				{
					this.codeInputField.interactable = true;
					this.activateButton.interactable = true;
				
					if (status == SelbeRio.Interface.DRM.Activator.Status.SUCCESS) {
						// On success, the ownership flags are set and the key data is stored
						// before the DRM scene loads.
						settings.OwnsFullVersion = true;
						settings.UsedKeyToActivate = true;
					
						SelbeRio.Interface.DRM.Helpers.CodeDRMState state = new SelbeRio.Interface.DRM.Helpers.CodeDRMState ();
						// The ID comes from the activator's last result. The key and auth fields
						// come from the locally built request.
						state.ID = activator.lastResult.id.ToString ();
						state.authType = request.authType;
						state.key = request.key;
						state.authCode = request.auth;
					
						SelbeRio.Interface.DRM.Helpers.CodeDRMStorage storage = new SelbeRio.Interface.DRM.Helpers.CodeDRMStorage ();
						storage.setState (state);
					
						SceneManager.LoadScene ("DRM");
					} else {
						if (status == SelbeRio.Interface.DRM.Activator.Status.RELOAD) {
							SceneManager.LoadScene ("DRM");
						}
						// Code 2 means a rejected or already used key. Code 3 covers every other
						// status.
						if (status == SelbeRio.Interface.DRM.Activator.Status.DEMO) {
							activateErrorText.text = DEMO_OCCURED + LanguageProvider.currentLanguage.getText ("KEY_ERROR_CODE_2") + activator.getMeta ();
						} else {
							activateErrorText.text = ERROR_OCCURED + LanguageProvider.currentLanguage.getText ("KEY_ERROR_CODE_3") + activator.getMeta ();
						}
						this.codeInputField.interactable = true;
						this.activateButton.interactable = true;
					}
				}

				/// <summary>
				/// Overide for the close function of the canvas element
				/// </summary>
				public override void closeMe ()
				{ 
					// This hides the box and notifies listeners at once, unlike CuprinsCanvas,
					// which delays the notification.
					this.gameObject.SetActive (false);
					dispatchClosed ();
				}

				/// <summary>
				/// Allows the canvas element to be activated, and switches the panel from the activation code to the purchase question
				/// </summary>
				public override void Activate ()
				{
					this.gameObject.SetActive (true);
					// Each opening starts on the question panel, even if the code panel was shown
					// last time.
					codePanel.SetActive (false);
					questionPanel.SetActive (true);
					// MouseEventProccessor stops capturing events while the dialog is open.
					SelbeRio.Events.MouseEventProccessor.Instance.captureEvents = false;
				}
			}
		}
	}
}
