/*
 * Holds a fixed table of Romanian interface strings keyed by label, filled once in the constructor
 * and read through getText. It includes every label BuyBox requests (INVALID_KEY,
 * KEY_ERROR_OCCURED, KEY_DEMO_OCCURED, PLEASE_WAIT and KEY_ERROR_CODE_0 to 3) plus the video
 * download messages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio
{
	namespace Interface {
		/// <summary>
		/// Romanian language provider for the strings used in the interface.
		/// Uses a concrete interface ILanguageTable
		/// </summary>
		public class RomanianLanguageProvider : ILanguageTable
		{
			// Dictionary with the romanian strings
			private Dictionary<string,string> texts;
			/// <summary>
			/// Initialize the dictionary
			/// </summary>
			public RomanianLanguageProvider ()
			{
				// Dictionary.Add throws on a duplicate key, so each label may be added only once
				// here.
				texts = new Dictionary<string,string> ();
				texts.Add ("NO_SPACE", "Nu ați avut destul spațiu pentru a descărca animațiile, acestea vor fi indisponibile. Vă rugăm să reporniți aplicația pentru a reîncerca.");
				texts.Add ("VIDEO_ERROR", "S-a produs o eroare la descărcarea animațiilor, acestea vor fi indisponibile. Vă rugăm să reporniți aplicația pentru a reîncerca.");
				texts.Add ("VIDEO_COULD_NOT_VERIFY", "Nu aveți conexiune la internet pentru a descărca animațiile, acestea vor fi indisponibile. Vă rugăm să reporniți aplicația pentru a reîncerca.");
				texts.Add ("VIDEO_CEHCK_NOT_RUN", "Vă rugăm să reporniți aplicația pentru a descărca animațiile.");
				texts.Add ("INVALID_KEY", "Codul introdus este greșit.");
				texts.Add ("KEY_ERROR_OCCURED", "S-a produs o eroare la validarea codului. Verificați conexiunea la internet și încercați din nou.");
				texts.Add ("KEY_DEMO_OCCURED", "Codul introdus este greșit sau a fost folosit deja.");
				texts.Add ("PLEASE_WAIT", "Codul se verifică, vă rugăm să așteptați...");
				// The KEY_ERROR_CODE_n entries are suffixes: each starts with a space and ends
				// with a colon and space, because BuyBox puts them after a message and follows
				// them with activator.getMeta().
				texts.Add ("KEY_ERROR_CODE_0", " (Cod eroare: 0)\nInformații suplimentare: ");
				texts.Add ("KEY_ERROR_CODE_1", " (Cod eroare: 1)\nInformații suplimentare: ");
				texts.Add ("KEY_ERROR_CODE_2", " (Cod eroare: 2)\nInformații suplimentare: ");
				texts.Add ("KEY_ERROR_CODE_3", " (Cod eroare: 3)\nInformații suplimentare: ");
				texts.Add ("VIDEO_DOWNLOAD_CHECK", "Se verifică fișierele...");
				texts.Add ("VIDEO_DOWNLOADING", "Se descarcă animațiile...");
			}

			/// <summary>
			/// Gets the text.
			/// </summary>
			/// <returns>The text.</returns>
			/// <param name="label">Label.</param>
			public string getText (string label)
			{
				// An unknown label logs a warning and returns an empty string, so a caller that
				// concatenates it only loses that part instead of failing; lookup is
				// case-sensitive.
				if (!texts.ContainsKey (label)) {
					Debug.LogWarning ("Invalid language label!");
					return string.Empty;
				}
				return texts [label];
			}
		}
	}
}
