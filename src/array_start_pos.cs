/*
 * Level flag on the env object; humanoid levels add destroy-animation messages.
 */
using UnityEngine;

public class array_start_pos : MonoBehaviour {
	public bool is_humanoid_model_level;
}
