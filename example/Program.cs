// Plays the engine's part, as Unity would for a scene: builds a small level in code, fires a golden
// shot and asks the voice player for a few cues, one Engine.Step a frame.
using System;
using UnityEngine;

// Every clip lasts 1.5 s, and the stub's AudioSource counts that down in unscaled seconds, so the
// Engine.Step(2f) below outlasts it.
AudioClip clip(string name) => new AudioClip { name = name, length = 1.5f };

GameObject voice_object = new GameObject("voice");
// The AudioSource goes on first: AddComponent runs Awake at once, so the AudioSource is already on
// the object when the voice player's Awake runs.
voice_object.AddComponent<AudioSource>();
interactive_sound_player voice = voice_object.AddComponent<interactive_sound_player>();
voice.golden_bullet = clip("golden_bullet");
voice.head_shot = clip("head_shot");
voice.open_fire = clip("open_fire");
voice.mans_left = new[] { clip("one_man_left") };
new GameObject("bullet_manager").AddComponent<bullet_manager>();
new GameObject("gun") { tag = "gun" };
new GameObject("ingamegui") { tag = "ingamegui" };
new GameObject("env") { tag = "env" }.AddComponent<array_start_pos>();
GameObject target = new GameObject("target") { tag = "shooting_target" };
target.transform.position = new Vector3(0f, 1f, 30f);
GameObject cam = new GameObject("camera");
cam.AddComponent<Animation>().AddClip(new AnimationClip { length = 2f }, "part1");
GameObject bullet = new GameObject("golden_bullet");
cam.transform.parent = bullet.transform;
GameObject model = new GameObject("bullet_model");
model.transform.parent = bullet.transform;
model.AddComponent<rotate>();
model.AddComponent<Animator>();
GameObject particles = new GameObject("particles");
particles.transform.parent = bullet.transform;
particles.SetActive(false);
golden_effect_controller shot = bullet.AddComponent<golden_effect_controller>();
shot.cam_object = cam;
shot.particles = particles;

// One frame first, so every script's Start has run before the shot is aimed and started.
Engine.Step(1 / 60f);
shot.set_final_target(target.transform.position);
shot.set_final_gb(target);
shot.set_final_score(100);
shot.start_moving();
// Destroy only queues the bullet, and Step removes it at the end of the frame, so the loop ends on
// the frame the bullet leaves the scene.
for (int frame = 1; Engine.scene.Contains(bullet); frame++) {
	Engine.Step(1 / 60f);
	Vector3 p = bullet.transform.position;
	// Prints every tenth frame and always the last one.
	if (frame % 10 == 0 || !Engine.scene.Contains(bullet))
		Console.WriteLine($"frame {frame}: bullet at ({p.x:F2}, {p.y:F2}, {p.z:F2}), time scale {Time.timeScale}, particles {(particles.activeSelf ? "on" : "off")}");
}

Engine.Step(2f);
voice.play_head_shot();
voice.play_open_fire();
voice.play_mans_left(3);
// Twenty 0.1 s frames give the queued cues time to follow one another.
for (int i = 0; i < 20; i++) Engine.Step(0.1f);
