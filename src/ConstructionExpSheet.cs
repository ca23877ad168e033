/*
 * Hides the sheet at start, then each click on this object toggles its visibility.
 */
using UnityEngine;

public class ConstructionExpSheet : MonoBehaviour {
	
	public GameObject expSheet;

	// Use this for initialization
	void Start () {
	
		expSheet.renderer.enabled = false;

	}

	void OnMouseDown() 
	{
		expSheet.renderer.enabled = !expSheet.renderer.enabled;
	}
}
