/*
 * Destroys a whole obstacle prefab when this trigger touches its end marker.
 */
using UnityEngine;

public class DestroyObstacles : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D obstacle){
		if (obstacle.CompareTag ("EndOfPrefab"))
			Destroy (obstacle.transform.parent.gameObject);

	}

}
