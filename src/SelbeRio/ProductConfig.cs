using UnityEngine;

using System.Collections.Generic;
using SelbeRio.Interface.InterfacePlayList;
using System.Reflection;
using System;

namespace SelbeRio
{
	namespace Interface
	{
		/// <summary>
		/// ProductConfig is a singleton class that loads all the required data for a product and provides easy access to it.
		/// </summary>
		[ExecuteInEditMode]
		public class ProductConfig : MonoBehaviour
		{
			/// <summary>
			/// The name of the software product
			/// </summary>
			[Tooltip("Humanly readable prudct title!")]
			public string PRODUCT_NAME = "UNDEFINED";
			/// <summary>
			/// The android package name of the application.
			/// </summary>
			[Tooltip("Android package name")]
			public string PACKAGE_NAME = "UNDEFINED";
			/// <summary>
			/// Product ID of product, used for DRM auth - product recognition
			/// </summary>
			[Tooltip("Product ID in database")]
			public string PRODUCT_ID = "UNDEFINED";
			/// <summary>
			/// Version string, used for standalone version check
			/// </summary>
			[Tooltip("Version of software for standalone build. For example: 0.0.0.1")]
			public string VERSION_STRING = "UNDEFINED";
			/// <summary>
			/// SKU of iapp item
			/// </summary>
			[Tooltip("SKU of in app purchasable product from Android developer console")]
			public string IAP_ITEM_NAME = "UNDEFINED";
			/// <summary>
			/// public key from google dev console
			/// </summary>
			[Tooltip("Public licensing key from Android developer console")]
			public string GOOGLE_LICENSING_PUBLIC_KEY = "UNDEFINED";
			/// <summary>
			/// folder name where all savefiles are stored
			/// </summary>
			[Tooltip("Folder name in My Documents where saves will be stored")]
			public string SAVEFILE_FOLDER_NAME = "UNDEFINED";
			/// <summary>
			/// settings save file name
			/// </summary>
			[Tooltip("Name of save file that will store the settings")]
			public string SETTINGS_FILE_NAME = "UNDEFINED";
			/// <summary>
			/// URL base for producit files
			/// </summary>
			[Tooltip("URL of folder containing the mp4 files for streaming")]
			public string STREAMING_URL_BASE = "UNDEFINED";
			/// <summary>
			/// URL base for product files (download)
			/// </summary>
			[Tooltip("URL of folder containing the mp4 file sfor downloading")]
			public string DOWNLOAD_URL_BASE = "UNDEFINED";
			/// <summary>
			/// Name of file with the current version of the software for version checking
			/// </summary>
			[Tooltip("Name of file containing the current online setup version")]
			public string VERSION_FILE_NAME = "UNDEFINED";
			/// <summary>
			/// URL of setup update package
			/// </summary>
			[Tooltip("URL of online setup")]
			public string UPDATE_URL = "UNDEFINED";
			/// <summary>
			/// Uniform identifier used for reporting crash
			/// </summary>
			[Tooltip("Depracted, should be removed?")]
			public string CRASH_REPORTING_UUID = "UNDEFINED";
			/// <summary>
			/// Comma separatrated bytes containing security info
			/// </summary>
			[Tooltip("Comma separated int array for standalone security, will cause errors if wrong!")]
			public string SECURITY_DATA = "UNDEFINED";
			/// <summary>
			/// Single instance of object
			/// </summary>
			private static ProductConfig instance;

			/// <summary>
			/// List of chapters
			/// </summary>
			[Tooltip("The chapter based structure of the software")]
			public List<CapitolList> chapters;
			/// <summary>
			/// Whether this is the debug config
			/// </summary>
			private bool _isDebugConfig = false;
			/// <summary>
			/// Returns if the config used is the debug config
			/// </summary>
			public bool isDebugConfig
			{
				get
				{
					return _isDebugConfig;
				}
			}

			/// <summary>
			/// Awake is called by the unity engine in the beginning of the first frame
			/// This function checks if all the fields of the config don't have default "UNDEFINED" values
			/// and registers the chapters in the action list.
			/// </summary>
			void Awake()
			{		
				// In play mode this object is kept across scene loads. The last ProductConfig to
				// run Awake becomes the instance that getInstance returns.
				if (Application.isPlaying) DontDestroyOnLoad(this.gameObject);
				instance = this;
				List<string> undef = new List<string> ();

				// GetFields() without flags lists public fields only, so the private instance and
				// _isDebugConfig are never checked. Any public string still set to "UNDEFINED" is
				// reported by name.
				foreach (FieldInfo field in typeof(ProductConfig).GetFields()) {
					if (field.FieldType == typeof(string)) {
						if (field.GetValue (this) as string == "UNDEFINED") {
							undef.Add (field.Name);
						}
					}
				}

				// A null chapters list and an empty one are treated alike: both are reported and
				// no chapter is registered.
				bool hasPL=true;
				if (chapters == null) {
					hasPL = false;
					undef.Add ("chapters");
				} else if (chapters.Count == 0) {
					hasPL = false;
					undef.Add ("chapters");
				}
						
				// A GameObject named exactly "CONFIG_DEBUG" suppresses the warning, but its
				// chapters are still registered.
				if (undef.Count != 0 && this.gameObject.name != "CONFIG_DEBUG") {
					Debug.LogWarning ("The following are/is UNDEFINED: " + string.Join(",",undef.ToArray()));
				}

				if (hasPL) {
					// Chapters are added in list order. Each one gets a new list built from its
					// elements, so later changes to the inspector list do not reach ActionList.
					for (int i = 0; i < chapters.Count; i++) {
						ActionList.AddCapitol(new List<InterfaceAction>(chapters[i].elements));
					}
				}
			
			}

			/// <summary>
			/// Gets a reference to the only instance of ProductConfig
			/// </summary>
			/// <returns>The singleton reference</returns>
			public static ProductConfig getInstance(){
				// This only logs when no config has woken yet. Callers still receive null and must
				// not dereference it.
				if(instance==null){
					Debug.LogError("ProductConfig does not exist!");
				}
				return ProductConfig.instance;
			}
		}
	}
}
