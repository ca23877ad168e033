/*
 * Supplies the map for pointy hex grids at a 69 by 80 cell size, chaining three animations inside
 * the screen window: a fixed 45-degree rotation, a sideways sway and a pulsing scale. Each
 * animation is given as a pair whose second function undoes the first for the same time value. Any
 * other point type gets null. The file also adds shape extensions for pointy triangle grids that
 * repeat one ring shape into a chain, and a chain into a mesh.
 */
using Gamelogic.Grids;
using UnityEngine;


[ExecuteInEditMode]
public class AnimatedGridMap : CustomMapBuilder
{
	public override WindowedMap<TPoint> CreateWindowedMap<TPoint>()
	{
		if (typeof(TPoint) == typeof(PointyHexPoint))
		{
			var map = new PointyHexMap(new Vector2(69, 80))
				.Animate(RotateForward<TPoint>, RotateBackward<TPoint>)
				.Animate(ShiftRight<TPoint>, ShiftLeft<TPoint>)
				.Animate(Grow<TPoint>, Shrink<TPoint>)
				.WithWindow(ExampleUtils.ScreenRect);


			// The cast through object is needed because the concrete map type cannot be converted
			// to a map of the generic TPoint directly.
			return (WindowedMap<TPoint>)(object)map;
		}


		else return null;
	}

	static Vector2 RotateForward<TPoint>(Vector2 x, float t)
	{
		// t is multiplied by zero, so the turn is a constant 45 degrees whatever the time.
		return x.Rotate(45 + 0 * t);
	}

	static Vector2 RotateBackward<TPoint>(Vector2 x, float t)
	{
		return x.Rotate(-45 + 0 * t);
	}

	static Vector2 ShiftRight<TPoint>(Vector2 x, float t)
	{
		// The offset swings between -75 and 75 on x, with a period of 10π, about 31.4 time units.
		return x + new Vector2(75 * Mathf.Sin(t / 5), 0);
	}

	static Vector2 ShiftLeft<TPoint>(Vector2 x, float t)
	{
		return x - new Vector2(75 * Mathf.Sin(t / 5), 0);
	}

	static Vector2 Grow<TPoint>(Vector2 x, float t)
	{
		// The factor runs from 1 to 2 and never reaches zero, so Shrink's division by the same
		// factor is always defined.
		return x * (1.5f + 0.5f * Mathf.Sin(t * 7));
	}

	static Vector2 Shrink<TPoint>(Vector2 x, float t)
	{
		return x / (1.5f + 0.5f * Mathf.Sin(t * 7));
	}
}



public static class PointyTriOpExtensions 
{
	/// <summary>
	/// Combines a hexagon, a smaller hexagon and a star with difference and intersection steps
	/// inside one group, each shape moved by its own offset.
	/// </summary>
	public static PointyTriShapeInfo<TCell> Ring<TCell>(this PointyTriOp<TCell> op) 
	{
		return op.BeginGroup()
		.Hexagon(4).Translate(-2, -2).Difference()
		.Hexagon(2).Translate(-5, 4).Intersection()
		.Star(3).Translate(0, 3)
		.EndGroup(op);
	}
	public static PointyTriShapeInfo<TCell> Chain<TCell>(this PointyTriOp<TCell> op) 
	{
		// Six rings joined by union, the first five each translated by (8, -4).
		return op.BeginGroup()
		.Ring().Translate(8, -4).Union()
		.Ring().Translate(8, -4).Union()
		.Ring().Translate(8, -4).Union()
		.Ring().Translate(8, -4).Union()
		.Ring().Translate(8, -4).Union()
		.Ring()
		.EndGroup(op);
	}
	public static PointyTriShapeInfo<TCell> ChainMail<TCell>(this PointyTriOp<TCell> op) 
	{
		// Five chains joined by union, the first four each translated by (0, 4).
		return op.BeginGroup()
		.Chain().Translate(0, 4).Union()
		.Chain().Translate(0, 4).Union()
		.Chain().Translate(0, 4).Union()
		.Chain().Translate(0, 4).Union()
		.Chain()
		.EndGroup(op);
	}
}
