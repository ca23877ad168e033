// Small working replacement of the grid library's points, grids and cells, written from this
// project's calls: only the members that its scripts and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
	/// <summary>
	/// A point of a flat hex grid in axial coordinates: its six neighbours are (1, 0), (0, 1),
	/// (-1, 1), (-1, 0), (0, -1) and (1, -1) away.
	/// </summary>
	public readonly record struct FlatHexPoint(int X, int Y)
	{
		public int DistanceFrom(FlatHexPoint other) => HexNorm(X - other.X, Y - other.Y);

		public int GetColor1_1() => 0;
		public int GetColor2_2() => Mod(X, 2);
		public int GetColor1_3() => Mod(X - Y, 3);
		public int GetColor2_4() => Mod(X, 2) + 2 * Mod(Y, 2);
		public int GetColor5_5() => Mod(X + 2 * Y, 5);

		internal static int HexNorm(int x, int y) => Math.Max(Math.Max(Math.Abs(x), Math.Abs(y)), Math.Abs(x + y));
		static int Mod(int a, int n) => (a % n + n) % n;
		public override string ToString() => $"({X}, {Y})";
	}

	public readonly record struct PointyHexPoint(int X, int Y)
	{
		public override string ToString() => $"({X}, {Y})";
	}

	public readonly record struct RectPoint(int X, int Y)
	{
		public override string ToString() => $"({X}, {Y})";
	}

	/// <summary>
	/// Cells at a fixed set of points, enumerated as points in the order they were given.
	/// </summary>
	public class Grid<TCell, TPoint> : IEnumerable<TPoint>
	{
		readonly List<TPoint> points;
		readonly Dictionary<TPoint, TCell> cells;

		public Grid(IEnumerable<TPoint> points)
		{
			this.points = points.ToList();
			cells = this.points.ToDictionary(p => p, p => default(TCell));
		}

		public TCell this[TPoint point]
		{
			get { return cells[point]; }
			set { cells[point] = value; }
		}

		public bool Contains(TPoint point) => cells.ContainsKey(point);
		public IEnumerator<TPoint> GetEnumerator() => points.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// Flat hex grids of the usual shapes; each holds (0, 0).
	/// </summary>
	public class FlatHexGrid<TCell> : Grid<TCell, FlatHexPoint>
	{
		FlatHexGrid(IEnumerable<FlatHexPoint> points) : base(points) { }

		static FlatHexGrid<TCell> Shape(int x0, int x1, int y0, int y1, Func<int, int, bool> holds) =>
			new FlatHexGrid<TCell>(from x in Enumerable.Range(x0, x1 - x0 + 1)
				from y in Enumerable.Range(y0, y1 - y0 + 1)
				where holds(x, y)
				select new FlatHexPoint(x, y));

		/// <summary>
		/// The points within n steps of (0, 0).
		/// </summary>
		public static FlatHexGrid<TCell> Hexagon(int n) => Shape(-n, n, -n, n, (x, y) => Math.Abs(x + y) <= n);

		/// <summary>
		/// Columns 0 to width - 1, each height hexes tall, odd columns half a hex higher.
		/// </summary>
		public static FlatHexGrid<TCell> Rectangle(int width, int height) =>
			Shape(0, width - 1, -width, height, (x, y) => y + x / 2 >= 0 && y + x / 2 < height);

		public static FlatHexGrid<TCell> Diamond(int n) => Shape(0, n - 1, 0, n - 1, (x, y) => true);

		/// <summary>
		/// Column 0 holds n hexes, each column to its left one fewer, down to a point.
		/// </summary>
		public static FlatHexGrid<TCell> LeftTriangle(int n) => Shape(1 - n, 0, 0, n - 1, (x, y) => y >= -x);

		public IEnumerable<FlatHexPoint> GetAllNeighbors(FlatHexPoint point) =>
			new[] { (1, 0), (0, 1), (-1, 1), (-1, 0), (0, -1), (1, -1) }.Select(d => new FlatHexPoint(point.X + d.Item1, point.Y + d.Item2));
	}

	public static class ExampleUtils
	{
		public static readonly Rect ScreenRect = new Rect(-568, -320, 1136, 640);

		public static readonly Color[] Colors = "e6194b 3cb44b ffe119 4363d8 f58231 911eb4 46f0f0 f032e6 bcf60c fabebe 008080 e6beff 9a6324 fffac8 800000 aaffc3"
			.Split(' ').Select(h => new Color(Convert.ToInt32(h.Substring(0, 2), 16) / 255f, Convert.ToInt32(h.Substring(2, 2), 16) / 255f, Convert.ToInt32(h.Substring(4, 2), 16) / 255f)).ToArray();

		/// <summary>
		/// From a at t = 0 to b at t = 1; t is clamped to that range.
		/// </summary>
		public static Color Blend(float t, Color a, Color b)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	/// <summary>
	/// A cell drawn by its child "Sprite".
	/// </summary>
	public class SpriteCell : GLMonoBehaviour
	{
		public Color Color
		{
			set { ((SpriteRenderer)transform.FindChild("Sprite").GetComponent(typeof(SpriteRenderer))).color = value; }
		}

		public bool HighlightOn { get; set; }

		public void Awake()
		{
		}
	}

	/// <summary>
	/// A script that works on a grid of cells that a grid builder made, with the map that placed them.
	/// </summary>
	public class GridBehaviour<TPoint> : GLMonoBehaviour
	{
		public Grid<SpriteCell, TPoint> Grid;
		public IMap3D<TPoint> Map;

		public virtual void InitGrid()
		{
		}
	}

	public abstract class CustomMapBuilder : GLMonoBehaviour
	{
		public abstract WindowedMap<TPoint> CreateWindowedMap<TPoint>();
	}
}
