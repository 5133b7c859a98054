// Plays the app: loads the first scene, runs the frames and reads commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example {
	/// <summary>
	/// Program drives Host as a line-based test harness and prints what it sees after each command.
	/// </summary>
	public static class Program {
		public static void Main() {
			// Scenes.Build is handed to Host before any scene is loaded, so the first scene
			// already gets its objects.
			Host.BuildScene = Scenes.Build;
			Start();
			// Start's result is not checked, so the command loop runs even if Init never moved on.
			Host.Run(1f);
			string line;
			// Reads until end of input. Blank lines and lines starting with # are skipped, and
			// every other line is echoed before it runs.
			while ((line = Console.ReadLine()) != null) {
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Console.WriteLine("> " + line);
				// Splits into at most three words, so a value with spaces stays whole: "set code
				// AB CD" gives set, code and "AB CD". Any exception, such as a bad number or key
				// name, is printed and the loop goes on.
				try { Do(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)); }
				catch (Exception e) { Console.WriteLine("bad command: " + e.Message); }
				// Frames run after every command, even a failed one, so the next look shows its
				// effects.
				Host.Run(0.2f);
			}
		}

		/// <summary>Loads the first scene and waits for it to move on; the version check answers from its own thread, so in real time.</summary>
		public static bool Start() {
			SceneManager.LoadScene(Scenes.First);
			Host.Frame();
			// True only if the active scene's name is no longer Init before the time limit.
			return Host.RunUntil(() => SceneManager.GetActiveScene().name != Scenes.First, 10f, true);
		}

		static void Do(string[] w) {
			// A missing second word becomes an empty object name.
			string arg = w.Length > 1 ? w[1] : "";
			switch (w[0]) {
			// Parsed with the invariant culture, so "0.5" reads the same on any locale.
			case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
			// Key names ignore case, so "escape" finds KeyCode.Escape.
			case "key": Host.Press(Enum.Parse<KeyCode>(arg, true)); return;
			case "look": Look(); return;
			// These four need an object, which is looked up by name below. The other commands
			// return here.
			case "click": case "hover": case "leave": case "set": break;
			default: Console.WriteLine("unknown command " + w[0]); return;
			}
			GameObject g = Host.Find(arg);
			if (g == null) {
				Console.WriteLine("no object " + arg);
				return;
			}
			if (!g.activeInHierarchy && w[0] == "set") Console.WriteLine("[host] " + arg + " cannot be reached now");
			else if (w[0] == "click") Host.Click(g);
			else if (w[0] == "hover") Host.Hover(g);
			else if (w[0] == "leave") Host.Leave(g);
			else Set(g, w.Length > 2 ? w[2] : "");
		}

		static void Set(GameObject g, string v) {
			InputField f = g.GetComponent<InputField>();
			Slider s = g.GetComponent<Slider>();
			Toggle t = g.GetComponent<Toggle>();
			Dropdown d = g.GetComponent<Dropdown>();
			// For a dropdown, a number picks that index and other text picks the option with that
			// label. With options 1280x720, 1920x1080 and 1024x768, "1920x1080" gives index 1,
			// while "5" fails the range check and prints no option.
			int i;
			if (f != null) f.text = v;
			else if (s != null) s.value = float.Parse(v, CultureInfo.InvariantCulture);
			else if (t != null) t.isOn = bool.Parse(v);
			else if (d != null && (int.TryParse(v, out i) || (i = d.options.FindIndex(o => o.text == v)) >= 0) && i >= 0 && i < d.options.Count) d.value = i;
			else if (d != null) Console.WriteLine("no option " + v);
			else Console.WriteLine(g.name + " takes no value");
		}

		/// <summary>
		/// Prints only active objects. Each one shows just the properties that differ from
		/// defaults, such as colour when not white or scale when not one.
		/// </summary>
		static void Look() {
			Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
			foreach (GameObject g in Host.Objects.Where(o => o.activeInHierarchy)) {
				// Text is tried before InputField, so an object with both shows the Text.
				string s = "  " + g.name, text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text;
				ObjectSequence q = g.GetComponent<ObjectSequence>();
				SpriteRenderer r = g.GetComponent<SpriteRenderer>();
				Slider sl = g.GetComponent<Slider>();
				Toggle t = g.GetComponent<Toggle>();
				Dropdown d = g.GetComponent<Dropdown>();
				if (q != null) s += " child " + q.CurrentChildIndex;
				if (!string.IsNullOrEmpty(text)) s += " text \"" + text + "\"";
				if (r != null && r.color != Color.white) s += " colour " + r.color;
				if (g.transform.localScale != Vector3.one) s += " scale " + g.transform.localScale;
				if (sl != null) s += " value " + sl.value.ToString(CultureInfo.InvariantCulture);
				if (t != null) s += t.isOn ? " on" : " off";
				if (d != null) s += " choice " + d.options[d.value].text;
				// Compares with false so that an object without a Selectable adds nothing.
				if (g.GetComponent<Selectable>()?.interactable == false) s += " not interactable";
				Console.WriteLine(s);
			}
		}
	}
}
