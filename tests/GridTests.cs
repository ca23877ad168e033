/*
 * Checks three grid examples: an animated map whose cells sit at mapped positions that map back to
 * their points, height-map worlds built from a PGM file, and triangle-grid shapes composed by
 * shifting a ring.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

public class GridTests
{
	[Fact]
	public void AnimatedGridCellsFollowTheAnimatedMap()
	{
		Program.Start("AnimatedGrid");
		Program.Do("wait 3");
		var grid = GameTests.Live<AnimatedGrid>().Single();
		Assert.Equal(19, grid.Grid.Count());
		foreach (var point in grid.Grid)
		{
			Assert.Equal(grid.Map[point], grid.Grid[point].transform.localPosition);
			Assert.Equal(point, grid.Map[grid.Map[point]]);
		}
	}

	[Theory]
	[InlineData("HexWorld")]
	[InlineData("RectWorld")]
	public void WorldBlocksRiseWithTheHeightMapsRedChannel(string scene)
	{
		var file = Path.GetTempFileName();
		// A 4 by 2 plain PGM whose left two columns are 0 and right two 255; white blocks get
		// height 4, black ones 0.01.
		File.WriteAllText(file, "P2\n# left half black, right half white\n4 2\n255\n0 0 255 255\n0 0 255 255\n");
		Program.Start(scene, file);
		var blocks = GameTests.Live<SpriteCell>();
		float middle = (blocks.Min(b => b.transform.position.x) + blocks.Max(b => b.transform.position.x)) / 2;
		foreach (var block in blocks)
		{
			bool white = block.transform.position.x >= middle;
			Assert.Equal(white ? 4 : 0.01f, block.transform.localScale.y);
			if (scene == "RectWorld")
				Assert.Equal(ExampleUtils.Blend(white ? 1 : 0.0025f, ExampleUtils.Colors[0], ExampleUtils.Colors[1]),
					block.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color);
		}
	}

	/// <summary>
	/// Unions copies of shape moved by k times (x, y) for k from 0 to copies - 1; with 6, 8 and -4
	/// the offsets run from (0, 0) and (8, -4) to (40, -20).
	/// </summary>
	static HashSet<PointyTriPoint> Shifted(IEnumerable<PointyTriPoint> shape, int copies, int x, int y) =>
		Enumerable.Range(0, copies).SelectMany(k => shape.Select(p => new PointyTriPoint(p.X + k * x, p.Y + k * y, p.I))).ToHashSet();

	[Fact]
	public void ChainsAreShiftedRingsAndChainMailShiftedChains()
	{
		var ring = new PointyTriOp<SpriteCell>().Ring().Points.ToList();
		Assert.NotEmpty(ring);
		var chain = new PointyTriOp<SpriteCell>().Chain().Points.ToList();
		Assert.True(Shifted(ring, 6, 8, -4).SetEquals(chain));
		Assert.True(Shifted(chain, 5, 0, 4).SetEquals(new PointyTriOp<SpriteCell>().ChainMail().Points));
	}
}
