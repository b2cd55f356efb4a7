using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The example host: does the engine's part of loading a scene and feeding input, and
/// builds the menu and the levels out of the project's scripts.
/// </summary>
public static class Scenes {
	/// <summary>The objects the last scene was built with, found by show when inactive.</summary>
	static List<GameObject> built = new List<GameObject>();

	/// <summary>Reads commands, one a line, and plays them at 60 frames a second.</summary>
	public static void Main(string[] args) {
		Host.Start(args.Length > 0 ? args[0] : "menu", Build);
		string line;
		while ((line = Console.ReadLine()) != null) {
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float[] n = w.Skip(w.Length > 0 && w[0] == "axis" ? 2 : 1).Select(s => float.TryParse(s, out var f) ? f : float.NaN).ToArray();
			if (w.Length == 2 && w[0] == "wait" && n[0] >= 0) {
				for (int i = 0; i < n[0] * 60; i++) Host.Frame(1 / 60f);
			} else if (line == "key Space") {
				Host.Key(KeyCode.Space);
				Host.Frame(1 / 60f);
			} else if (w.Length == 3 && w[0] == "axis" && !float.IsNaN(n[0])) {
				Host.Axis(w[1], n[0]);
			} else if ((w.Length == 4 || w.Length == 6) && w[0] == "touch" && Enum.TryParse(w[3], out TouchPhase phase) && !n.Take(2).Concat(n.Skip(3)).Any(float.IsNaN)) {
				Host.Finger(new Vector2(n[0], n[1]), phase, w.Length == 6 ? new Vector2(n[3], n[4]) : new Vector2());
				Host.Frame(1 / 60f);
			} else if (w.Length == 3 && (w[0] == "mouse" || w[0] == "click") && !n.Any(float.IsNaN)) {
				Host.Mouse(new Vector3(n[0], n[1], 0), w[0] == "click");
				Host.Frame(1 / 60f);
			} else if (w.Length > 1 && w[0] == "show") {
				var name = line.Trim().Substring(5).Trim();
				var g = GameObject.Find(name) ?? built.FirstOrDefault(b => b && b.name == name);
				Console.WriteLine(g == null ? "no " + name : g.name + " at " + g.transform.position + " angles " + g.transform.eulerAngles + (g.activeSelf ? " active" : " inactive") + (g.guiText ? g.guiText.enabled ? " text \"" + g.guiText.text + "\"" : " text hidden" : ""));
			} else {
				Console.WriteLine("commands: wait S | key Space | axis Vertical|Horizontal V | touch X Y Began|Moved|Stationary|Ended [DX DY] | mouse X Y | click X Y | show NAME");
			}
		}
	}

	/// <summary>Builds the named scene: "menu", or a level.</summary>
	public static void Build(string name) {
		built.Clear();
		if (name == "menu") {
			Menu();
			return;
		}
		var levels = new[] { "level2", "level3", "level4", "Level5", "menu" };
		var level = Obj("Level").AddComponent<LoadLevel>();
		level.enemyPrefab = Enemy();
		level.enemiesToKill = 3;
		level.spawnPos = new[] { new Vector3(-4, 0, 25), new Vector3(0, 0, 25), new Vector3(4, 0, 25) };
		level.levelToLoad = levels[Array.IndexOf(levels, name) + 1];
		level.continueTex = new Texture2D();
		level.restard = new Texture2D();
		level.nextLevel = new Texture2D();

		var player = Obj("Player", null, "MainCamera", 0, 1, 0);
		player.AddComponent<Camera>();
		player.AddComponent<CharacterController>();
		Obj("GunPos", player, "Untagged", 0.4f, -0.3f, 0.5f);
		var move = player.AddComponent<PlayerMove>();
		move.audio1 = Obj("death sound", player).AddComponent<AudioSource>();
		move.gunPickup = Obj("gun pickup sound", player).AddComponent<AudioSource>();

		// FireGun puts the Gun 5 ahead of the Revolver, at 0 1 10.
		var revolver = Obj("Revolver", null, "Untagged", 0, 1, 5);
		revolver.AddComponent<Rigidbody>().isKinematic = true;
		var gun = Obj("Gun", revolver);
		Obj("bulletSpawn", gun, "Untagged", 0, 0, 0.5f);
		gun.AddComponent<Animator>();
		gun.AddComponent<Light>();
		gun.AddComponent<AudioSource>();
		Sphere(gun, 1).isTrigger = true;
		var bullet = Prefab("Bullet", "Bullet");
		bullet.AddComponent<Bullet>().party = Prefab("Particles", "Untagged");
		Body(bullet, 0.1f);
		gun.AddComponent<FireGun>().bulletPrefab = bullet;

		Obj("ShootButton").AddComponent<GUITexture>().screenRect = new Rect(874, 50, 100, 100);
		Obj("Dual Joysticks");
		Obj("SlowMo").AddComponent<SlowMo>();

		var ball = Obj("Ball", null, "Untagged", -2, 1, 24);
		Sphere(ball, 0.5f);
		var boom = ball.AddComponent<Explosion>();
		boom.force = 20;
		boom.radius = 5;
		boom.explosionPrefab = Prefab("Explosion", "Untagged");
		boom.boomSoundPrefab = Prefab("BoomSound", "Untagged");
		boom.boomSoundPrefab.AddComponent<AudioSource>();
		Body(Obj("Monitor", null, "Monitor", -2, 1, 25.5f), 0.5f);

		var obstacle = Obj("Obsticle", null, "obsticle", 5, 1, 12);
		obstacle.AddComponent<Obsticle>();
		Sphere(obstacle, 1);
		Obj("Fan", null, "Untagged", 10, 3, 20).AddComponent<fan>().rotSpeed = 90;
	}

	/// <summary>The menu: the bobbing camera, level select, menu enemy, loading screen and ad test button.</summary>
	static void Menu() {
		var cam = Obj("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Menu>();

		var select = Obj("level select");
		select.AddComponent<GUIText>().screenRect = new Rect(412, 500, 200, 40);
		select.guiText.text = "level select";
		var button = select.AddComponent<Button>();
		button.level1 = new Texture2D();
		button.level2 = new Texture2D();
		button.level3 = new Texture2D();
		button.level4 = new Texture2D();

		var enemy = Obj("Menu Enemy", null, "Untagged", 0, 0, 5);
		enemy.AddComponent<Animator>();
		Limbs(enemy);
		enemy.AddComponent<enemyStart>();

		var load = Obj("Loading").AddComponent<Load>();
		load.levelToLoad = "level2";
		load.text = Obj("Loading Text");
		load.text.AddComponent<GUIText>();
		load.texture = Obj("Loading Picture");
		load.texture.AddComponent<GUITexture>();
		load.button = Obj("Play Button").AddComponent<GUITexture>();
		load.button.screenRect = new Rect(412, 100, 200, 80);

		Obj("Ad Test").AddComponent<AdmobTestUI>().showAd = true;
	}

	/// <summary>The enemy prefab: sight trigger, limbs, a held gun that kill detaches, and its bullet.</summary>
	static GameObject Enemy() {
		var enemy = Prefab("Enemy", "Respawn");
		enemy.AddComponent<Animator>();
		Sphere(enemy, 15).isTrigger = true;
		Limbs(enemy);
		var gun = Obj("EnemyGun", Obj("GunHolder", enemy, "Untagged", 0.3f, 1.4f, 0.5f));
		gun.AddComponent<Light>();
		gun.AddComponent<AudioSource>();
		var ai = enemy.AddComponent<Enemy>();
		ai.EnemyGun = gun;
		ai.bulletSpawn = Obj("bulletSpawn", enemy, "Untagged", 0, 1.5f, 1.2f).transform;
		ai.bullet = Prefab("EnemyBullet", "Bullet");
		Body(ai.bullet, 0.1f);
		return enemy;
	}

	/// <summary>The pelvis and head, tagged Enemy, under Bip001: kinematic bodies that fall once let go.</summary>
	static void Limbs(GameObject enemy) {
		var rig = Obj("Bip001", enemy);
		foreach (var limb in new[] { Obj("Bip001 Pelvis", rig, "Enemy", 0, 1, 0), Obj("Bip001 Head", rig, "Enemy", 0, 1.8f, 0) }) {
			Sphere(limb, 0.4f);
			limb.AddComponent<Rigidbody>().isKinematic = true;
		}
	}

	/// <summary>A named, tagged object at a local position under parent.</summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		built.Add(g);
		return g;
	}

	/// <summary>An object kept out of the scene for cloning.</summary>
	static GameObject Prefab(string name, string tag) {
		var g = Obj(name, null, tag);
		Host.Prefab(g);
		return g;
	}

	static SphereCollider Sphere(GameObject g, float radius) {
		var c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		return c;
	}

	/// <summary>A sphere with a Rigidbody that gravity does not pull.</summary>
	static void Body(GameObject g, float radius) {
		Sphere(g, radius);
		g.AddComponent<Rigidbody>().useGravity = false;
	}
}
