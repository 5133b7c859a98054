/*
 * Builds scene names as "cap"+cap+"game"+game and parses them back, so contruct(2,5) gives
 * "cap2game5" and parse returns [2,5].
 */
using System;

namespace SelbeRio {
	namespace Interface {
		namespace Scorekeeping {
			public class DefaultSceneNameHandler : ISceneNameHandler
			{
				public string contruct(int cap,int game) {
					return "cap"+cap+"game"+game;
				}

				public int[] parse(string name) {
					int[] ret = new int[2];
					string[] first = name.Split (new string[]{ "game" }, StringSplitOptions.None);
					ret [1] = Int32.Parse (first [1]);
					// Index 0 comes from "cap2" split on "cap" with empty entries dropped, leaving
					// "2".
					ret [0] = Int32.Parse (first [0].Split (new string[]{ "cap" }, StringSplitOptions.RemoveEmptyEntries)[0]);

					return ret;
				}
			}
		}
	}
}
