/*
 * On-screen joystick. Nonzero keyboard or gamepad axes push the Stick child away from its rest
 * point. Otherwise, a touch that lands near the stick grabs it and is tracked by finger id until
 * lifted. The stick is clamped to radius_pixels from rest, and the two Get methods read the offset
 * back as values in -1..1.
 */
using UnityEngine;

public class DzJoystick : MonoBehaviour {
	private int fingerId;
	private bool is_on;
	private Vector3 def_pos = new Vector3(0.3f,0.3f,0);
	public  float radius_pixels = 100;

	// Use this for initialization
	void Start () {
		// Replaces the field default with the Stick's scene position, which later calls treat as a
		// viewport point.
		def_pos = transform.FindChild("Stick").position;
	}
	
	// Update is called once per frame
	void Update () {
		if (Camera.main == null) return;
		Vector3 vec = Vector3.zero;
		vec.y = Input.GetAxis("Vertical");
		vec.x = Input.GetAxis("Horizontal");
		if (vec != Vector3.zero){
			SetStickPos(Camera.main.ViewportToScreenPoint(def_pos) + vec*radius_pixels);
		}else{
			if (Input.touchCount > 0){
				
				bool is_pos = false;
				
				foreach (var touch in Input.touches){
					vec = new Vector3(touch.position.x,touch.position.y,0);
					if (!is_on){
						// The grab area is twice the movement radius, so with 100 px a touch up to
						// 199 px away captures the stick.
						if ((vec - Camera.main.ViewportToScreenPoint(def_pos)).magnitude < radius_pixels * 2){
							fingerId = touch.fingerId;
							is_pos = true;
							SetStickPos(vec);
							is_on = true;
						}
					}else{
						if (touch.fingerId == fingerId){
							SetStickPos(vec);
							is_pos = true;
						}
					}
				}
				
				// No touch matched the held finger this frame, so the stick is released and snaps
				// back to rest.
				if (is_on && !is_pos){
					is_on = false;
				}
				
				if (!is_on) transform.FindChild("Stick").position = def_pos;
				
			}else{
				is_on = false;
				transform.FindChild("Stick").position = def_pos;
			}
		}
	}
	
	void SetStickPos(Vector3 screen_pos){
		if ((Camera.main.ViewportToScreenPoint(def_pos)  - screen_pos).magnitude < radius_pixels){
			transform.FindChild("Stick").position = Camera.main.ScreenToViewportPoint(screen_pos);
		}else{
			// Past the radius, the direction is kept but the distance is capped. For example, a
			// touch 300 px right of rest puts the stick 100 px right.
			transform.FindChild("Stick").position = Camera.main.ScreenToViewportPoint(Camera.main.ViewportToScreenPoint(def_pos) + (screen_pos - Camera.main.ViewportToScreenPoint(def_pos)).normalized*radius_pixels);
		}
	}
	
	public float GetHorizontalAxis(){
		if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).x / radius_pixels > 1) return 1;
		if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).x / radius_pixels < -1) return -1;
		return Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).x / radius_pixels;
	}
	
	public float GetVerticalAxis(){
		if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).y / radius_pixels > 1) return 1;
		if (Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).y / radius_pixels < -1) return -1;
		return Camera.main.ViewportToScreenPoint(transform.FindChild("Stick").position - def_pos).y / radius_pixels;
	}
}
