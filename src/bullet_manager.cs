/*
 * Awake stores the latest instance in a static field for lookup.
 */
using UnityEngine;

public class bullet_manager : MonoBehaviour {
	public static bullet_manager Instance;
	public float bullet_damage_capacity = 10.0f;

	void Awake(){
		Instance = this;
	}
}
