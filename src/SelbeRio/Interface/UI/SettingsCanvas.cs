using SelbeRio.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SelbeRio.Interface.UI {
	/// <summary>
	/// Settings dialog: sound volumes, offline video storage and screen resolution
	/// </summary>
	public class SettingsCanvas : InterfaceCanvasElement {
		public Button closeButton;
		public Slider backgroundVolume;
		public Slider sfxVolume;
		public Slider voiceVolume;
		public Toggle offlineStorage;
		/// <summary>
		/// Options named like "1280x720"
		/// </summary>
		public Dropdown resolutionChoice;

		/// <summary>
		/// Raised with the text of the chosen resolution
		/// </summary>
		public event UnityAction<string> ResolutionChangeRequested;

		void Start () {
			ISettings settings = SettingsFactory.Settings;
			backgroundVolume.value = settings.backgroundVolume;
			sfxVolume.value = settings.sfxVolume;
			voiceVolume.value = settings.voiceVolume;
			offlineStorage.isOn = settings.OfflineVideoStorage;
			Resolution current = settings.getActualCurrentResolution ();
			// Picks the option whose text is exactly width x height, e.g. 1280 and 720 give
			// "1280x720"; with no match the dropdown keeps its value.
			for (int i = 0; i < resolutionChoice.options.Count; i++) {
				if (resolutionChoice.options [i].text == current.width + "x" + current.height) {
					resolutionChoice.value = i;
				}
			}

			// Listeners are added only after the controls show the stored values, so filling them
			// in above writes nothing back and raises no resolution request.
			backgroundVolume.onValueChanged.AddListener (v => settings.backgroundVolume = v);
			sfxVolume.onValueChanged.AddListener (v => settings.sfxVolume = v);
			voiceVolume.onValueChanged.AddListener (v => settings.voiceVolume = v);
			offlineStorage.onValueChanged.AddListener (on => settings.OfflineVideoStorage = on);
			resolutionChoice.onValueChanged.AddListener (i => {
				if (ResolutionChangeRequested != null) {
					ResolutionChangeRequested (resolutionChoice.options [i].text);
				}
			});
			closeButton.onClick.AddListener (closeMe);
		}

		public override void Activate () {
			// Mouse capture is switched off while the dialog shows; closeMe does not switch it
			// back on.
			SelbeRio.Events.MouseEventProccessor.Instance.captureEvents = false;
			this.gameObject.SetActive (true);
		}

		public override void closeMe () {
			this.gameObject.SetActive (false);
			dispatchClosed ();
		}
	}
}
