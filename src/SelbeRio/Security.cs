using System;
using System.IO;
using UnityEngine;

namespace SelbeRio
{
	namespace Interface
	{
		/// <summary>
		/// Standalone security check against a data file on one of the drives
		/// </summary>
		public class Security
		{
		/// <summary>
		/// Was the check already done
		/// </summary>
		public static bool alreadyChecked;

		/// <summary>
		/// Check if a drive holds the data file whose first bytes match the security data.
		/// </summary>
		/// <returns><c>true</c>, if security was checked, <c>false</c> otherwise.</returns>
		public static bool checkSecurity()
		{

			// Every comma-separated entry must parse as an int. An unparsable entry returns false
			// before alreadyChecked is set.
			string[] header = ProductConfig.getInstance ().SECURITY_DATA.Split (',');
			data = new int[header.Length];
			for (int i = 0; i < header.Length; i++) {
				try{
					data [i] = Int32.Parse (header[i].Trim ());
				}catch{
					Debug.LogError ("Something went wrong with Security data!");
					return false;
				}
			}



			alreadyChecked = true;
			bool needsActivation = false;
			if (data == null)
				needsActivation = true;
			else if (data.Length == 0)
				needsActivation = true;
			if (needsActivation) {
				Debug.Log ("Security bytes not present!!!");
				
				return false;
			}
			//check if drive disk is here

			Debug.Log ("Checking security");

			// Drive roots end with a separator, so appending the file name gives a full path.
			string[] allDrives = Directory.GetLogicalDrives();

			//for each drive
			for (int i = 0; i < allDrives.Length; i++) {
				//if data.dll exists

				if (File.Exists (allDrives [i] + "data.dll")) {
					bool fail = true;
					//test if match
					try
					{

						byte[] allBytes;
						using (Stream source = File.Open (allDrives [i] + "data.dll", System.IO.FileMode.Open, System.IO.FileAccess.Read))
						{

							// Read block of bytes from stream into the byte array
							using (BinaryReader br = new BinaryReader(source)) {
								source.Position = 0;

								// Only the first four bytes are compared, against data[0..3].
								// Fewer than four config entries or a shorter file land in the
								// general catch and count as no match.
								allBytes = br.ReadBytes (4);
							}
						}

						for (int j = 0; j < 4; j++) {
							if (allBytes [j] != data [j]) {
								fail = false;
							}
						}
					}catch(System.IO.IOException ignored){
						//if the file could not be read, test if setup.exe and instPROD files are on the drive
						//this is an indication that we are still installing
						ignored.ToString ();
						// A file that cannot be read still passes when both setup.exe and
						// instPROD.exe are on the same drive.
						if (!File.Exists (allDrives [i] + "setup.exe") || !File.Exists (allDrives [i] + "instPROD.exe")) {
							fail = false;
						}

					}catch{
						fail = false;
					}
					// Despite its name, fail stays true only on a match, and the first matching
					// drive ends the search.
					if (fail == true) {

						Debug.Log ("Returning true");
						return true;
					}

				}
			}

			Debug.Log ("Returning false");
			return false;

		}

		/// <summary>
		/// Encoded check bytes.
		/// </summary>
		public static int[] data = null;


		}
	}
}
