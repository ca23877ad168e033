using UnityEngine;

public class TitleScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Any left click anywhere opens level select.
		if (Input.GetMouseButtonDown(0)) 
		{
			Application.LoadLevel("levelSelect");
		}
	}
}
