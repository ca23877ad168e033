/*
 * Holds game progress in static fields that outlive any one scene: the current level, which of 15
 * levels are done, total experience, screen size and four upgrade levels. Completing a level adds
 * its experience, marks the level done, returns to the level select scene and raises each upgrade
 * by experience thresholds. Other scripts read the upgrades for enemy speed and pierce, spawn
 * count and the shield radius around the heart.
 */
using UnityEngine;

public class ApplicationModel : MonoBehaviour {

	public static int currentLevel = 0;
	/// <summary>
	/// Indexed by level number, so only levels 0 to 14 are valid and any other index throws.
	/// </summary>
	public static bool[] levelsCompleted = new bool[15];
	public static int currentExperience = 0;
	public static int screenHeight = 640;
	public static int screenWidth = 1136;

	// Construction
	public static int shieldLevel = 0;
	public static int collectorLevel = 0;
	public static int atomizerLevel = 0;

	public static int piercerLevel = 0;


	public static void completeLevel(int levelExperience)
	{
		currentExperience += levelExperience;
		levelsCompleted[currentLevel] = true;
		Application.LoadLevel("levelSelect");

		// Thresholds are tested in rising order and each one that passes assigns its value, so
		// every upgrade ends at its highest reached step; at 1200 experience, shield is 2,
		// collector is 1 and atomizer is 1. Nothing here lowers a level.
		if (currentExperience >= 500) {
			shieldLevel = 1;
		}
		if (currentExperience >= 800) {
			collectorLevel = 1;
		}
		if (currentExperience >= 1000) {
			shieldLevel = 2;
			atomizerLevel = 1;
		}
		if (currentExperience >= 2000) {
			collectorLevel = 2;
		}
		if (currentExperience >= 2500) {
			atomizerLevel = 2;
		}
		if (currentExperience >= 3000) {
			shieldLevel = 3;
		}
		if (currentExperience >= 4000) {
			collectorLevel = 3;
		}
		if (currentExperience >= 5000) {
			shieldLevel = 4;
		}
		if (currentExperience >= 6000) {
			atomizerLevel = 3;
		}
		if (currentExperience >= 7000) {
			collectorLevel = 4;
		}
		if (currentExperience >= 7500) {
			shieldLevel = 5;
		}
		if (currentExperience >= 9000) {
			atomizerLevel = 4;
		}
		if (currentExperience >= 10500) {
			collectorLevel = 5;
		}
		if (currentExperience >= 13500) {
			atomizerLevel = 5;
		}
		if (currentExperience >= 15000) {
			piercerLevel = 1;
		}
		if (currentExperience >= 25000) {
			piercerLevel = 2;
		}
		if (currentExperience >= 45000) {
			piercerLevel = 3;
		}
		if (currentExperience >= 70000) {
			piercerLevel = 4;
		}
		if (currentExperience >= 100000) {
			piercerLevel = 5;
		}

		
	}

	public static bool isLevelComplete(int level)
	{
		return levelsCompleted[level];
	}
	
	public static void setCurrentLevel(int level)
	{
		// There is no range check here, and completeLevel later indexes levelsCompleted with this
		// value.
		currentLevel = level;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		
	}
}
