// Small working replacement of the grid library's triangle shape building, written from this
// project's calls: only the members that its scripts and its host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Gamelogic.Grids
{
	/// <summary>
	/// A triangle of a pointy triangle grid: I 0 is the upward triangle with corners (X, Y),
	/// (X + 1, Y) and (X, Y + 1), I 1 the downward one with corners (X + 1, Y), (X, Y + 1) and
	/// (X + 1, Y + 1). Corners are lattice vertices at X·(1, 0) + Y·(1/2, √3/2).
	/// </summary>
	public readonly record struct PointyTriPoint(int X, int Y, int I)
	{
		internal IEnumerable<(int x, int y)> Corners() =>
			I == 0 ? new[] { (X, Y), (X + 1, Y), (X, Y + 1) } : new[] { (X + 1, Y), (X, Y + 1), (X + 1, Y + 1) };

		public override string ToString() => $"({X}, {Y}, {I})";
	}

	/// <summary>
	/// Builds a shape left to right: each new shape joins what the group has so far by the operation
	/// last asked for (a union at first).
	/// </summary>
	public class PointyTriOp<TCell>
	{
		internal HashSet<PointyTriPoint> shape = new HashSet<PointyTriPoint>();
		Action<HashSet<PointyTriPoint>, IEnumerable<PointyTriPoint>> join = (a, b) => a.UnionWith(b);

		public PointyTriOp<TCell> BeginGroup() => new PointyTriOp<TCell>();

		/// <summary>
		/// The 6n² triangles within n steps of the vertex (0, 0).
		/// </summary>
		public PointyTriShapeInfo<TCell> Hexagon(int n) => Add(Triangles(n, (x, y) => FlatHexPoint.HexNorm(x, y) <= n));

		/// <summary>
		/// The 12n² triangles of a six-pointed star: two triangles of side 3n around the vertex (0, 0).
		/// </summary>
		public PointyTriShapeInfo<TCell> Star(int n) =>
			Add(Triangles(n, (x, y) => x >= -n && y >= -n && x + y <= n).Union(Triangles(n, (x, y) => x <= n && y <= n && x + y >= -n)));

		static IEnumerable<PointyTriPoint> Triangles(int n, Func<int, int, bool> holds) =>
			from x in Enumerable.Range(-2 * n - 1, 4 * n + 2)
			from y in Enumerable.Range(-2 * n - 1, 4 * n + 2)
			from i in new[] { 0, 1 }
			let triangle = new PointyTriPoint(x, y, i)
			where triangle.Corners().All(c => holds(c.x, c.y))
			select triangle;

		internal PointyTriShapeInfo<TCell> Add(IEnumerable<PointyTriPoint> points)
		{
			join(shape, points);
			return new PointyTriShapeInfo<TCell>(this);
		}

		internal PointyTriOp<TCell> Then(Action<HashSet<PointyTriPoint>, IEnumerable<PointyTriPoint>> operation)
		{
			join = operation;
			return this;
		}
	}

	public class PointyTriShapeInfo<TCell>
	{
		readonly PointyTriOp<TCell> op;

		internal PointyTriShapeInfo(PointyTriOp<TCell> op) { this.op = op; }

		/// <summary>
		/// The triangles of the group's shape so far.
		/// </summary>
		public IEnumerable<PointyTriPoint> Points => op.shape;

		/// <summary>
		/// Moves the group's whole shape so far.
		/// </summary>
		public PointyTriShapeInfo<TCell> Translate(int x, int y)
		{
			op.shape = new HashSet<PointyTriPoint>(op.shape.Select(p => new PointyTriPoint(p.X + x, p.Y + y, p.I)));
			return this;
		}

		public PointyTriOp<TCell> Union() => op.Then((a, b) => a.UnionWith(b));
		public PointyTriOp<TCell> Intersection() => op.Then((a, b) => a.IntersectWith(b));
		public PointyTriOp<TCell> Difference() => op.Then((a, b) => a.ExceptWith(b));

		/// <summary>
		/// Hands the group's shape to the op the group began from.
		/// </summary>
		public PointyTriShapeInfo<TCell> EndGroup(PointyTriOp<TCell> parent) => parent.Add(op.shape);
	}
}
