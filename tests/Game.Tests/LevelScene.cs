using System;
using System.Reflection;
using UnityEngine;

// A level as its scene holds it, scaled down under the root LevelProper: the camera with its fader, the tiles
// Tile_1..Tile_6 (3 x 2, side 4; Tile_1 turns Tile_3 with it), the player Girl standing on the floor of Tile_5,
// which goes on through Tile_4 and ends at a ledge over Tile_6, two feathers on Tile_4, the Portal, the crow
// Hugin and LevelBounds_Bottom, which restarts the level; the puzzle pieces with the names, tags, layers and
// fields their scripts look up. The effect prefabs get the parts the scripts look up in them.
public static class LevelScene
{
	public const string Name = "M_L1";
	public const float Scale = 0.047f;
	public const int BeamMask = ~6;
	static Action s_pieces;

	// scene 0's HoldAll, then the level with the pieces the test places; the fade-in, which blocks clicks, runs out
	public static void Load(Action pieces)
	{
		s_pieces = pieces;
		Host.AddScene(Name, Build);
		Program.BuildHoldAll();
		Host.StartScene(Name);
		Host.Frames(40);
	}

	public static GameObject Girl { get { return GameObject.Find("Girl"); } }
	public static Player_Movement Player { get { return Girl.GetComponent<Player_Movement>(); } }
	public static Transform Tile(int n) { return GameObject.Find("Tile_" + n).transform; }
	public static Vector3 TileCenter(int n) { return new Vector3(((n - 1) % 3 - 1) * 4f, n <= 3 ? 2f : -2f, 0f); }

	static void Build()
	{
		GameObject level = new GameObject("LevelProper");
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -50f);
		cam.AddComponent<Camera>().orthographicSize = 105f * Scale;
		cam.AddComponent<UI_Fader>();
		for (int n = 1; n <= 6; n++)
		{
			GameObject tile = Box("Tile_" + n, "Tile", level.transform, TileCenter(n), Vector3.one * 4f, true);
			tile.layer = 1;
			tile.transform.localRotation = Quaternion.Euler(270f, 270f, 90f);
			tile.AddComponent<MeshRenderer>();
			GameObject art = new GameObject("Tile_Background");
			art.transform.parent = tile.transform;
			art.AddComponent<MeshRenderer>().material.SetFloat("_Bright", 0.5f);
			art.renderer.material.SetFloat("_Saturation", 0.5f);
			tile.AddComponent<Mouse_Rotation>();
		}
		Mouse_Rotation first = Tile(1).GetComponent<Mouse_Rotation>();
		first.hasTarget = true;
		first.targetToSpin = Tile(3).gameObject;

		GameObject girl = Box("Girl", "Player", level.transform, new Vector3(0f, -2.5f, 0.235f), new Vector3(0.3f, 0.94f, 1f), false);
		girl.AddComponent<Rigidbody>().mass = 50f;
		girl.AddComponent<MeshRenderer>();
		girl.AddComponent<Player_Movement>();
		Player_Animation animation = girl.AddComponent<Player_Animation>();
		foreach (FieldInfo f in typeof(Player_Animation).GetFields())
			if (f.FieldType == typeof(Texture2D)) f.SetValue(animation, new Texture2D());
		Child("FeatherTrail", girl.transform, girl.transform.position).AddComponent<ParticleEmitter>();
		Box("Floor", "Untagged", Tile(5), new Vector3(0f, -3.47f, 0f), new Vector3(4f, 1f, 1f), false);
		Box("Floor", "Untagged", Tile(4), new Vector3(-4f, -3.47f, 0f), new Vector3(4f, 1f, 1f), false);
		Box("LevelBounds_Bottom", "Untagged", level.transform, new Vector3(0f, -6f, 0f), new Vector3(20f, 1f, 4f), true).AddComponent<Trigger_RestartLevel>();
		Feather(Tile(4), new Vector3(-3f, -2.5f, 0f));
		Feather(Tile(4), new Vector3(-5f, -2.5f, 0f));

		new GameObject("Portal").AddComponent<Portal>().transform.parent = level.transform;
		Box("Hugin", "Hugin", level.transform, new Vector3(-200f, 60f, 0f), Vector3.one, true).AddComponent<Crow_NPC>();
		Effects();
		if (s_pieces != null) s_pieces();
	}

	// an object placed in world space under its parent
	public static GameObject Child(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.parent = parent;
		return go;
	}

	// with a box collider
	public static GameObject Box(string name, string tag, Transform parent, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject go = Child(name, parent, position);
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	public static Feather Feather(Transform tile, Vector3 position)
	{
		GameObject go = Box("Feather", "Feather", tile, position, Vector3.one * 0.3f, true);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ParticleRenderer>();
		return go.AddComponent<Feather>();
	}

	public static Rigidbody Crate(Transform tile, Vector3 position)
	{
		return Box("Crate", "Movables", tile, position, Vector3.one * 0.6f, false).AddComponent<Rigidbody>();
	}

	public static Trigger_KillPlayer Hazard(Player_Movement.KillTypes type, Transform parent, Vector3 position)
	{
		Trigger_KillPlayer kill = Box("Hazard", "TriggerKill", parent, position, new Vector3(1f, 0.3f, 1f), true).AddComponent<Trigger_KillPlayer>();
		kill.KillType = type;
		return kill;
	}

	// the scene sets DeathBeam before Awake reads it
	public static Entity_Beam Beam(bool death, Transform tile, Vector3 position, Vector3 direction)
	{
		GameObject go = Child("Beam", tile, position);
		go.tag = "Beam";
		go.SetActive(false);
		go.AddComponent<LineRenderer>();
		Entity_Beam beam = go.AddComponent<Entity_Beam>();
		beam.DeathBeam = death;
		beam.BeamDirection = direction;
		beam.BeamMask = BeamMask;
		go.SetActive(true);
		return beam;
	}

	// a Beam_Switch that opens its beam wall
	public static Entity_BeamWall BeamSwitch(Transform tile, Vector3 position, Vector3 wallPosition)
	{
		GameObject wall = Box("BeamWall", "BeamWall", tile, wallPosition, new Vector3(0.3f, 1f, 1f), false);
		wall.AddComponent<MeshRenderer>();
		wall.AddComponent<ParticleEmitter>();
		GameObject target = Box("Beam_Switch", "Untagged", tile, position, Vector3.one * 0.4f, false);
		target.AddComponent<ParticleEmitter>();
		target.AddComponent<Target_BeamSwitch>().WallObject = wall;
		return wall.AddComponent<Entity_BeamWall>();
	}

	// the runes RuneL_n and RuneR_n on two tiles, lit when the tiles show the enabling sides
	public static Trigger_Rune Runes(int number, int leftTile, int rightTile, Feather feather)
	{
		Child("RuneL_" + number, Tile(leftTile), TileCenter(leftTile)).AddComponent<MeshRenderer>();
		Child("RuneR_" + number, Tile(rightTile), TileCenter(rightTile)).AddComponent<MeshRenderer>();
		Trigger_Rune rune = Child("Rune_" + number, null, Vector3.zero).AddComponent<Trigger_Rune>();
		rune.RuneNumber = number;
		rune.featherToDisable = feather.gameObject;
		return rune;
	}

	public static Hazard_Boulder Boulder(Transform tile, Vector3 position)
	{
		GameObject go = Child("Boulder", tile, position);
		go.tag = "Movables";
		go.AddComponent<SphereCollider>().radius = 0.3f;
		go.layer = 10;
		go.AddComponent<Rigidbody>();
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<Hazard_Boulder>();
	}

	// an orb resting in its switch on the floor of Tile_5, left of the girl; the switch sends its soul to a
	// platform travelling A (its start), B and C
	public static Mover_Platform OrbSwitchPlatform(Vector3 a, Vector3 b, Vector3 c)
	{
		GameObject level = GameObject.Find("LevelProper");
		GameObject platform = Box("Platform", "MovablePlatforms", level.transform, a, new Vector3(1f, 0.2f, 1f), false);
		platform.AddComponent<Rigidbody>().isKinematic = true;
		Mover_Platform mover = platform.AddComponent<Mover_Platform>();
		mover.pointA = Child("PointA", level.transform, a).transform;
		mover.pointB = Child("PointB", level.transform, b).transform;
		mover.pointC = Child("PointC", level.transform, c).transform;
		mover.hasExtraPoint = true;
		GameObject orb = Child("Orb", Tile(5), new Vector3(-1.2f, -2.77f, 0f));
		orb.tag = "Movables";
		orb.AddComponent<SphereCollider>().radius = 0.2f;
		orb.layer = 10;
		orb.AddComponent<Rigidbody>();
		orb.AddComponent<MeshRenderer>();
		orb.AddComponent<Entity_Orb>().respawnValues = new Vector2(1f, 1f);
		GameObject button = Box("Switch", "Untagged", Tile(5), orb.transform.position, Vector3.one * 0.5f, true);
		button.AddComponent<ParticleEmitter>();
		Trigger_Switch sw = button.AddComponent<Trigger_Switch>();
		sw.orb = orb;
		sw.target = platform;
		return mover;
	}

	// a ladder in a tile's frame (local z is up when the tile shows side 1)
	public static Trigger_Ladder Ladder(Transform tile, Vector3 position, float height)
	{
		GameObject go = Box("Ladder", "Ladder", tile, position, new Vector3(0.3f, 0.3f, height), true);
		go.transform.localRotation = Quaternion.identity;
		Trigger_Ladder ladder = go.AddComponent<Trigger_Ladder>();
		ladder.BlockerSize = new Vector3(0.3f, 0.1f, 0.1f);
		ladder.UpTriggerDistance = 0.05f;
		return ladder;
	}

	// the last level's ending: its particle system with the parts Awake looks up
	public static Ending Ending()
	{
		GameObject go = new GameObject("Ending");
		go.SetActive(false);
		foreach (string part in new[] { "Explosion", "Energy", "Particles" })
			Child(part, go.transform, Vector3.zero).AddComponent<ParticleEmitter>();
		go.AddComponent<ParticleSystem>();
		Ending ending = go.AddComponent<Ending>();
		go.SetActive(true);
		return ending;
	}

	static void Effects()
	{
		foreach (string fx in new[] { "DeathByBeam", "DeathByFire" })
			Part("EFX/ScaleDown/" + fx, null);
		foreach (string fx in new[] { "BeamLight_Hit", "BeamLight_Start", "BeamLight_Reflect", "BeamDark_Hit", "BeamDark_Start", "BeamDark_Reflect" })
			foreach (string sparks in new[] { "Sparks W", "Sparks B" })
				Part("EFX/ScaleDown/" + fx, sparks);
		GameObject munin = (GameObject)Resources.Load("Munin");
		if (munin.GetComponent<Crow_Munin>() == null) munin.AddComponent<Crow_Munin>();
	}

	// a prefab's emitter, or its child's, which is an asset too
	static void Part(string prefab, string child)
	{
		GameObject go = (GameObject)Resources.Load(child == null ? prefab : prefab + "/" + child);
		if (go.GetComponent<ParticleEmitter>() != null) return;
		go.AddComponent<ParticleEmitter>();
		if (child != null) go.transform.parent = ((GameObject)Resources.Load(prefab)).transform;
	}
}
