/*
 * Drives the game end to end: each test sets the shared ApplicationModel state, loads a scene with
 * Program.Start, then feeds Program.Do text commands (down, move and up at world coordinates, or
 * wait with a count) and inspects the live objects. Helpers find components among GameObject.live
 * by type, name or tag and read a cell's child Sprite renderer. Because the model and the scene
 * objects are static, tests run one at a time and the constructor resets the model before each.
 * Expected experience totals, upgrade levels, cell counts and GUI labels pin down the game's
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using Tordara.Grids;
using UnityEngine;
using Xunit;

// The scripts keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this resets the fifteen level flags, the
	/// level, the experience and the four upgrade levels that an earlier test may have changed.
	/// </summary>
	public GameTests()
	{
		ApplicationModel.levelsCompleted = new bool[15];
		ApplicationModel.currentLevel = ApplicationModel.currentExperience = 0;
		ApplicationModel.shieldLevel = ApplicationModel.collectorLevel = ApplicationModel.atomizerLevel = ApplicationModel.piercerLevel = 0;
	}

	/// <summary>
	/// Asks each live object for a T and keeps those whose component converts to true, in
	/// GameObject.live order.
	/// </summary>
	internal static List<T> Live<T>() where T : Component =>
		GameObject.live.Select(o => o.GetComponent<T>()).Where(c => c).ToList();

	/// <summary>
	/// SingleOrDefault gives null when no live object has the name and throws when two do, so a
	/// duplicate name fails the test.
	/// </summary>
	static GameObject Named(string name) => GameObject.live.SingleOrDefault(o => o.name == name);

	static SpriteRenderer Sprite(Component o) => o.transform.FindChild("Sprite").GetComponent<SpriteRenderer>();

	static List<GameCell> Hexes() => Live<GameCell>().Where(c => c.tag == "Hex").ToList();

	/// <summary>
	/// Sends the command at the object's transform position; pass "move" to drag onto it instead of
	/// pressing.
	/// </summary>
	static void Press(Component o, string command = "down") =>
		Program.Do($"{command} {o.transform.position.x} {o.transform.position.y}");

	[Fact]
	public void CompletingALevelAddsExperienceAndRaisesUpgrades()
	{
		Program.Start("title");
		ApplicationModel.currentLevel = 3;
		ApplicationModel.completeLevel(1200);
		// At level 3, 1200 experience gives upgrade levels 2, 1, 1 and 0, and the next frame
		// switches to level select.
		Assert.Equal((1200, true, 2, 1, 1, 0), (ApplicationModel.currentExperience, ApplicationModel.isLevelComplete(3),
			ApplicationModel.shieldLevel, ApplicationModel.collectorLevel, ApplicationModel.atomizerLevel, ApplicationModel.piercerLevel));
		Application.Frame();
		Assert.Equal("levelSelect", Application.loadedLevelName);

		// Adding 98800 brings the total to 100000, which puts all four upgrades at 5.
		ApplicationModel.completeLevel(100000 - 1200);
		Assert.Equal((5, 5, 5, 5), (ApplicationModel.shieldLevel, ApplicationModel.collectorLevel, ApplicationModel.atomizerLevel, ApplicationModel.piercerLevel));
	}

	[Fact]
	public void HealthBelowZeroDestroysTheObject()
	{
		var health = new GameObject("Target").AddComponent<Health>();
		// Damage of 100 leaves health at 0 with the object still alive after a frame; one more
		// point removes it, and the component then converts to false.
		health.takeDamage(100);
		Application.Frame();
		Assert.True(health && health.health == 0);
		health.takeDamage(1);
		Application.Frame();
		Assert.False(health);
	}

	[Fact]
	public void AClickOnTheTitleOpensLevelSelect()
	{
		Program.Start();
		Program.Do("down 300 -200");
		Assert.Equal("levelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSelectShowsTheLevelsOpenAndOpensTheOneClicked()
	{
		// With only level 0 complete, level select offers levels 0 and 1, drawing the finished one
		// as Sun and the open one as an empty circle.
		ApplicationModel.levelsCompleted[0] = true;
		Program.Start("levelSelect");
		Assert.Equal(new[] { "0", "1" }, Live<LevelCell>().Select(c => c.name));
		Assert.Equal("Sun", Sprite(Named("0").transform).sprite.name);
		Assert.Equal("HexCircleEmpty", Sprite(Named("1").transform).sprite.name);

		Press(Named("1").transform);
		Program.Do("up");
		Assert.Equal((1, "level1"), (ApplicationModel.currentLevel, Application.loadedLevelName));
	}

	[Fact]
	public void LevelSelectShowsTheExperienceAndItsSheetButtonToggles()
	{
		ApplicationModel.currentExperience = 1234;
		Program.Start("levelSelect");
		Program.Do("wait 1");
		Assert.Equal("1234", Named("Experience").GetComponent<GUIText>().text);
		var sheet = Named("ExperienceSheet").renderer;
		Assert.False(sheet.enabled);
		// Each press at (0, -250) flips the sheet's renderer, so two presses separated by a
		// release leave it hidden again.
		Program.Do("down 0 -250");
		Assert.True(sheet.enabled);
		Program.Do("up");
		Program.Do("down 0 -250");
		Assert.False(sheet.enabled);
	}

	[Theory]
	[InlineData("Hexagon", 2, 3, 19)]
	[InlineData("rectangle", 3, 1, 9)]
	[InlineData("Diamond", 3, 2, 9)]
	[InlineData("Triangle", 3, 4, 6)]
	[InlineData("Hexagon", 1, 5, 7)]
	[InlineData("Hexagon", 1, 0, 7)]
	public void TheBoardHasTheChosenShapeAndColours(string shape, int density, int colours, int count)
	{
		Program.Start("level0", shape, density.ToString(), colours.ToString());
		Program.Do("wait 1");
		Assert.Equal(count, Live<GameCell>().Select(c => c.name).Distinct().Count());
		Assert.Equal("HexHeart", Named("(0, 0)").tag);
		// Indexed by the colour count: 0 and 4 both pick GetColor2_4 and 5 picks GetColor5_5; each
		// hex's sprite must show ExampleUtils.Colors at the pattern's value for its point.
		Func<FlatHexPoint, int> pattern = new Func<FlatHexPoint, int>[] { p => p.GetColor2_4(), p => p.GetColor1_1(), p => p.GetColor2_2(),
			p => p.GetColor1_3(), p => p.GetColor2_4(), p => p.GetColor5_5() }[colours];
		foreach (var hex in Hexes())
		{
			// Turns a name such as "(-1, 1)" into [-1, 1] by trimming the brackets and splitting
			// at ", ".
			var xy = hex.name.Trim('(', ')').Split(", ").Select(int.Parse).ToArray();
			Assert.Equal(ExampleUtils.Colors[pattern(new FlatHexPoint(xy[0], xy[1]))], Sprite(hex).color);
		}
	}

	/// <summary>
	/// Colliders count as circles: radii 0.5 and 0.4 touch when the centres are less than 0.9
	/// apart.
	/// </summary>
	static bool Touching(Component a, Component b) =>
		Vector3.Distance(a.transform.position, b.transform.position) < a.GetComponent<Collider>().radius + b.GetComponent<Collider>().radius;

	[Theory]
	[InlineData(0, 0)]
	[InlineData(0, 5)]
	[InlineData(1, 2)]
	public void EnemiesComeInWavesAndFillOrEmptyTheHexesTheyTouch(int piercerLevel, int shieldLevel)
	{
		ApplicationModel.collectorLevel = 2;
		ApplicationModel.shieldLevel = shieldLevel;
		ApplicationModel.piercerLevel = piercerLevel;
		Program.Start("level0");
		Program.Do("wait 1");
		var hexes = Hexes();
		// Every other hex starts full, so enemies meet both full and empty hexes.
		foreach (var hex in hexes.Where((h, i) => i % 2 == 0))
			hex.Full = true;
		// No enemy exists after 59 waits in all, and three exist after 61, so the first wave
		// arrives in between.
		Program.Do("wait 58");
		Assert.Empty(Live<EnemyBehaviour>());
		Program.Do("wait 2");
		Assert.Equal(3, Live<EnemyBehaviour>().Count);

		int contacts = 0, survivors = 0;
		for (int frame = 0; frame < 1200; frame++)
		{
			// Contacts and fullness are recorded before each step and judged after it.
			var touching = Live<EnemyBehaviour>().ToDictionary(e => e, e => hexes.Where(h => Touching(e, h)).ToList());
			var wasFull = hexes.ToDictionary(h => h, h => h.Full);
			Program.Do("wait 1");
			// Only an enemy touching exactly one hex that no other enemy touches is counted, so
			// the hex's change has a single cause.
			foreach (var (enemy, touched) in touching.Where(t => t.Value.Count == 1 && touching.Count(o => o.Value.Contains(t.Value[0])) == 1))
			{
				var hex = touched[0];
				// A protected hex ends full; any other hex flips, full to empty and empty to full.
				Assert.Equal(hex.Protected || !wasFull[hex], hex.Full);
				contacts++;
				if (enemy)
					survivors++;
			}
		}
		Assert.True(contacts > 0);
		// Enemies outlive a counted contact only when the piercer upgrade is above zero.
		Assert.Equal(piercerLevel > 0, survivors > 0);
	}

	[Fact]
	public void ShieldsProtectTheHeartsRingAndComeBackAfterASwap()
	{
		ApplicationModel.shieldLevel = 1;
		Program.Start("level0", "Hexagon", "2");
		Program.Do("wait 1");
		// (1, 0) lies on the ring around the heart at (0, 0), and (2, 0) lies outside it.
		GameCell inner = Named("(1, 0)").GetComponent<GameCell>(), outer = Named("(2, 0)").GetComponent<GameCell>();
		inner.Full = outer.Full = true;
		var ring = new[] { "(1, 0)", "(0, 1)", "(-1, 1)", "(-1, 0)", "(0, -1)", "(1, -1)" };
		Assert.All(Hexes(), h => Assert.Equal((ring.Contains(h.name), h.Full) switch { (true, true) => "FlatHexShield", (true, false) => "FlatHexEmptyShield",
			(false, true) => "FlatHexFull", _ => "FlatHexEmpty" }, Sprite(h).sprite.name));

		// Dragging inner onto outer swaps them; shields drop at release and, a frame later, are
		// back on the ring, which now holds outer.
		Press(inner);
		Press(outer, "move");
		Program.Do("up");
		Assert.All(Hexes(), h => Assert.False(h.Protected));
		Program.Do("wait 1");
		Assert.True(outer.Protected && !inner.Protected);
	}

	[Fact]
	public void DraggingAHexOntoANeighbourSwapsThem()
	{
		Program.Start("level0");
		Program.Do("wait 1");
		GameCell a = Named("(1, 0)").GetComponent<GameCell>(), b = Named("(1, 1)").GetComponent<GameCell>(), far = Named("(3, 0)").GetComponent<GameCell>();
		Vector3 placeOfA = a.transform.position, placeOfB = b.transform.position, placeOfFar = far.transform.position;
		// A press highlights the cell and creates six objects named Hex, which are gone after the
		// release.
		Press(a);
		Assert.True(a.HighlightOn);
		Assert.Equal(6, GameObject.live.Count(o => o.name == "Hex"));
		Press(b, "move");
		Program.Do("up");
		Assert.Equal((placeOfB, placeOfA, false), (a.transform.position, b.transform.position, a.HighlightOn));
		Assert.Null(Named("Hex"));

		Press(b);
		Assert.True(b.HighlightOn);
		// (3, 0) is not a neighbour of (1, 0), where b now sits, so this drag leaves both in
		// place.
		Press(far, "move");
		Program.Do("up");
		Assert.Equal((placeOfA, placeOfFar), (b.transform.position, far.transform.position));

		// A press off the board, at (6, 0), beside (5, 0), swaps nothing.
		Program.Do("down 1075.5 618");
		Program.Do("move 896.25 515");
		Program.Do("up");
		Assert.Equal(placeOfA, b.transform.position);
	}

	[Fact]
	public void AFullBoardWinsTheLevelAndOpensLevelSelect()
	{
		ApplicationModel.currentLevel = 2;
		Program.Start("level2", "Hexagon", "1");
		// After 60 waits the clock reads one second; filling every hex then wins, showing that
		// time and 375 experience for level 2 at density 1.
		Program.Do("wait 60");
		foreach (var hex in Hexes())
			hex.Full = true;
		Program.Do("wait 1");
		Assert.Contains("label (518, 270, 250, 100) Level Time: 00:01", GUI.shown);
		Assert.Contains("label (518, 300, 250, 100) Construction Experience: 375", GUI.shown);
		// The level stays loaded for 240 waits after the win, and by 243 level select is loaded
		// with the level marked complete and the experience added.
		Program.Do("wait 239");
		Assert.Equal("level2", Application.loadedLevelName);
		Program.Do("wait 3");
		Assert.Equal(("levelSelect", true, 375), (Application.loadedLevelName, ApplicationModel.isLevelComplete(2), ApplicationModel.currentExperience));
	}
}
