/*
 * Plays voice-over clips for other objects, which find it through the "interactive_sound" tag it
 * gives itself in Awake. Every public method returns early when GameManager1.isSoundMute is set.
 * Clips go out three ways: generic_player plays a clip or holds one clip for later if the source
 * is busy, dont_waste_bullet and golden_shot are dropped while the source is busy, and the rest
 * play at once over whatever is sounding. Plays that use generic_vol get a 0.3 volume scale, and
 * the others play at full volume.
 */
using UnityEngine;
using System.Collections;

public class interactive_sound_player : MonoBehaviour {
	 
	public AudioSource audio_player;
	public AudioClip[] mans_left;
	public AudioClip dont_waste_bullet;
	public AudioClip golden_bullet;
	public AudioClip head_shot;
	public AudioClip[] kill_them_all;
	public AudioClip looser;

	public AudioClip[] 	mission_accom;	
	public AudioClip open_fire;
	public AudioClip random_military_sound;
	public AudioClip request_air_support;
	public AudioClip shoot_for_head;
	public AudioClip try_again;
	public AudioClip try_some_time;
	public AudioClip under_heavy_fire;
	public AudioClip you_are_notgood;
	public AudioClip you_not_forjob;
	public AudioClip you_are_spotted;
	public AudioClip[] generic_mission_fail;
	public AudioClip tick_final_click;

	private float generic_vol = 0.3f;

	private bool is_queued = false;
	private AudioClip queued_clip;
	private AudioClip current_clip;
	
	void Awake() {
		gameObject.tag = "interactive_sound";   
	}
	
	void Start () {
		// Replaces any AudioSource assigned in the inspector with the one on this object.
		audio_player = GetComponent<AudioSource>();
	}

	public void play_mans_left(int no){
		if(GameManager1.isSoundMute) return;
		
		// Only the upper bound and a null slot are checked, and a bad index just prints a message
		// and plays nothing.
		if(no < mans_left.Length && mans_left[no] != null){
			audio_player.PlayOneShot(mans_left[no],generic_vol);
		}
		else{
			print("check mans left array! there is a problem");
		}
	}

	public void play_tick_at_final(){
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(tick_final_click,1.0f);
	}

	public void play_looser(){
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(looser,1.0f);
	}
	
	public void play_mission_accomplished(){
		if(GameManager1.isSoundMute) return;
		// Random.Range with integers excludes the maximum, so the index spans the whole array, and
		// the array must not be empty.
		audio_player.PlayOneShot(mission_accom[Random.Range(0,mission_accom.Length)],generic_vol);
	}
	
	public void play_open_fire(){		
		generic_player(open_fire);
	}
	
	public void play_random_military_sound(){
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(random_military_sound,1.0f);
	}
	
	public void play_request_air_support(){
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(request_air_support,1.0f);
	}

	public void play_under_heavyfire(){
		// Queues or plays the "not for job" line first, then plays the heavy-fire clip over it at
		// full volume.
		generic_player(you_not_forjob);
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(under_heavy_fire,1.0f);
	}
	
	public void play_generic_mission_fail(){
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(generic_mission_fail[Random.Range(0,generic_mission_fail.Length)],generic_vol);
	}
	
	public void generic_player(AudioClip sound_clip)
	{
		if(GameManager1.isSoundMute) return;
		// Only one clip is held at a time, and while one is queued a further call falls through
		// and plays immediately.
		if(audio_player.isPlaying && !is_queued)
		{
			is_queued = true;
			queued_clip = sound_clip;
			// Waits the full length of the last generic clip (none yet: no wait), not its remaining time.
			// WaitForSeconds uses scaled time, so at timeScale 0.5 the wait doubles.
			StartCoroutine(play_queued(current_clip != null ? current_clip.length : 0.0f));
		}
		else
		{
			current_clip = sound_clip;
			audio_player.PlayOneShot(sound_clip,generic_vol);
		}
	}
	
	IEnumerator play_queued(float time_to_wait){
		yield return new WaitForSeconds(time_to_wait);
		is_queued = false;
		// Recorded as current so that the next queued clip waits for this clip's length.
		current_clip = queued_clip;
		audio_player.PlayOneShot(queued_clip,generic_vol);
	}
	
	public void play_youare_notforjob(){
		generic_player(you_not_forjob);
	}
	
	public void play_you_spotted(){
		generic_player(you_are_spotted);
	}
	
	public void play_youare_notgood(){
		generic_player(you_are_notgood);
	}
	
	public void play_dont_waste_bullet(){
		if(GameManager1.isSoundMute || audio_player.isPlaying) return;
		audio_player.PlayOneShot(dont_waste_bullet,generic_vol);
	}
	
	public void play_golden_shot(){
		// Skipped rather than queued while the source is playing.
		if(GameManager1.isSoundMute || audio_player.isPlaying) return;
		audio_player.PlayOneShot(golden_bullet,generic_vol);
	}
	
	public void play_head_shot(){
		generic_player(head_shot);
	}
	
	public void play_kill_them_all(){
		if(GameManager1.isSoundMute) return;
		audio_player.PlayOneShot(kill_them_all[Random.Range(0,kill_them_all.Length)],generic_vol);
	}
	
	public void play_shoot_for_head(){
		generic_player(shoot_for_head);
	}
	
	public void play_try_again(){	
		generic_player(try_again);
	}
	
	public void try_some_othertime(){
		generic_player(try_some_time);
	}
}
