// Small working replacement of the grid library's maps, written from this project's calls: only the
// members that its scripts and its host call. A map gives each point's world position (the
// middle of its cell) and each world position's nearest point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
	public interface IMap3D<TPoint>
	{
		Vector3 this[TPoint point] { get; }
		TPoint this[Vector3 position] { get; }
	}

	public abstract class Map<TPoint> : IMap3D<TPoint>
	{
		public abstract Vector2 this[TPoint point] { get; }
		public abstract TPoint this[Vector2 position] { get; }

		Vector3 IMap3D<TPoint>.this[TPoint point] => this[point];
		TPoint IMap3D<TPoint>.this[Vector3 position] => this[(Vector2)position];

		public Map<TPoint> AnchorCellMiddleCenter() => this;

		/// <summary>
		/// Moves every position by forward at the current time; inverse must undo it.
		/// </summary>
		public Map<TPoint> Animate(Func<Vector2, float, Vector2> forward, Func<Vector2, float, Vector2> inverse) =>
			new AnimatedMap<TPoint>(this, forward, inverse);

		public WindowedMap<TPoint> WithWindow(Rect window) => new WindowedMap<TPoint>(this, window);

		/// <summary>
		/// World positions in the XY plane, z 0.
		/// </summary>
		public IMap3D<TPoint> To3DXY() => this;

		internal (Vector2 min, Vector2 max) Bounds(IEnumerable<TPoint> points)
		{
			var positions = points.Select(p => this[p]).ToList();
			return (new Vector2(positions.Min(p => p.x), positions.Min(p => p.y)), new Vector2(positions.Max(p => p.x), positions.Max(p => p.y)));
		}

		/// <summary>
		/// The hex nearest to fractional axial coordinates.
		/// </summary>
		internal static (int x, int y) RoundHex(float x, float y)
		{
			int rx = (int)Math.Round(x), ry = (int)Math.Round(y), rz = (int)Math.Round(-x - y);
			float dx = Math.Abs(rx - x), dy = Math.Abs(ry - y), dz = Math.Abs(rz + x + y);
			if (dx > dy && dx > dz)
				rx = -ry - rz;
			else if (dy > dz)
				ry = -rx - rz;
			return (rx, ry);
		}
	}

	/// <summary>
	/// Flat hexes cellSize.x wide and cellSize.y high; (0, 0) at the origin.
	/// </summary>
	public class FlatHexMap : Map<FlatHexPoint>
	{
		readonly Vector2 size;

		public FlatHexMap(Vector2 cellSize) { size = cellSize; }

		public override Vector2 this[FlatHexPoint point] => new Vector2(0.75f * size.x * point.X, size.y * (point.Y + point.X / 2f));

		public override FlatHexPoint this[Vector2 position]
		{
			get
			{
				float x = position.x / (0.75f * size.x);
				var (rx, ry) = RoundHex(x, position.y / size.y - x / 2);
				return new FlatHexPoint(rx, ry);
			}
		}
	}

	/// <summary>
	/// Pointy hexes cellSize.x wide and cellSize.y high; (0, 0) at the origin.
	/// </summary>
	public class PointyHexMap : Map<PointyHexPoint>
	{
		readonly Vector2 size;

		public PointyHexMap(Vector2 cellSize) { size = cellSize; }

		public override Vector2 this[PointyHexPoint point] => new Vector2(size.x * (point.X + point.Y / 2f), 0.75f * size.y * point.Y);

		public override PointyHexPoint this[Vector2 position]
		{
			get
			{
				float y = position.y / (0.75f * size.y);
				var (rx, ry) = RoundHex(position.x / size.x - y / 2, y);
				return new PointyHexPoint(rx, ry);
			}
		}
	}

	public class RectMap : Map<RectPoint>
	{
		readonly Vector2 size;

		public RectMap(Vector2 cellSize) { size = cellSize; }

		public override Vector2 this[RectPoint point] => new Vector2(size.x * point.X, size.y * point.Y);
		public override RectPoint this[Vector2 position] => new RectPoint((int)Math.Round(position.x / size.x), (int)Math.Round(position.y / size.y));
	}

	public class AnimatedMap<TPoint> : Map<TPoint>
	{
		readonly Map<TPoint> map;
		readonly Func<Vector2, float, Vector2> forward, inverse;

		public AnimatedMap(Map<TPoint> map, Func<Vector2, float, Vector2> forward, Func<Vector2, float, Vector2> inverse)
		{
			this.map = map;
			this.forward = forward;
			this.inverse = inverse;
		}

		public override Vector2 this[TPoint point] => forward(map[point], Time.time);
		public override TPoint this[Vector2 position] => map[inverse(position, Time.time)];
	}

	/// <summary>
	/// A map placed in a window of the world: the grid's origin at the window's corner until aligned.
	/// </summary>
	public class WindowedMap<TPoint> : Map<TPoint>
	{
		readonly Map<TPoint> map;
		readonly Rect window;
		Vector2 offset;

		public WindowedMap(Map<TPoint> map, Rect window)
		{
			this.map = map;
			this.window = window;
			offset = new Vector2(window.x, window.y);
		}

		public override Vector2 this[TPoint point] => map[point] + offset;
		public override TPoint this[Vector2 position] => map[position - offset];

		/// <summary>
		/// Puts the middle of the grid's cells on the middle of the window.
		/// </summary>
		public WindowedMap<TPoint> AlignMiddleCenter(IEnumerable<TPoint> grid)
		{
			var (min, max) = map.Bounds(grid);
			offset = new Vector2(window.x + window.width / 2, window.y + window.height / 2) - (min + max) / 2;
			return this;
		}
	}

	/// <summary>
	/// Scales a map's positions so that the grid's cells span the rect.
	/// </summary>
	public class ImageMap<TPoint> : Map<TPoint>
	{
		readonly Map<TPoint> map;
		readonly Rect rect;
		readonly Vector2 min, scale;

		public ImageMap(Rect rect, IEnumerable<TPoint> grid, Map<TPoint> map)
		{
			this.map = map;
			this.rect = rect;
			Vector2 max;
			(min, max) = map.Bounds(grid);
			scale = new Vector2(max.x > min.x ? rect.width / (max.x - min.x) : 0, max.y > min.y ? rect.height / (max.y - min.y) : 0);
		}

		public override Vector2 this[TPoint point]
		{
			get
			{
				var position = map[point] - min;
				return new Vector2(rect.x + position.x * scale.x, rect.y + position.y * scale.y);
			}
		}

		public override TPoint this[Vector2 position] =>
			map[new Vector2(min.x + (position.x - rect.x) / scale.x, min.y + (position.y - rect.y) / scale.y)];
	}

	public static class VectorExtensions
	{
		public static Vector2 Rotate(this Vector2 v, float degrees)
		{
			double a = degrees * Math.PI / 180;
			return new Vector2((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)));
		}
	}
}
