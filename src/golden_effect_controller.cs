/*
 * Drives a slow-motion "golden bullet" that flies in a straight line from its spawn point to a
 * target while a camera animation plays, then reports the hit and destroys itself. Callers set the
 * target, struck object and score, then call start_moving, and Update does nothing until then.
 * Progress along the path is a 0..1 lerp factor whose rate depends on the camera clip length and
 * speeds up once the clip passes 65%. The static is_simple_golden_bullet picks the "simple" clip
 * instead of "part1".
 */
using UnityEngine; 
 
public class golden_effect_controller : MonoBehaviour {
	public static bool is_golden_bullet;
	public static bool is_simple_golden_bullet = false;
	
	public GameObject cam_object;
	public GameObject particles,bullet_impact;
	private Vector3 final_target;
	private GameObject final_gb;
	private bool start_movement;
	private GameObject zoom_panel;
	private int final_score_to_add;
	private Animation cam_anim;
	
	private float speed_lerper;
	private Vector3 start_position;
	private float lenght;
	private float speed_of_bullet = 200.0f;
	private float bullet_damage_value = 10.0f;
	private float time_of_lerper = 0.25f;
	private float increase_speed;
	private bool once;
	private string temp_anim_name;

	/// <summary>
	/// Slow motion begins as soon as the object exists, before start_moving is called.
	/// </summary>
	void Awake(){				 			
		Time.timeScale = 0.5f;
		is_golden_bullet = true;
	}

	void Start() {
		
		if(is_simple_golden_bullet){
			speed_of_bullet = 1.0f;
		}else{
			speed_of_bullet = 8.0f;
			GetComponentInChildren<rotate>().enabled = false;
			}//rotator.
	
		if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
		GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("play_golden_shot");
		
		cam_anim = cam_object.GetComponent<Animation>();
		
		if(is_simple_golden_bullet)
		temp_anim_name = "simple";
		else
		temp_anim_name = "part1";
		
		// Example: a 2 s clip gives increase_speed 0.2 and time_of_lerper 1, so a full path first
		// takes 1 s of scaled time and later 0.2 s.
		time_of_lerper = cam_anim[temp_anim_name].length;
		increase_speed = time_of_lerper * 0.1f;
		
		time_of_lerper *= 0.5f;
		cam_anim[temp_anim_name].speed = 3.0f;
			
		start_position = transform.position;
		
		lenght = cam_anim[temp_anim_name].length;
	}
	
	void Update() {
	
	// A paused game or a bullet not yet launched leaves everything frozen.
	if(Time.timeScale <= 0.0f || !start_movement)
	return;
	
		if(cam_anim[temp_anim_name].normalizedTime >= 0.25f && !once){
			particles.SetActive(true);
			if(cam_anim[temp_anim_name].normalizedTime >= 0.55f){
				GetComponentInChildren<rotate>().enabled = true;
				GetComponentInChildren<Animator> ().enabled = false;
			}//rotator.
			
			if(cam_anim[temp_anim_name].normalizedTime >= 0.65f){
				once = true;
				
				cam_object.transform.parent = null;
				cam_object.GetComponent<Animation>().Stop();
				// From here the lerp factor grows five times faster (0.1 instead of 0.5 of the
				// clip length), so the flight finishes quickly.
				time_of_lerper = increase_speed;
			}
		}
		
		speed_lerper += (Time.deltaTime / time_of_lerper);
		
		Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.5f, 10.0f * Time.deltaTime);
			
		// Vector3.Lerp clamps the factor, so once it passes 1 the bullet sits on the target.
		transform.position = Vector3.Lerp(start_position, final_target, speed_lerper);
		
		// With no struck object set, the bullet stays at the target and is never destroyed.
		if(speed_lerper >= 1.0f){
			if(final_gb != null)
				manipulate_final_effect();
		}
	}
	
	public void set_final_target(Vector3 target_to_set){
		final_target = target_to_set;
		transform.LookAt(final_target);
	}
	
	public void set_final_gb(GameObject gb_to_set){
		// A null argument keeps any object set earlier.
		if(gb_to_set != null)
		final_gb = gb_to_set;
	}
	
	public void set_final_score(int score){
		final_score_to_add = score;
	}
	
	public void manipulate_final_effect(){
		if(final_gb.tag == "shooting_target"){
			bullet_damage_value = bullet_manager.Instance.bullet_damage_capacity;
			final_gb.SendMessage("bullet_hit_score",final_score_to_add);
		}
		Time.timeScale = 1.0f;
		
		gameObject.SendMessage("play_hit_sound");
		
		// Hands the camera back through start_backing, passing this bullet.
		stop_cam_nullparent();
		if(GameObject.FindGameObjectWithTag("ingamegui") != null)
			GameObject.FindGameObjectWithTag("ingamegui").SendMessage("check_again_remaining_targets");
			// Runs whether or not the GUI object was found, and OnDestroy then notifies the gun.
			Destroy(gameObject);
	}
	
	void OnDestroy(){
		if(GameObject.FindGameObjectWithTag("gun") != null){
			GameObject.FindGameObjectWithTag("gun").SendMessage("make_bullet_effect");
			
			if(GameObject.FindGameObjectWithTag("env") != null && final_gb != null)
			if(GameObject.FindGameObjectWithTag("env").
			GetComponent<array_start_pos>().is_humanoid_model_level)
			final_gb.SendMessageUpwards("destroy_anim_start",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void start_moving(){
		start_movement = true;
		
		Time.timeScale = 0.5f;
		
		start_cam_animation();
	}
	
	public void start_cam_animation(){
		cam_anim = cam_object.GetComponent<Animation>();
	
		if(is_simple_golden_bullet)
		temp_anim_name = "simple";
		else
		temp_anim_name = "part1";
		
		cam_anim.CrossFade(temp_anim_name, 0.01f);
	}
	
	public void stop_cam_nullparent(){
		cam_object.transform.parent = null;
		cam_object.GetComponent<Animation>().Stop();
		cam_object.SendMessage("start_backing",gameObject);
	}
}
