// The three games of chapter 1, the menu buttons, the resources folder and the names said aloud,
// and the rules they rest on: the Randomizer and the global mouse capture switch.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Prime31;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Interface.Data;
using SelbeRio.Visual;
using UnityEngine;
using Xunit;

public class GameTests : EngineTest
{
	static void Menu()
	{
		StartApp();
		Assert.True(RunUntilScene("Interface"), "the intro did not end");
		Host.Run(0.5f);
	}

	/// <summary>Autoplay reaches cap1game1 with the playlist set; another game of the chapter is loaded from there.</summary>
	static void Play(string game)
	{
		Menu();
		Host.Click(Find("autoplay"));
		Assert.True(RunUntilScene("cap1game1"));
		if (game != Scene) Load(game);
		Host.Frame();
	}

	/// <summary>die(state) sent its event and queued its outro; the outro's player waits; the game is loaded again.</summary>
	void Ended(string game, int state, string outro)
	{
		Assert.Contains("[analytics] gameOver game=" + game + ", state=" + state, Printed);
		Assert.True(Host.RunUntil(() => Printed.Contains("[movie] play http://publisher.example/movies/" + outro), 5), outro);
		Load(game);
		Host.Frame();
	}

	static int Child(string name) { return Find<ObjectSequence>(name).CurrentChildIndex; }
	static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	/// <summary>
	/// Each stage pairs the prefix of its three option objects with the suffix of its small and big
	/// pictures: flowerOption1 to 3 against smallBlossom and bigBlossom.
	/// </summary>
	static readonly string[][] Stages = { new[] { "flower", "Blossom" }, new[] { "paper", "Paper" }, new[] { "bow", "Bow" } };

	/// <summary>Builds the flower stage by stage (a wrong flower when asked) and presses check.</summary>
	static void Build(bool wrong)
	{
		foreach (string[] s in Stages)
		{
			// The small picture shows the wanted choice, and exactly one of the three options
			// matches it.
			int target = Child("small" + s[1]);
			ObjectSequence[] shown = Enumerable.Range(1, 3).Select(i => Find<ObjectSequence>(s[0] + "Option" + i)).ToArray();
			Assert.All(shown, o => Assert.True(o.gameObject.activeInHierarchy));
			Assert.Single(shown, o => o.CurrentChildIndex == target);
			// Picks the matching option, except at the flower stage of a wrong build: there
			// (match) != true picks the first option that does not match.
			ObjectSequence pick = shown.First(o => (o.CurrentChildIndex == target) != (wrong && s[0] == "flower"));
			Host.Click(pick.gameObject);
			Assert.Equal(pick.CurrentChildIndex, Child("big" + s[1]));
		}
		Host.Click(Find("check"));
	}

	[Fact]
	public void FlowerGameWinsAndLoses()
	{
		Play("cap1game1");
		int[] target = Stages.Select(s => Child("small" + s[1])).ToArray();
		Build(true);
		Assert.False(Find("life3").activeSelf);
		Assert.Contains("[sound] play bad", Printed);
		// One wrong build takes the third life; by 1.4 s the options are hidden, and by 1.6 s the
		// same targets are shown again for another try.
		Host.Run(1.4f);
		Assert.False(Find("flowerOption1").activeSelf);
		Host.Run(0.2f);
		Assert.Equal(target, Stages.Select(s => Child("small" + s[1])).ToArray());
		// Three characters are built in turn; each right build shows the good effect, and only the
		// third ends the game, with state 1.
		for (int c = 0; c < 3; c++)
		{
			Assert.Equal(c, Child("character"));
			Build(false);
			Assert.NotNull(Find("goodEffect(Clone)"));
			Assert.DoesNotContain("gameOver", Printed);
			Host.Run(1.5f);
		}
		Ended("cap1game1", 1, "c1o1g.mp4");

		// After the reload, two mistakes leave two lives and then one; the third ends the game
		// with state 0 and the bad outro.
		for (int lives = 2; lives > 0; lives--)
		{
			Build(true);
			Assert.Equal(lives, new[] { "life1", "life2", "life3" }.Count(l => Find(l).activeSelf));
			Host.Run(1.6f);
		}
		Assert.DoesNotContain("state=0", Printed);
		Build(true);
		Ended("cap1game1", 0, "c1o1b.mp4");
	}

	[Fact]
	public void ColorizeFlowerWaterKeepsItsOrder()
	{
		Play("cap1game2");
		Transform hand = Find("hand").transform;
		Func<string, bool> handAt = n => Host.RunUntil(() => Near(hand.position, Find(n).transform.position), 5);
		// The hand first points at the bottle; clicks on the other objects are ignored, with no
		// click sound.
		Assert.True(handAt("bottle"));
		foreach (string n in new[] { "glass", "flower", "perfume" }) Host.Click(Find(n));
		Assert.DoesNotContain("[sound] play click", Printed);

		Host.Click(Find("bottle"));
		Assert.True(handAt("glassTop"));
		Host.Click(Find("glass"));
		// While the water is poured the hand is hidden, then it points at the flower.
		Assert.False(Find("hand").activeSelf);
		Assert.True(handAt("flower"));
		Assert.Contains("[animation] glass: toarna_apa_pahar", Printed);
		Assert.Equal(1, Child("bottle"));
		Host.Click(Find("perfume"));
		// The perfume, clicked out of turn, stays fully opaque.
		Assert.Equal(1f, Find<SpriteRenderer>("perfume").color.a);

		Host.Click(Find("flower"));
		Assert.True(handAt("glassTop"));
		Host.Click(Find("glass"));
		Assert.True(handAt("perfume"));
		Assert.True(Find("flowerInGlass").activeSelf);
		Assert.False(Find("flower").activeSelf);

		Host.Click(Find("perfume"));
		Host.Click(Find("glass"));
		Assert.True(Host.RunUntil(() => Printed.Contains("[sound] play clock"), 8));
		Host.Run(1f);
		// One second after the clock sound the hour hand is near 180 degrees, within 10.
		Assert.Equal(180f, Find("hourHand").transform.eulerAngles.z, 10f);
		Assert.True(Host.RunUntil(() => Printed.Contains("gameOver"), 8));
		string[] steps = { "[animation] glass: se_coloreaza_pahar", "[sound] play clock", "[animation] stemInGlass: coloreaza_tulpina",
			"[animation] stemInGlass: mov_tulpina", "[animation] flowerInGlass: coloreaza_floare", "[sound] stop clock",
			"[animation] flowerInGlass: mov_idle_floare", "[sound] play good", "[analytics] gameOver game=cap1game2, state=1" };
		string p = Printed;
		// Steps sorted by where they are printed, with unprinted ones dropped, must equal the
		// list, so each is printed and in this order.
		Assert.Equal(steps, steps.OrderBy(s => p.IndexOf(s)).Where(s => p.Contains(s)));
		// Split yields one more piece than there are matches, so the drop sound plays exactly four
		// times.
		Assert.Equal(4, p.Split("[sound] play drop").Length - 1);
		Ended("cap1game2", 1, "c1o2g.mp4");
	}

	static ObjectSequence[] Spawned()
	{
		return Host.Objects.Where(g => g.name == "shape(Clone)" && g.activeInHierarchy).Select(g => g.GetComponent<ObjectSequence>()).ToArray();
	}

	static ObjectSequence Box(Func<int, bool> shape)
	{
		return Enumerable.Range(1, 4).Select(i => Find<ObjectSequence>("box" + i)).First(b => shape(b.CurrentChildIndex));
	}

	static void Wrong()
	{
		ObjectSequence shape = Spawned()[0];
		// Takes the first shape and drops it on a box of another shape, a wrong match.
		Host.Click(shape.CurrentChild);
		Host.Click(Box(c => c != shape.CurrentChildIndex).gameObject);
	}

	[Fact]
	public void ShapeMatcherRoundsWinAndLose()
	{
		Play("cap1game3");
		for (int round = 1; round <= 3; round++)
		{
			ObjectSequence[] shapes = Spawned();
			// Round n spawns n shapes of different kinds, and in each round the four boxes show
			// four different shapes.
			Assert.Equal(round, shapes.Length);
			int[] boxShapes = Enumerable.Range(1, 4).Select(i => Child("box" + i)).ToArray();
			Assert.Equal(4, boxShapes.Distinct().Count());
			Assert.Equal(round, shapes.Select(s => s.CurrentChildIndex).Distinct().Count());
			if (round == 1)
			{
				// A wrong match costs the third life and leaves every box at its normal scale.
				Wrong();
				Assert.False(Find("life3").activeSelf);
				Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(Vector3.one, Find("box" + i).transform.localScale));
			}
			else Assert.True(Find("life2").activeSelf);
			foreach (ObjectSequence shape in shapes)
			{
				Vector3 spot = shape.transform.position;
				ObjectSequence box = Box(c => c == shape.CurrentChildIndex);
				Host.Click(shape.CurrentChild);
				Host.Click(box.gameObject);
				// A matched shape is destroyed at once, which the == operator reports as null;
				// 1.05 s later the box stands on the shape's old spot.
				Assert.True(shape == null);
				Host.Run(1.05f);
				Assert.True(Near(spot, box.transform.position));
			}
			Host.Run(1.2f);
		}
		Ended("cap1game3", 1, "c1o3g.mp4");

		// After the reload the game survives two wrong matches and ends with state 0 on the third.
		Wrong();
		Wrong();
		Assert.DoesNotContain("state=0", Printed);
		Wrong();
		Ended("cap1game3", 0, "c1o3b.mp4");
	}

	[Fact]
	public void HoverAndLinkButtons()
	{
		Menu();
		SpriteRenderer start = Find<SpriteRenderer>("start");
		Host.Hover(start.gameObject);
		Assert.Equal(new Color(1f, 0.8f, 0.4f), start.color);
		Host.Leave(start.gameObject);
		Assert.Equal(Color.white, start.color);

		GameObject auto = Find("autoplay");
		Host.Hover(auto);
		// Hovering autoplay swaps in its Over sprite and the hand cursor; leaving restores both.
		Assert.Equal("autoplayOver", auto.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("hand", Cursor.current.name);
		Host.Leave(auto);
		Assert.Equal("autoplay", auto.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Null(Cursor.current);

		Host.Click(Find("site"));
		Host.Click(Find("playStore"));
		// Carriage returns are removed so the line end matches on any platform, and the newline
		// rules out a longer address that starts the same.
		Assert.Contains("[open url] http://publisher.example\n", Printed.Replace("\r", ""));
		Assert.Contains("[open url] https://play.google.com/store/apps/developer?id=Sample+Studio", Printed);

		Transform pulse = Find("pulse").transform;
		// A click makes the pulse grow; pulseStop sets it back to normal scale, and it stays
		// there.
		Host.Click(pulse.gameObject);
		Host.Run(0.3f);
		Assert.True(pulse.localScale.x > 1.02f);
		Host.Run(0.4f);
		Host.Click(Find("pulseStop"));
		Assert.Equal(Vector3.one, pulse.localScale);
		Host.Run(1f);
		Assert.Equal(Vector3.one, pulse.localScale);
	}

	/// <summary>
	/// CallerFilePath gives the path of this source file at build time, from which the test climbs
	/// to the folder that holds stubs/bin.
	/// </summary>
	static string Source([CallerFilePath] string file = "") { return file; }

	[Fact]
	public void FolderButtonOnlyWhenOwned()
	{
		Menu();
		Assert.False(Find("folder").activeSelf);

		// Buying the configured item and passing through DRM again makes the menu show the folder
		// button.
		GoogleIAB.markPurchasedForTest(ProductConfig.getInstance().IAP_ITEM_NAME);
		Load("DRM");
		Assert.True(RunUntilScene("Interface"));
		Host.Run(0.5f);
		Assert.True(Find("folder").activeSelf);
		// Without the explorer stand-in on PATH the click fails to start explorer.exe; with it, it starts.
		Host.Click(Find("folder"));
		// The failure is printed rather than thrown, so the test goes on.
		Assert.Contains("Exception in MouseEventSystem.OnMouseUpAsButton", Printed);
		string path = Environment.GetEnvironmentVariable("PATH"), dir = Source();
		while (!Directory.Exists(Path.Combine(dir, "stubs", "bin"))) dir = Path.GetDirectoryName(dir);
		try
		{
			// stubs/bin is put first on PATH for the second click; finally puts the old PATH back
			// for later tests.
			Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "bin") + Path.PathSeparator + path);
			int before = Printed.Length;
			Host.Click(Find("folder"));
			// Only output after the second click is checked, since the first click's exception is
			// still in the printed text.
			Assert.DoesNotContain("Exception in", Printed.Substring(before));
		}
		finally { Environment.SetEnvironmentVariable("PATH", path); }
	}

	[Fact]
	public void NameSayerSaysHoveredNames()
	{
		Menu();
		SaveDataManager.getInstance().voiceVolume = 0.4f;
		Load("Interface");
		Host.Frame();
		Host.Hover(Find("lectia1"));
		Assert.Contains("[sound] play lectia1 at volume 0.4", Printed);
		Host.Leave(Find("lectia1"));
		Assert.Contains("[sound] stop lectia1", Printed);
		Host.Hover(Find("lectia2"));
		Assert.Contains("[sound] play lectia2 at volume 0.4", Printed);
	}

	[Fact]
	public void MouseCaptureOffIgnoresClicksAndHovers()
	{
		Menu();
		// With captureEvents off, neither clicks nor hovers act; with only captureMouseMouveEvents
		// off, hovers are ignored but clicks still open the link.
		MouseEventProccessor.Instance.captureEvents = false;
		Host.Click(Find("site"));
		Host.Hover(Find("lectia1"));
		Assert.DoesNotContain("[open url]", Printed);
		MouseEventProccessor.Instance.captureEvents = true;
		MouseEventProccessor.Instance.captureMouseMouveEvents = false;
		Host.Hover(Find("lectia1"));
		Assert.DoesNotContain("[sound] play lectia1", Printed);
		Host.Click(Find("site"));
		Assert.Contains("[open url]", Printed);
	}

	[Fact]
	public void RandomizerBlocksAndStartsOver()
	{
		// Draws are random, so the checks are repeated 20 times to meet several orders.
		for (int n = 0; n < 20; n++)
		{
			// Values 2 to 5 with 3 blocked: the first three draws are 2, 4 and 5 in some order,
			// and the last of them is kept as the last block.
			Randomizer r = new Randomizer(2, 5);
			r.randomRule.addBlock(3);
			int[] drawn = { r.getRandom(), r.getRandom(), r.getRandom() };
			Assert.Equal(new[] { 2, 4, 5 }, drawn.OrderBy(v => v));
			Assert.Equal(drawn[2], r.randomRule.getLastBlock());
			// The fourth draw starts over with all four values, 3 included, and the next four
			// draws hold no repeat.
			int again = r.getRandom();
			Assert.Equal(again, r.randomRule.getLastBlock());
			Assert.Equal(new[] { 2, 3, 4, 5 }, new[] { again, r.getRandom(), r.getRandom(), r.getRandom() }.OrderBy(v => v));

			// ShapeMatcher's kind: once all are drawn it does not start over until its owner resets the rule.
			Randomizer f = new Randomizer(new int[3], false);
			// Over an array of three the draws give 0, 1 and 2; once all are out, further draws
			// stay in range but the last block stays at the third draw until randomRule.Reset,
			// after which all three come again.
			int[] all = { f.getRandom(false), f.getRandom(false), f.getRandom(false) };
			Assert.Equal(new[] { 0, 1, 2 }, all.OrderBy(v => v));
			Assert.InRange(f.getRandom(false), 0, 2);
			f.getRandom();
			Assert.Equal(all[2], f.randomRule.getLastBlock());
			f.randomRule.Reset();
			Assert.Equal(all.OrderBy(v => v), new[] { f.getRandom(false), f.getRandom(false), f.getRandom(false) }.OrderBy(v => v));
		}
	}
}
