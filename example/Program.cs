// The start: does the engine's host part for the scripts. It builds each scene's objects as the
// game's scenes hold them, drives the frames from pointer commands on standard input and prints
// the screen.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Gamelogic.Grids;
using Tordara.Grids;
using UnityEngine;

public static class Program
{
	static string[] arguments = new string[0];

	public static void Main(string[] args)
	{
		Start(args);
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Do(line));
	}

	/// <summary>
	/// Opens the scene args[0] (title when none is given); the rest are the scene's arguments.
	/// </summary>
	public static void Start(params string[] args)
	{
		arguments = args;
		Application.sceneBuilder = Build;
		Application.Open(args.Length > 0 ? args[0] : "title");
	}

	/// <summary>
	/// One command: down X Y, move X Y, up, wait N or show. Returns what it prints.
	/// </summary>
	public static string Do(string command)
	{
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case null:
				return "";
			case "down":
			case "move":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.pressed = words[0] == "down";
				break;
			case "up":
				Input.released = true;
				break;
			case "wait":
				for (int i = 0; i < int.Parse(words[1]); i++)
					Application.Frame();
				return "";
			case "show":
				return Show();
			default:
				return "unknown command: " + command + "\n";
		}
		Application.Frame();
		return "";
	}

	static void Build(string scene)
	{
		switch (scene)
		{
			case "title":
				new GameObject("Title").AddComponent<TitleScreen>();
				break;
			case "levelSelect":
				for (int i = 0; i < 15; i++)
					Thing(i.ToString(), new Vector3(-400 + 200 * (i % 5), 200 - 150 * (i / 5), 0), 60, null).AddComponent<LevelCell>();
				var experience = new GameObject("Experience");
				experience.AddComponent<GUIText>();
				experience.AddComponent<ConstructionExpUI>();
				var sheet = new GameObject("ExperienceSheet");
				sheet.AddComponent<SpriteRenderer>();
				Thing("ExperienceButton", new Vector3(0, -250, 0), 50, null).AddComponent<ConstructionExpSheet>().expSheet = sheet;
				break;
			case "AnimatedGrid":
				var builder = new GameObject("AnimatedGrid").AddComponent<AnimatedGridMap>();
				var points = new Grid<SpriteCell, PointyHexPoint>(from x in Enumerable.Range(-2, 5) from y in Enumerable.Range(-2, 5)
					where Math.Abs(x + y) <= 2 select new PointyHexPoint(x, y));
				Populate(builder.gameObject.AddComponent<AnimatedGrid>(), points, builder.CreateWindowedMap<PointyHexPoint>().AlignMiddleCenter(points));
				break;
			case "HexWorld":
				var hexWorld = new GameObject("HexWorld").AddComponent<HexWorld>();
				hexWorld.heightMap = ReadPgm(arguments[1]);
				Populate(hexWorld, FlatHexGrid<SpriteCell>.Hexagon(2), new FlatHexMap(new Vector2(80, 69)));
				break;
			case "RectWorld":
				var rectWorld = new GameObject("RectWorld").AddComponent<RectWorld>();
				rectWorld.heightMap = ReadPgm(arguments[1]);
				Populate(rectWorld, new Grid<SpriteCell, RectPoint>(from y in Enumerable.Range(0, 4) from x in Enumerable.Range(0, 4) select new RectPoint(x, y)),
					new RectMap(new Vector2(40, 40)));
				break;
			case "Shapes":
				PrintShape("Ring", new PointyTriOp<SpriteCell>().Ring());
				PrintShape("Chain", new PointyTriOp<SpriteCell>().Chain());
				PrintShape("ChainMail", new PointyTriOp<SpriteCell>().ChainMail());
				break;
			default:
				if (!scene.StartsWith("level"))
					throw new ArgumentException("no scene " + scene);
				Level();
				break;
		}
	}

	/// <summary>
	/// A level: the board's root and HexGrid with its prefabs, and the grid settings from the
	/// command line where they are given.
	/// </summary>
	static void Level()
	{
		var cell = Thing("Hex", new Vector3(), 100, "FlatHexEmpty");
		cell.tag = "Hex";
		var heart = Thing("Heart", new Vector3(), 100, "HexCircle");
		heart.tag = "HexHeart";
		var enemy = new GameObject("Enemy");
		enemy.AddComponent<SpriteRenderer>();
		enemy.AddComponent<Collider>().radius = 3;
		enemy.AddComponent<EnemyBehaviour>();

		var grid = new GameObject("HexGrid").AddComponent<HexGrid>();
		grid.root = new GameObject("Root");
		grid.cellPrefab = cell.AddComponent<GameCell>();
		grid.heartPrefab = heart.AddComponent<GameCell>();
		grid.enemy = enemy;
		grid.victoryScreen = new Texture2D(1, 1) { name = "VictoryScreen" };
		if (arguments.Length > 1)
			grid.gridType = arguments[1];
		if (arguments.Length > 2)
			grid.mapDensity = int.Parse(arguments[2]);
		if (arguments.Length > 3)
			grid.numColors = int.Parse(arguments[3]);
		foreach (var prefab in new[] { cell, heart, enemy })
			prefab.MakePrefab();
	}

	/// <summary>
	/// An object at position with a child "Sprite" and, for a radius above 0, a collider.
	/// </summary>
	static GameObject Thing(string name, Vector3 position, float radius, string sprite)
	{
		var thing = new GameObject(name);
		thing.transform.localPosition = position;
		var child = new GameObject("Sprite");
		child.transform.parent = thing.transform;
		child.AddComponent<SpriteRenderer>().sprite = sprite == null ? null : (Sprite)Resources.Load(sprite, typeof(Sprite));
		if (radius > 0)
			thing.AddComponent<Collider>().radius = radius;
		return thing;
	}

	/// <summary>
	/// Fills the grid with cells placed by the map under the script's object, as a grid builder
	/// would, and hands both to the script.
	/// </summary>
	static void Populate<TPoint>(GridBehaviour<TPoint> script, Grid<SpriteCell, TPoint> grid, Map<TPoint> map)
	{
		foreach (var point in grid)
		{
			var block = Thing(point.ToString(), map[point], 0, null);
			block.transform.parent = script.transform;
			grid[point] = block.AddComponent<SpriteCell>();
		}
		script.Grid = grid;
		script.Map = map.To3DXY();
		script.InitGrid();
	}

	/// <summary>
	/// A plain PGM file (P2): its grey values as a texture, the file's top row at the top.
	/// </summary>
	static Texture2D ReadPgm(string path)
	{
		var words = File.ReadAllLines(path).SelectMany(l => l.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToArray();
		if (words[0] != "P2")
			throw new InvalidDataException(path + " is not a plain PGM file (P2)");
		int width = int.Parse(words[1]), height = int.Parse(words[2]);
		float max = float.Parse(words[3]);
		var texture = new Texture2D(width, height);
		for (int i = 0; i < width * height; i++)
		{
			float grey = int.Parse(words[4 + i]) / max;
			texture.SetPixel(i % width, height - 1 - i / width, new Color(grey, grey, grey));
		}
		return texture;
	}

	static void PrintShape(string name, PointyTriShapeInfo<SpriteCell> shape)
	{
		var points = shape.Points.OrderBy(p => p.Y).ThenBy(p => p.X).ThenBy(p => p.I).ToList();
		Console.WriteLine(name + ": " + points.Count + " triangles: " + string.Join(" ", points));
	}

	/// <summary>
	/// The scene's name and time, every live object and what the last frame's GUI drew.
	/// </summary>
	static string Show()
	{
		var screen = new StringBuilder($"scene {Application.loadedLevelName} at {Time.time:0.00} s\n");
		foreach (var o in GameObject.live)
		{
			screen.Append(PathOf(o.transform) + (o.tag == "Untagged" ? "" : " [" + o.tag + "]") + " at " + o.transform.position);
			if (o.transform.localScale.x != 1 || o.transform.localScale.y != 1 || o.transform.localScale.z != 1)
				screen.Append(" scale " + o.transform.localScale);
			var sprite = o.GetComponent<SpriteRenderer>();
			if (sprite)
				screen.Append(" sprite " + (sprite.sprite ? sprite.sprite.name : "none") + " " + sprite.color + (sprite.enabled ? "" : " hidden"));
			var cell = o.GetComponent<SpriteCell>();
			if (cell && cell.HighlightOn)
				screen.Append(" highlight");
			var text = o.GetComponent<GUIText>();
			if (text)
				screen.Append(" text \"" + text.text + "\"");
			screen.Append('\n');
		}
		foreach (var line in GUI.shown)
			screen.Append("gui " + line + "\n");
		return screen.ToString();
	}

	static string PathOf(Transform transform) => transform.parent ? PathOf(transform.parent) + "/" + transform.name : transform.name;
}
