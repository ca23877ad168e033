using UnityEngine;

public class ConstructionExpUI : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// This is read once at scene start. Later experience gains show only after the scene
		// reloads.
		guiText.text =  "" + ApplicationModel.currentExperience;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
