/*
 * Moves an enemy toward a target across the board and changes the hexes it touches, taking its
 * speed and pierce count from the upgrade levels.
 */
using UnityEngine;
using Tordara.Grids;

public class EnemyBehaviour : MonoBehaviour {

	public float speed = 3.3f;
	private float moveStep = .5f;
	
	Vector3 targetPos;
	int pierce = 0;

	void Start() 
	{

		// Each atomizer level adds 0.8 per frame, so at level 5 speed is 7.3.
		speed += .8f * ApplicationModel.atomizerLevel;
		pierce += ApplicationModel.piercerLevel * 20;

		// The target is the spawn point mirrored vertically, with x scaled by a random factor in
		// [-1, 1].
		targetPos = new Vector3(this.transform.localPosition.x * Random.Range(-1.0F,1.0F), this.transform.localPosition.y * -1,0);

	}

	void Update() 
	{
		Vector3 dir = (targetPos - transform.position).normalized;
		// The step is capped at the remaining distance so the enemy never overshoots; it is
		// applied per frame and is not scaled by frame time.
		transform.localPosition += Mathf.Min(speed, Vector3.Distance(transform.localPosition, targetPos)) * dir;

		moveStep -= Time.deltaTime;

		if (moveStep < 0) {
			moveStep = .5f;
		}

		if (Vector3.Distance(transform.localPosition, targetPos) <= 3) 
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerStay(Collider other) {

		if (other.tag == "Hex") 
		{
			GameCell cell = other.GetComponent<GameCell>();

			Debug.Log(cell.Touched);

			// Empty cells become full; full cells become empty only when unprotected.
			if (cell.Full== false) {
				cell.Full = !cell.Full;
			} else if (cell.Protected == false && cell.Full == true) {
				cell.Full = !cell.Full;
			}

			// OnTriggerStay fires on every physics step of an overlap, so pierce counts steps
			// rather than distinct hexes; at piercer level 1 the enemy survives 20 contact steps
			// and is destroyed on the 21st.
			if (pierce == 0) {
				Destroy(gameObject);
			} else {
				pierce--;
			}
		}

		else if (other.tag == "HexHeart")
			{
			Destroy(gameObject);
		}
	}
}
