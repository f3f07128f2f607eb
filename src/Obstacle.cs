using UnityEngine;

public class Obstacle : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves at the shared game speed and returns to the pool past x -660.
		transform.localPosition += new Vector3(Game.speed,0,0);
		
		if (transform.localPosition.x < -660)
		{
			GameObjectPool.Recycle(gameObject);
		}
	}
}
