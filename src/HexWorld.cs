/*
 * Sets each block's height from a height map image. An image map places the grid within a
 * rectangle the size of the texture, each point's pixel red value times four becomes its y scale,
 * and null blocks are logged and skipped.
 */
using UnityEngine;

using Gamelogic.Grids;

[ExecuteInEditMode]
public class HexWorld : GridBehaviour<FlatHexPoint>
{
	public Texture2D heightMap;

	public override void InitGrid()
	{
		var windowRect = new Rect(0, 0, heightMap.width, heightMap.height);

		var elevationFlatHexMap = new FlatHexMap(new Vector2(80, 69));
		
		var elevationMap = new ImageMap<FlatHexPoint>(windowRect, Grid, elevationFlatHexMap);
		
		foreach (var point in Grid)
		{
			int x = Mathf.FloorToInt(elevationMap[point].x);
			int y = Mathf.FloorToInt(elevationMap[point].y);

			var height = heightMap.GetPixel(x, y).r * 4;

			// Zero is lifted to 0.01 so no block is scaled flat; a red value of 0.5 gives height
			// 2.
			if (height <= 0) height = 0.01f;
		
			
			var block = Grid[point];
			
			if (block == null)
			{
				Debug.LogWarning("block is null " + point);	
				continue;
			}

			block.transform.localScale = new Vector3(1, height, 1);
		}
	}
}
