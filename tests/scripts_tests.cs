using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in has one scene and one clock.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Receives the messages that go to other scripts of the game.
public class recorder : MonoBehaviour {
	public static List<string> log = new List<string>();
	void bullet_hit_score(int score) => log.Add("bullet_hit_score " + score);
	void start_backing(GameObject bullet) => log.Add("start_backing " + bullet.name);
	void check_again_remaining_targets() => log.Add("check_again_remaining_targets");
	void make_bullet_effect() => log.Add("make_bullet_effect");
	void destroy_anim_start() => log.Add("destroy_anim_start " + gameObject.name);
}

public class voice_tests {
	/// <summary>
	/// One-second clips: a step of 1 s counts one down to zero, which ends it.
	/// </summary>
	public static AudioClip clip(string name) => new AudioClip { name = name, length = 1f };

	public static interactive_sound_player build_voice() {
		Engine.Clear();
		GameManager1.isSoundMute = false;
		GameObject o = new GameObject("voice");
		o.AddComponent<AudioSource>();
		interactive_sound_player voice = o.AddComponent<interactive_sound_player>();
		voice.golden_bullet = clip("golden_bullet");
		voice.head_shot = clip("head_shot");
		voice.open_fire = clip("open_fire");
		voice.looser = clip("looser");
		// The second slot is left null; the slot test relies on it.
		voice.mans_left = new[] { clip("one_left"), null };
		voice.kill_them_all = new[] { clip("kill_them_all") };
		Engine.Step(0f);
		return voice;
	}

	static List<string> played(interactive_sound_player voice) => voice.audio_player.played.ConvertAll(c => c.name);

	[Fact]
	public void generic_cue_waits_for_the_playing_one_in_scaled_time() {
		interactive_sound_player voice = build_voice();
		// At half speed Step(1.5f) adds only 0.75 s of scaled time, short of the 1 s clip, so
		// open_fire still waits; Step(0.5f) brings it to 1 s and open_fire plays third.
		Time.timeScale = 0.5f;
		voice.play_head_shot();
		voice.play_open_fire();
		voice.play_head_shot();
		Engine.Step(1.5f);
		Assert.Equal(new[] { "head_shot", "head_shot" }, played(voice));
		Engine.Step(0.5f);
		Assert.Equal("open_fire", played(voice)[2]);
	}

	[Fact]
	public void generic_cue_after_a_direct_cue_is_not_lost() {
		interactive_sound_player voice = build_voice();
		voice.play_golden_shot();
		voice.play_head_shot();
		// A zero-length frame is enough for head_shot to follow golden_bullet.
		Engine.Step(0f);
		Assert.Equal(new[] { "golden_bullet", "head_shot" }, played(voice));
	}

	[Fact]
	public void golden_shot_cue_is_dropped_while_something_plays() {
		interactive_sound_player voice = build_voice();
		voice.play_head_shot();
		voice.play_golden_shot();
		// A 1 s step ends the one-second head_shot clip, so the second golden shot is no longer
		// dropped.
		Engine.Step(1f);
		voice.play_golden_shot();
		Assert.Equal(new[] { "head_shot", "golden_bullet" }, played(voice));
	}

	[Fact]
	public void mans_left_plays_only_a_filled_slot() {
		interactive_sound_player voice = build_voice();
		// Counts 2 and 1 play nothing; 0 plays one_left, the only filled slot.
		voice.play_mans_left(2);
		voice.play_mans_left(1);
		Assert.Empty(played(voice));
		voice.play_mans_left(0);
		Assert.Equal(new[] { "one_left" }, played(voice));
	}

	[Fact]
	public void mute_silences_every_kind_of_cue() {
		interactive_sound_player voice = build_voice();
		GameManager1.isSoundMute = true;
		voice.play_looser();
		voice.play_kill_them_all();
		voice.play_mans_left(0);
		voice.play_head_shot();
		voice.play_golden_shot();
		Assert.Empty(played(voice));
	}
}

public class golden_shot_tests {
	GameObject bullet, target, camera, particles;
	golden_effect_controller shot;
	interactive_sound_player voice;
	rotate spin;
	Animator animator;

	static GameObject receiver(string name, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.AddComponent<recorder>();
		return o;
	}

	void build(bool simple = false, bool humanoid = false) {
		voice = voice_tests.build_voice();
		recorder.log.Clear();
		// The flag is static, so each build sets it rather than keeping the previous test's value.
		golden_effect_controller.is_simple_golden_bullet = simple;
		new GameObject("bullet_manager").AddComponent<bullet_manager>();
		receiver("gun", "gun");
		receiver("ingamegui", "ingamegui");
		new GameObject("env") { tag = "env" }.AddComponent<array_start_pos>().is_humanoid_model_level = humanoid;
		target = receiver("target", "shooting_target");
		// Parenting the target to enemy lets an upward message from the target log on both, target
		// first, as the humanoid case expects.
		target.transform.parent = receiver("enemy").transform;
		target.transform.position = new Vector3(0f, 2f, 10f);
		camera = receiver("camera");
		// The clip name follows the mode; the stub's CrossFade indexes its dictionary and would
		// throw on a name not added.
		camera.AddComponent<Animation>().AddClip(new AnimationClip { length = 2f }, simple ? "simple" : "part1");
		bullet = new GameObject("bullet");
		camera.transform.parent = bullet.transform;
		GameObject model = new GameObject("model");
		model.transform.parent = bullet.transform;
		spin = model.AddComponent<rotate>();
		animator = model.AddComponent<Animator>();
		particles = new GameObject("particles");
		particles.SetActive(false);
		shot = bullet.AddComponent<golden_effect_controller>();
		shot.cam_object = camera;
		shot.particles = particles;
	}

	void fire(GameObject final_gb, bool moving = true) {
		Engine.Step(1 / 60f);
		shot.set_final_target(target.transform.position);
		shot.set_final_gb(final_gb);
		shot.set_final_score(50);
		if (moving) shot.start_moving();
	}

	void fly() {
		// Capped at 300 frames, so a bullet that is never destroyed fails the assertions instead
		// of hanging.
		for (int i = 0; i < 300 && Engine.scene.Contains(bullet); i++) Engine.Step(1 / 60f);
	}

	[Theory]
	[InlineData(false, false)]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void golden_shot_scores_the_target_and_hands_back_the_camera(bool simple, bool humanoid) {
		build(simple, humanoid);
		// Building alone, before any frame, has already halved the time scale that Engine.Clear
		// reset to 1.
		Assert.Equal(0.5f, Time.timeScale);
		fire(target);
		Assert.Equal("golden_bullet", voice.audio_player.played[0].name);
		Assert.Equal(simple, spin.enabled);
		fly();
		Assert.DoesNotContain(bullet, Engine.scene);
		Assert.Equal(target.transform.position, bullet.transform.position);
		Assert.True(particles.activeSelf);
		Assert.True(spin.enabled && !animator.enabled);
		Assert.Null(camera.transform.parent);
		Assert.Equal(1f, Time.timeScale);
		List<string> expected = new List<string> { "bullet_hit_score 50", "start_backing bullet", "check_again_remaining_targets", "make_bullet_effect" };
		if (humanoid) expected.AddRange(new[] { "destroy_anim_start target", "destroy_anim_start enemy" });
		Assert.Equal(expected, recorder.log);
	}

	[Fact]
	public void a_final_gb_that_is_no_shooting_target_gets_no_score() {
		build();
		// The camera has no shooting_target tag, so the hit scores nothing but still sends
		// make_bullet_effect.
		fire(camera);
		fly();
		Assert.DoesNotContain("bullet_hit_score 50", recorder.log);
		Assert.Contains("make_bullet_effect", recorder.log);
	}

	[Fact]
	public void the_bullet_holds_before_start_moving_while_paused_and_without_final_gb() {
		build();
		fire(null, false);
		for (int i = 0; i < 100; i++) Engine.Step(1 / 60f);
		Assert.Equal(new Vector3(), bullet.transform.position);
		shot.start_moving();
		Engine.Step(1 / 60f);
		Vector3 held = bullet.transform.position;
		// With time scale 0 every deltaTime is 0, so the bullet holds its place and the scale
		// stays 0 afterwards.
		Time.timeScale = 0f;
		fly();
		Assert.Equal(held, bullet.transform.position);
		Assert.Equal(0f, Time.timeScale);
		Time.timeScale = 0.5f;
		fly();
		Assert.Equal(target.transform.position, bullet.transform.position);
		// At half speed fly() brings the bullet onto the target, yet it stays in the scene until
		// set_final_gb; the next frame then destroys it.
		shot.set_final_gb(target);
		Engine.Step(1 / 60f);
		Assert.DoesNotContain(bullet, Engine.scene);
	}
}
