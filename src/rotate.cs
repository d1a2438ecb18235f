/*
 * Spins its object about z at rotate_speed degrees per scaled second.
 */
using UnityEngine;

public class rotate : MonoBehaviour {
	public float rotate_speed = 360.0f;

	void Update(){
		transform.Rotate(0.0f, 0.0f, rotate_speed * Time.deltaTime);
	}
}
