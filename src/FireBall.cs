using UnityEngine;

public class FireBall : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float speed = 50;
		// Forward speed 50 with random sideways and vertical spread of up to ±25; destroyed after
		// 50 seconds.
		rigidbody.velocity = transform.forward * speed + transform.right*(Random.value-0.5f)*speed + transform.up*(Random.value-0.5f)*speed;
		Destroy(gameObject,50);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
