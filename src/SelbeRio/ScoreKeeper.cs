/*
 * Keeps per-profile scores in a JSON save file named profile+"_points.sav", one float per game
 * key. createInstance must set the static instance before getInstance is called, or getInstance
 * throws. setScore writes and flushes at once. getScoresStartingWith collects prefixed keys into
 * an array indexed by parsed game number minus one.
 */
using SelbeRio.Data;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SelbeRio
{
	namespace Interface
	{
		namespace Scorekeeping
		{
			public class ScoreKeeper
			{
				public String profileName;
				private bool highScoreOnly;

				private ISceneNameHandler sceneNameHandler;

				private static ScoreKeeper instance;

				private JSONSaveFile saveFile;

				private ScoreKeeper (string profileName, bool saveHighScoreOnly, ISceneNameHandler handler)
				{
					saveFile = new JSONSaveFile (ProductConfig.getInstance ().SAVEFILE_FOLDER_NAME, profileName + "_points.sav", true);
					saveFile ["profile"] = profileName;
					saveFile.flush ();
					highScoreOnly = saveHighScoreOnly;
					sceneNameHandler = handler;
					this.profileName = profileName;
				}

				public static ScoreKeeper getInstance ()
				{
					if (instance == null) {
						throw new Exception ("ScoreKeeper not initalized!");
					}

					return instance;
				}

				public static void CleanUp ()
				{
					instance = null;
				}

				public static void createInstance (string profileName, bool saveHighScoreOnly, ISceneNameHandler handler)
				{
					instance = new ScoreKeeper (profileName, saveHighScoreOnly, handler);
				}

				public void ClearSavedData() {
					string path = Application.persistentDataPath + "/" + this.profileName + "_points.sav";
					if (File.Exists (path)) {
						File.Delete (path);
					}
					// After this flush the new save file holds only the profile entry.
					saveFile = new JSONSaveFile (ProductConfig.getInstance ().SAVEFILE_FOLDER_NAME, profileName + "_points.sav", true);
					saveFile ["profile"] = profileName;
					saveFile.flush ();
				}

				public void setScore (string game, float score)
				{
					// A game with no stored key is always written; only in high-score mode is an
					// equal or lower score dropped, e.g. stored 80, new 75 keeps 80.
					if (saveFile.curSaveFile.m_Dict.ContainsKey (game) && highScoreOnly == true && saveFile [game].AsFloat >= score) {
						return;
					}

					saveFile [game].AsFloat = score;
					saveFile.flush ();
				}

				public void setScore (string game, int score)
				{
					this.setScore (game, (float)score);
				}

				public float getScore (string game)
				{
					// A missing game reads as 0, the same as a stored zero.
					if (!saveFile.curSaveFile.m_Dict.ContainsKey (game)) {
						return 0f;
					}
					return saveFile [game].AsFloat;
				}


				public float[] getScoresForCap (int cap,int expected) {
					return getScoresStartingWith ("cap" + cap + "game", expected);
				}

				public float[] getScoresStartingWith(string startWith,int expectedCount){

					List<float> tmpScores = new List<float>();

					for (int i = 0; i < expectedCount; i++) {
						tmpScores.Add (0f);
					}

					foreach (string sKey in saveFile.curSaveFile.m_Dict.Keys) {
						if (sKey.StartsWith (startWith)) {
							// Game numbers are 1-based, so cap2game3 fills index 2; numbers above
							// expectedCount grow the list with zeros, giving a longer array.
							int nextIndex = sceneNameHandler.parse (sKey) [1]-1;
						
							while (nextIndex >= tmpScores.Count) {
								tmpScores.Add (0f);
							}

							tmpScores[nextIndex] = saveFile [sKey].AsFloat;
						}
					}



					if (tmpScores.Count != expectedCount) {
						Debug.LogWarning ("Saved scores count and expectedCount do not match!");
					}

					return tmpScores.ToArray ();
				}
					
			}
		
		}
	}
}
