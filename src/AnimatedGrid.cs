/*
 * Every frame, in the editor too, this moves each grid cell to the position Map gives its point.
 */
using Gamelogic.Grids;
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedGrid : GridBehaviour<PointyHexPoint>
{
	public void Update()
	{
		Animate();
	}

	public void Animate()
	{
        foreach (var point in Grid)
        {
			Grid[point].transform.localPosition = Map[point];
        }
	}
}
