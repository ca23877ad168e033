using UnityEngine;

public class Health : MonoBehaviour {

	public int health = 100;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// The check is strictly below zero, so health at exactly 0 survives.
		if (health < 0)
			Die();
	}

	public void takeDamage(int damage)
	{
		health -= damage;
	}

	public void Die()
	{
		Destroy(gameObject);
	}

}
