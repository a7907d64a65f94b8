/*
 * Makes a light flicker. It dims toward 20% of its starting intensity for two seconds, then
 * recovers for two more. Each light starts at a random point in this cycle.
 */
using UnityEngine;

public class LightMercanie : MonoBehaviour {
	float t1;
	float t2;

	float interval = 2;
	float def_int = 1;

	float koof = 0.2f;

	// Use this for initialization
	void Start () {
		t1 = Random.value * interval;
		def_int = light.intensity;
	}
	
	// Update is called once per frame
	void Update () {
		t1 += Time.deltaTime;
		if (t1 > interval){
			if (light.intensity < def_int)light.intensity += Time.deltaTime * 3;
			t2 += Time.deltaTime;
			if (t2 > interval){
				t1 = 0;
				t2 = 0;
			}
		}else {
			if (light.intensity > def_int * koof)light.intensity -= Time.deltaTime * 3;
		}
	}
}
