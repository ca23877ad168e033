/*
 * Uses the same height map scheme as the flat hex version, but on a square grid with 40 by 40
 * cells, and also tints each block by its height.
 */
using UnityEngine;

using Gamelogic.Grids;

[ExecuteInEditMode]
public class RectWorld : GridBehaviour<RectPoint>
{
	public Texture2D heightMap;

	public override void InitGrid()
	{
		var windowRect = new Rect(0, 0, heightMap.width, heightMap.height);
		var elevationRectMap = new RectMap(new Vector2(40, 40));
		
		var elevationMap = new ImageMap<RectPoint>(windowRect, Grid, elevationRectMap);
		
		foreach (var point in Grid)
		{
			// Flooring the mapped position gives the pixel sampled from heightMap.
			int x = Mathf.FloorToInt(elevationMap[point].x);
			int y = Mathf.FloorToInt(elevationMap[point].y);
			
			// Red in 0 to 1 gives height 0 to 4; for example, 0.25 gives 1.
			var height = heightMap.GetPixel(x, y).r * 4; 

			if (height <= 0) height = 0.01f;
		
			
			var block = Grid[point];
			
			if (block == null)
			{
				Debug.LogWarning("block is null " + point);	
				continue;
			}


			// Height, which runs from 0.01 to 4, is scaled to a blend factor between palette
			// colours 0 and 1.
			block.Color = ExampleUtils.Blend(height / 4, ExampleUtils.Colors[0], ExampleUtils.Colors[1]);
			block.transform.localScale = new Vector3(1, height, 1);
		}
	}
}
