/*
 * Runs one level. It builds a flat hex board of GameCells under root with the heart at point (0,
 * 0), then each frame checks whether every non-heart cell is full, spawns enemies on a timer,
 * shields cells near the heart and handles dragging. A press lays white underlay cells on the
 * pressed hex's neighbours and tracks the hovered hex while held; on release, the two cells swap
 * if the release hex has an underlay. Once the board is full, play stops, OnGUI shows the victory
 * screen, and after four seconds the earned experience goes to ApplicationModel.
 */
using UnityEngine;
using System;

using Tordara.Grids;
using Gamelogic;
using Gamelogic.Grids;
 
public class HexGrid : GLMonoBehaviour
{
	// Constants
	private readonly Vector2 HexDimensions = new Vector2(239, 206);

	// Configurables
	public GameCell cellPrefab;
	public GameCell heartPrefab;
	/// <summary>
	/// Size parameter for whichever shape gridType selects.
	/// </summary>
	public int mapDensity = 5;
	public GameObject root;
	public int numColors = 1;
	/// <summary>
	/// Matched both in BuildGrid and on mouse down; lower-case and capitalised names both work, and
	/// anything else gives a hexagon.
	/// </summary>
	public string gridType = "Hexagon";
	public GameObject enemy;
	public Texture victoryScreen;

	private int hexDistance = 1;	

	// Spawning
	private EnemySpawner spawner = new EnemySpawner();
	
	// Object Pointers
	private FlatHexGrid<GameCell> grid;
	private IMap3D<FlatHexPoint> map;

	
	// Drag System
	private Vector3 _initialDragPosition;
	private Vector3 _endDragPosition;
	private bool _mouseState;
	
	/// <summary>
	/// Same shape as grid, so it shares its points; it holds underlay cells only at the pressed
	/// hex's neighbours and is null when no press is in progress.
	/// </summary>
	private FlatHexGrid<GameCell> _dragPossibilites;
	private bool _protection = true;
	private bool _victory;
	/// <summary>
	/// Seconds the victory screen stays up before completeLevel is called.
	/// </summary>
	private float victoryScreenTimer = 4f;
	private int _levelExperience = 0;
	
	// Score
	private float levelTimer = 0;


	public void Start () {
		BuildGrid();
		// Ticks are truncated to int for the seed.
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
	}
	
	public void Update()
	{					
		// Runs first so that a full board stops spawning and input in this same frame.
		CheckFullGrid();

		if (_victory) {
			int minutes = (int)Mathf.Floor(levelTimer / 60);
			int seconds = Mathf.RoundToInt(levelTimer % 60);

			// Integer arithmetic: level index 2 cleared in 0:20 gives 75 + 6 * (50 / 20) = 75 + 12
			// = 87, and from 0:51 on the time bonus is 0.
			_levelExperience =  ((ApplicationModel.currentLevel+1) * 25) +  ((6 * (50/((minutes*100)+seconds))));

			// Recomputed each frame, but levelTimer no longer grows after victory, so the value
			// stays the same.
			if (victoryScreenTimer < 0) { 
				ApplicationModel.completeLevel(_levelExperience);
			} else {
				victoryScreenTimer -= Time.deltaTime;
			}

			// Nothing below runs during the victory wait, so drags and spawns stop.
			return;
		} else {
			levelTimer += Time.deltaTime;

			spawner.spawnTime -= Time.deltaTime;
			
			
			if (spawner.spawnTime < 0)
			{
				int[] signs = {-1, 1};
				// The signs pick one of four corners, and each coordinate lies 900 to 1170 from
				// the origin.
				int x = signs[UnityEngine.Random.Range(0, signs.Length)];
				int y = signs[UnityEngine.Random.Range(0, signs.Length)];
				float xrand = UnityEngine.Random.Range(1.0f, 1.3f);
				float yrand = UnityEngine.Random.Range(1.0f, 1.3f);
				
				Vector3 spawnPosition = new Vector3(900 * x * xrand, 900 * y * yrand, 0);

				// One enemy plus one per collector level, all at the same point, so collector
				// level 2 spawns three.
				for (int i = 0; i < ApplicationModel.collectorLevel; i++)
				{
					spawner.spawnEnemy(enemy, spawnPosition);
				}

				spawner.spawnEnemy(enemy, spawnPosition);
				
				// The next spawn comes between 0.2 and 1.8 seconds later.
				spawner.spawnTime = UnityEngine.Random.Range(.2f, 1.8f);  
			}
			
			
			// Hexes become protected relative to ring distance
			if (_protection) 
				ProtectHexNeighbors();
		}

		// Mouse Pressed Grid Hex
		if (Input.GetMouseButtonDown(0)) {
		
			
			// ScreenToWorld on root turns the mouse position into world space, and map turns that
			// into a hex point, which may lie off the board.
			Vector3 mousePos = root.ScreenToWorld(Input.mousePosition);
			FlatHexPoint hexOnScreen = map[mousePos];

			// Rebuilt with the same shape as in BuildGrid so the underlay can be indexed by board
			// points.
			switch (gridType) {
			
			case "hexagon":
			case "Hexagon":
				_dragPossibilites = FlatHexGrid<GameCell>.Hexagon (mapDensity);
					break;
			
			case "rectangle":
			case "Rectangle":
				_dragPossibilites = FlatHexGrid<GameCell>.Rectangle (mapDensity, mapDensity);
					break;
			
			case "diamond":
			case "Diamond":
				_dragPossibilites = FlatHexGrid<GameCell>.Diamond (mapDensity);
					break;
			
			case "triangle":
			case "Triangle":
				_dragPossibilites = FlatHexGrid<GameCell>.LeftTriangle (mapDensity);
					break;
			
			default:
				_dragPossibilites = FlatHexGrid<GameCell>.Hexagon (mapDensity);
					break;
			
			}
		
		
			// A press off the board gets no underlay, and neighbours off the board are skipped. Each
			// remaining one gets an enlarged white underlay cell.
			foreach (FlatHexPoint neigh in grid.GetAllNeighbors(hexOnScreen))	{
				if (grid.Contains(neigh) && grid.Contains(hexOnScreen)) 
				{
					GameCell cell = Instantiate (cellPrefab);

					Vector3 position = map[neigh];
					cell.transform.parent = root.transform;
					cell.transform.localScale = Vector3.one * 1.22f; //special			
					cell.transform.localPosition = position;
					
					// The first sprite renderer is put on the Underlay sorting layer at order 3.
					SpriteRenderer[] sprites = cell.GetComponentsInChildren<SpriteRenderer>();
					if (sprites[0]) {
						sprites[0].sortingOrder = 3;
						sprites[0].sortingLayerName = "Underlay";
					}				
					
					cell.Color = Color.white;
					// A non-null entry marks this neighbour as a valid drop target for the
					// release.
					_dragPossibilites [neigh] = cell;
				}
			}
			
			// Set even for a press off the board, so the end position is still tracked while the
			// button is held.
			_mouseState = true;
			
			if (grid.Contains(hexOnScreen)) 
			{
				// The heart's highlight is never toggled.
				if (!isHexHeart(hexOnScreen)) {
					grid[hexOnScreen].HighlightOn = !grid[hexOnScreen].HighlightOn;
				}

				grid[hexOnScreen].Touched = true;
				_initialDragPosition = mousePos;
			}
		
		}
		
		// Needs a prior mouse down, since that is what creates _dragPossibilites.
		if (Input.GetMouseButtonUp(0) && _dragPossibilites != null) 
		{
			_mouseState = false;

			// The press hex is recovered from the stored world position rather than from a saved
			// point.
			FlatHexPoint initialHexPoint = map[_initialDragPosition];

			if (!isHexHeart(initialHexPoint) && grid[initialHexPoint].HighlightOn )
				grid[initialHexPoint].HighlightOn = !grid[initialHexPoint].HighlightOn;

			if (grid[initialHexPoint].Touched)
				grid[initialHexPoint].Touched = !grid[initialHexPoint].Touched;

			// _endDragPosition was set by the held-mouse block on earlier frames; that block runs
			// after this one, and _mouseState is now false.
			FlatHexPoint finalHexPoint = map[_endDragPosition];
			if (grid.Contains(finalHexPoint) && grid[finalHexPoint].Touched)
				grid[finalHexPoint].Touched = !grid[finalHexPoint].Touched;

			// A swap only happens when the release hex is an on-board neighbour of the press hex.
			if (_dragPossibilites.Contains(finalHexPoint) && _dragPossibilites[finalHexPoint] != null)
			{
				// All shields are cleared before the swap, and ProtectHexNeighbors restores them
				// around the heart's new place on the next frame.
				RemoveProtection();
				SwapHexPoints(initialHexPoint, finalHexPoint);
			}	
		
			// Every underlay object is destroyed and the underlay grid dropped, so the next press
			// starts fresh.
			foreach (FlatHexPoint hexPoint in _dragPossibilites) {
				if (_dragPossibilites.Contains(hexPoint) && _dragPossibilites[hexPoint] != null) {
					DestroyImmediate (_dragPossibilites [hexPoint].gameObject);
				}
			}
			_dragPossibilites = null;
		}
		
		if (_mouseState) {
			Vector3 mousePos = root.ScreenToWorld(Input.mousePosition);
			FlatHexPoint hexOnScreen = map[mousePos];
			
			// Updated on every held frame; the release uses the last value.
			_endDragPosition = mousePos;

			if (grid.Contains(hexOnScreen)) 
				grid[hexOnScreen].Touched = true;
		}
	}


	private void ProtectHexNeighbors()
	{
		foreach (FlatHexPoint hexPoint in grid)	{
			if (grid.Contains(hexPoint)) {
				// With shield level 0 only the heart's own point qualifies; at level 2, points
				// within distance 2 of the heart are shielded as well.
				if (getHexHeart().DistanceFrom(hexPoint) <= ApplicationModel.shieldLevel)
					grid[hexPoint].Protected = true;
			}
		}
	}
	
	private void RemoveProtection()
	{
		foreach (FlatHexPoint hexPoint in grid) {
			if (grid.Contains(hexPoint) && grid[hexPoint].Protected)
				grid[hexPoint].Protected = false;
		}
	}

	/// <summary>
	/// The heart is found by its tag rather than at point (0, 0) because a swap can move it; if no
	/// cell has the tag, a random cell is returned.
	/// </summary>
	private FlatHexPoint getHexHeart()
	{
		foreach (FlatHexPoint hexPoint in grid) {
			if(isHexHeart(hexPoint))
				return hexPoint;
		}

		return grid.RandomItem();
	}

	private bool isHexHeart(FlatHexPoint hexPoint)
	{
		if (grid[hexPoint].tag == "HexHeart")
			return true;
		
		return false;
	}


	void SwapHexPoints(FlatHexPoint initialHexPoint, FlatHexPoint endHexPoint)
	{
		// Cells trade both their positions and their grid slots, so each keeps its own Full and
		// Protected state at the new point.
		GameCell initialGameCell = grid[initialHexPoint];
		GameCell endGameCell = grid[endHexPoint];
		
		Vector3 initialCellPosition = initialGameCell.transform.localPosition;
		
		initialGameCell.transform.localPosition = endGameCell.transform.localPosition;
		endGameCell.transform.localPosition = initialCellPosition;
		
		grid[initialHexPoint] = endGameCell;
		grid[endHexPoint] = initialGameCell;
	}

	/// <summary>
	/// Returns at the first non-heart cell that is not full; victory is only ever set here and is
	/// never cleared.
	/// </summary>
	private void CheckFullGrid ()
	{
		foreach (FlatHexPoint hexPoint in grid) {
			if (isHexHeart(hexPoint)) continue;
			if (!grid[hexPoint].Full) return;
		}

		_victory = true;
	}

	private void OnGUI() {
		if (_victory) {
			// The box covers the whole screen, using the sizes stored in ApplicationModel.
			GUI.Box (new Rect (0,0,ApplicationModel.screenWidth,ApplicationModel.screenHeight), victoryScreen);

			string minutes = Mathf.Floor(levelTimer / 60).ToString("00");
			// The "00" format rounds the remainder, so 125.4 seconds shows as 02:05.
			string seconds = (levelTimer % 60).ToString("00");

			int labelPositionX = ApplicationModel.screenWidth/2 - 50;
			int labelPositionY = ApplicationModel.screenHeight/2 - 50;
			
			GUIStyle text_style = new GUIStyle();
			
			text_style.fontSize = 24;
			text_style.normal.textColor = Color.white;
			
			GUI.Label (new Rect (labelPositionX, labelPositionY , 250, 100), "Level Time: " + minutes + ":" + seconds, text_style);
			GUI.Label (new Rect (labelPositionX, labelPositionY + 30, 250, 100), "Construction Experience: " + _levelExperience, text_style);
		} else {

		}
	}

	

	private void BuildGrid ()
	{
		// Clearing root first keeps a rebuild from leaving old cells behind.
		root.transform.DestroyChildren();

		// Build Grid and Map of hex polygon shapes
		switch (gridType) {
			
			case "hexagon":
			case "Hexagon":
				grid = FlatHexGrid<GameCell>.Hexagon (mapDensity);
				break;
			
			case "rectangle":
			case "Rectangle":
				grid = FlatHexGrid<GameCell>.Rectangle (mapDensity, mapDensity);
				break;
			
			case "diamond":
			case "Diamond":
				grid = FlatHexGrid<GameCell>.Diamond (mapDensity);
				break;
			
			case "triangle":
			case "Triangle":
				grid = FlatHexGrid<GameCell>.LeftTriangle (mapDensity);
				break;
			
			default:
				grid = FlatHexGrid<GameCell>.Hexagon (mapDensity);
				break;
			
		}

		// The map (also known as a renderer) knows how it should map hex grid points onto the screen.
		// We'll tell it to use XY dimensions, the center as the anchor of the hexagon, and we give it
		// two new values, width and height. Note that we've abstract away X and Y coordinates, and
		// instead use width and height, which allows for non-uniform hexagons.
		map = new FlatHexMap(HexDimensions)
			.AnchorCellMiddleCenter()
			.WithWindow(ExampleUtils.ScreenRect)
			.AlignMiddleCenter(grid)
			.To3DXY();

	
		// Put sprites in, that cleverly know how to draw themselves to the location given
		foreach (FlatHexPoint hexPoint in grid) 
		{
			GameCell cell;
				
			// Heart requires special treatment...
			if (hexPoint.X == 0 && hexPoint.Y == 0) {
				cell = Instantiate (heartPrefab);
				Vector3 position = map[hexPoint];
					
				cell.transform.parent = root.transform;
				cell.transform.localScale = Vector3.one; //special
				cell.transform.localPosition = position;
				cell.name = hexPoint.ToString();
					
			} else {
				cell = Instantiate (cellPrefab);
					
				Vector3 position = map[hexPoint];
					
				cell.transform.parent = root.transform;
				cell.transform.localScale = Vector3.one;	// xy = 1
				cell.transform.localPosition = position;
					
				// numColors picks which of the point's colouring functions indexes
				// ExampleUtils.Colors; 5 and above share one, and 0 or less falls back to
				// GetColor2_4.
				if (numColors == 1) {
					cell.Color = ExampleUtils.Colors [hexPoint.GetColor1_1 ()];
				}
				else if (numColors == 2) {
					cell.Color = ExampleUtils.Colors [hexPoint.GetColor2_2 ()];
				}
				else if (numColors == 3) {
					cell.Color = ExampleUtils.Colors [hexPoint.GetColor1_3 ()];
				}
				else if (numColors == 4) {
					cell.Color = ExampleUtils.Colors [hexPoint.GetColor2_4 ()];
				}
				else if (numColors >= 5) {
					cell.Color = ExampleUtils.Colors [hexPoint.GetColor5_5 ()];
				}
				else {
					cell.Color = ExampleUtils.Colors [hexPoint.GetColor2_4 ()];
				}
					
				// The cell is named after its point.
				cell.name = hexPoint.ToString();
					
			}
				
			
			// After the loop, each board point holds exactly one cell.
			grid [hexPoint] = cell;
		}
		
	}

	
}
