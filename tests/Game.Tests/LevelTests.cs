using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Estado = Mover_Platform.Estado;

// Playing a level built by LevelScene: input through the host, contacts reported as the physics engine would.
public class LevelTests : GameTest
{
	public LevelTests()
	{
		SaveGame.DeleteAll();
	}

	static Collision Hit(GameObject other, Vector3 relativeVelocity)
	{
		return new Collision { collider = other.collider, relativeVelocity = relativeVelocity, contacts = new[] { new ContactPoint { point = other.transform.position } } };
	}

	static void Hold(string button, int frames)
	{
		Host.SetButton(button, true);
		Host.Frames(frames);
		Host.SetButton(button, false);
	}

	static void Click(Transform tile)
	{
		Host.MousePosition = Camera.main.WorldToScreenPoint(tile.position);
		Host.Frame();
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
	}

	// the physics engine's report, each step, of the player inside a trigger
	static void Stay(Component trigger, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			trigger.SendMessage("OnTriggerStay", LevelScene.Girl.collider);
			Host.Frame();
		}
	}

	static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	[Fact]
	public void RunJumpWallAndPush()
	{
		LevelScene.Load(null);
		Player_Movement p = LevelScene.Player;
		Transform girl = p.transform;
		Assert.False(p.onAir);

		Hold("Right", 10);
		Assert.True(p.rigidbody.velocity.x > 0f && girl.position.x > 0.05f);
		Assert.Equal(0f, girl.eulerAngles.y, 1);
		Hold("Left", 10);
		Assert.True(p.rigidbody.velocity.x < 0f);
		Assert.Equal(180f, girl.eulerAngles.y, 1);
		Host.Frames(2);
		Assert.Equal(0f, p.rigidbody.velocity.x);

		Vector3 at = girl.position;
		LevelScene.Box("Wall", "Untagged", LevelScene.Tile(5), at - new Vector3(0.3f, 0f, 0f), new Vector3(0.2f, 1f, 1f), false);
		Host.Frame();
		Hold("Left", 5);
		Assert.True(p.frontBlock);
		Assert.Equal(at.x, girl.position.x, 3);

		LevelScene.Crate(LevelScene.Tile(5), at + new Vector3(0.45f, 0f, 0f));
		Hold("Right", 10);
		Assert.True(p.canPush && !p.frontBlock);
		Assert.InRange(p.rigidbody.velocity.x, 0.1f, p.PushingSpeed);

		Hold("Jump", 10);
		Assert.True(p.rigidbody.velocity.y > 0f && girl.position.y > at.y + 0.3f);
		Assert.True(p.onAir && p.Jumped);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClickTurnsTileAndItsLinkWhilePiecesWait()
	{
		Rigidbody crate = null;
		Trigger_KillPlayer kill = null;
		Entity_Beam beam = null;
		LevelScene.Load(() => {
			crate = LevelScene.Crate(LevelScene.Tile(6), new Vector3(5f, -2.5f, 0f));
			kill = LevelScene.Hazard(Player_Movement.KillTypes.Spikes, LevelScene.Tile(4), new Vector3(-4f, -3.5f, 0f));
			beam = LevelScene.Beam(false, LevelScene.Tile(2), new Vector3(-1.5f, 3f, 0f), Vector3.right);
		});
		Host.Frames(30);
		Assert.True(beam.Activated);
		Mouse_Rotation tile = LevelScene.Tile(1).GetComponent<Mouse_Rotation>(), linked = LevelScene.Tile(3).GetComponent<Mouse_Rotation>();

		Click(tile.transform);
		Host.Frames(5);
		Assert.True(tile.TileIsRotating && linked.TileIsRotating);
		Assert.Equal(2, tile.TileSide);
		Assert.Equal(2, linked.TileSide);
		Assert.Equal(Player_Movement.PlayerState.Cinematic, LevelScene.Player.estadoPlayer);
		Assert.True(crate.isKinematic && !kill.collider.enabled && !beam.Activated);

		Host.Frames(20);
		Assert.False(tile.TileIsRotating || linked.TileIsRotating);
		Assert.True(Near(tile.transform.right, -Vector3.up) && Near(linked.transform.right, -Vector3.up));
		Assert.Equal(Player_Movement.PlayerState.Normal, LevelScene.Player.estadoPlayer);
		Assert.True(!crate.isKinematic && kill.collider.enabled);
		Host.Frames(60);
		Assert.True(beam.Activated);

		Mouse_Rotation own = LevelScene.Tile(5).GetComponent<Mouse_Rotation>();
		own.SendMessage("OnTriggerStay", LevelScene.Girl.collider);
		Click(own.transform);
		Host.Frames(5);
		Assert.NotNull(own.transform.Find("TileHighlight_Disabled(Clone)"));
		Assert.False(own.TileIsRotating);
		Assert.Equal(1, own.TileSide);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LaddersClimbDescendBlockAndLink()
	{
		Trigger_Ladder ladder = null, lower = null, upper = null;
		LevelScene.Load(() => {
			ladder = LevelScene.Ladder(LevelScene.Tile(5), new Vector3(0f, -3.985f, 0f), 2.03f);
			lower = LevelScene.Ladder(LevelScene.Tile(4), new Vector3(-4f, -2f, 0f), 4f);
			upper = LevelScene.Ladder(LevelScene.Tile(1), new Vector3(-4f, 2f, 0f), 4f);
		});
		Player_Movement p = LevelScene.Player;
		float y = p.transform.position.y;

		Host.SetButton("Backward", true);
		Host.Frame();
		Stay(ladder.transform.Find("Ladder_Uptrigger"), 2);
		Host.SetButton("Backward", false);
		Assert.True(p.transform.position.y < y - 0.01f);
		Assert.True(ladder.Blocker.layer == 2 && ladder.Blocker.collider.isTrigger);

		Host.SetButton("Forward", true);
		Host.Frame();
		y = p.transform.position.y;
		Stay(ladder, 10);
		Assert.Equal(Player_Movement.PlayerState.Ladder, p.estadoPlayer);
		Assert.True(p.transform.position.y > y + 0.1f);
		ladder.BlockOnTile = 3;
		ladder.Blocker.SendMessage("OnCollisionEnter", Hit(LevelScene.Girl, Vector3.zero));
		Assert.Equal(Player_Movement.PlayerState.Ladder, p.estadoPlayer);
		ladder.BlockOnTile = 1;
		ladder.Blocker.SendMessage("OnCollisionEnter", Hit(LevelScene.Girl, Vector3.zero));
		y = p.transform.position.y;
		Stay(ladder, 5);
		Host.SetButton("Forward", false);
		Assert.Equal(Player_Movement.PlayerState.Cinematic, p.estadoPlayer);
		Assert.Equal(y, p.transform.position.y);

		lower.transform.Find("Ladder_Uptrigger").SendMessage("OnTriggerStay", upper.collider);
		Assert.True(lower.parent && upper.child);
		Assert.Equal(1, lower.DladderTileSide);
		Assert.Equal(1, upper.DladderTileSide);
		Click(LevelScene.Tile(1));
		Host.Frames(25);
		Assert.False(lower.parent || upper.child);
		Assert.Equal(0, lower.DladderTileSide + upper.DladderTileSide);
		Assert.Empty(Host.Errors);
	}

	// a hazard's contact kills her with its kill type; the death effect plays and the level loads again
	static void Die(Action contact, Player_Movement.KillTypes type)
	{
		int loads = Host.LoadedScenes.Count;
		contact();
		for (int i = 0; i < 120 && LevelScene.Player.estadoPlayer != Player_Movement.PlayerState.Death; i++) Host.Frame();
		Assert.Equal(Player_Movement.PlayerState.Death, LevelScene.Player.estadoPlayer);
		Assert.Equal(type, LevelScene.Player.Killtype);
		bool effect = false;
		for (int i = 0; i < 400 && Host.LoadedScenes.Count == loads; i++)
		{
			Host.Frame();
			effect |= GameObject.Find("DeathExplosion(Clone)") != null;
		}
		Assert.True(effect);
		Assert.Equal(new[] { LevelScene.Name, LevelScene.Name }, Host.LoadedScenes.GetRange(loads - 1, 2));
		Host.Frames(40);
	}

	[Fact]
	public void EachHazardKillsWithItsTypeAndTheLevelRestarts()
	{
		LevelScene.Load(null);
		Vector3 near = new Vector3(-0.8f, -2.5f, 0f);
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Normal, null, near).SendMessage("OnTriggerEnter", LevelScene.Girl.collider), Player_Movement.KillTypes.Normal);
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Spikes, LevelScene.Tile(5), near).SendMessage("OnTriggerEnter", LevelScene.Girl.collider), Player_Movement.KillTypes.Spikes);
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Fire, LevelScene.Tile(5), near).SendMessage("OnTriggerStay", LevelScene.Girl.collider), Player_Movement.KillTypes.Fire);
		Die(() => LevelScene.Beam(true, LevelScene.Tile(5), near, Vector3.right), Player_Movement.KillTypes.Beam);
		Die(() => {
			Hazard_Boulder boulder = LevelScene.Boulder(LevelScene.Tile(5), near);
			boulder.killerImpact = true;
			boulder.rigidbody.velocity = new Vector3(30f, 0f, 0f);
			boulder.SendMessage("OnCollisionEnter", Hit(LevelScene.Girl, Vector3.zero));
		}, Player_Movement.KillTypes.Normal);
		Assert.Equal(0xFFFFFF, SaveGame.GetInt("ACH_DIE", 0));
		Die(() => {
			GameObject geyser = LevelScene.Box("Geyser", "Untagged", LevelScene.Tile(5), near, Vector3.one, true);
			geyser.AddComponent<ParticleEmitter>();
			Stay(geyser.AddComponent<Geyser>(), 40);
			geyser.SendMessage("OnTriggerStay", LevelScene.Girl.collider);
		}, Player_Movement.KillTypes.Normal);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FeathersOpenThePortalAndTheCrowCarriesHerToTheNextLevel()
	{
		SaveGame.SetInt("Player World", 1, false);
		SaveGame.SetInt("Player Level", 1, false);
		LevelScene.Load(null);
		Portal portal = GameObject.Find("Portal").GetComponent<Portal>();
		Feather[] feathers = UnityEngine.Object.FindObjectsOfType(typeof(Feather)) as Feather[];
		Transform girl = LevelScene.Girl.transform;
		float far = Vector3.Distance(feathers[0].transform.position, girl.position);
		Stay(feathers[0], 30);
		Assert.Equal(1, portal.count);
		Assert.Equal(Feather.Estado.Travel, feathers[0].estadoActual);
		Assert.True(Vector3.Distance(feathers[0].transform.position, girl.position) < far - 1f);
		Assert.Equal(Portal.Estado.Closed, portal.estadoActual);

		Stay(feathers[1], 1);
		Assert.Equal(Portal.Estado.Open, portal.estadoActual);
		Host.Frame();
		Assert.Equal(Player_Movement.PlayerState.Fly, LevelScene.Player.estadoPlayer);
		Host.Frames(90);
		Assert.Equal("Hugin", girl.parent.name);
		for (int i = 0; i < 300 && Application.loadedLevelName == LevelScene.Name; i++) Host.Frame();
		Assert.Equal("M_L2", Application.loadedLevelName);
		Assert.Equal(2, SaveGame.GetInt("Player Level", 0));
		Assert.Equal(2, SaveGame.GetInt("Feathers", 0));
		Assert.Equal(2, SaveGame.GetInt("ACH_FLO", 0));
		Assert.Equal(1, SaveGame.GetInt("ACH_VER", 0));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BeamsStopAtTheFirstColliderReflectAndOpenWalls()
	{
		Entity_Beam beam = null;
		Entity_BeamWall wall = null;
		LevelScene.Load(() => {
			beam = LevelScene.Beam(false, LevelScene.Tile(1), new Vector3(-5.5f, 2.5f, 0f), Vector3.right);
			LevelScene.Box("Beam_Target", "BeamTarget", LevelScene.Tile(1), new Vector3(-3.5f, 2.5f, 0f), Vector3.one * 0.4f, false);
			LevelScene.Box("Wall", "Untagged", LevelScene.Tile(1), new Vector3(-3f, 2.5f, 0f), Vector3.one * 0.4f, false);
			LevelScene.Beam(false, LevelScene.Tile(2), new Vector3(0.5f, 2.5f, 0f), Vector3.right);
			wall = LevelScene.BeamSwitch(LevelScene.Tile(3), new Vector3(2.5f, 2.5f, 0f), new Vector3(4.5f, 3.5f, 0f));
		});
		Assert.True(wall.collider.enabled && !wall.collider.isTrigger);
		Host.Frames(60);
		Assert.True(Near(new Vector3(-3.7f, 2.5f, 0f), beam.GetComponent<LineRenderer>().m_positions[1]));
		Entity_Beam reflected = beam.transform.Find("Beam(Clone)").GetComponent<Entity_Beam>();
		Assert.Equal(Vector3.Reflect(Vector3.right, -Vector3.right), reflected.BeamDirection);
		Assert.True(wall.activated && !wall.collider.enabled);

		LevelScene.Crate(LevelScene.Tile(2), new Vector3(1.5f, 2.5f, 0f));
		Host.Frames(60);
		Assert.False(wall.activated);
		Assert.True(wall.collider.enabled && !wall.collider.isTrigger);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BoulderSparesWhatItMovesAwayFromBreaksWallsAndRespawns()
	{
		Hazard_Boulder boulder = null;
		LevelScene.Load(() => boulder = LevelScene.Boulder(LevelScene.Tile(4), new Vector3(-4.5f, -3f, 0f)));
		Vector3 start = boulder.transform.position, scale = boulder.transform.localScale;
		boulder.killerImpact = true;
		boulder.rigidbody.velocity = new Vector3(-30f, 0f, 0f);
		boulder.SendMessage("OnCollisionEnter", Hit(LevelScene.Girl, new Vector3(-30f, 0f, 0f)));
		Assert.Equal(Player_Movement.PlayerState.Normal, LevelScene.Player.estadoPlayer);

		Entity_Breakable wall = LevelScene.Box("Wall", "Untagged", LevelScene.Tile(4), new Vector3(-5.5f, -3f, 0f), new Vector3(0.3f, 1f, 1f), false).AddComponent<Entity_Breakable>();
		wall.SendMessage("OnCollisionEnter", Hit(boulder.gameObject, new Vector3(-50f, 0f, 0f)));
		Host.Frame();
		Assert.True(wall != null && GameObject.Find("Wall_Hit(Clone)") != null);
		wall.SendMessage("OnCollisionEnter", Hit(boulder.gameObject, new Vector3(-80f, 0f, 0f)));
		Host.Frame();
		Assert.True(wall == null && GameObject.Find("Wall_Break(Clone)") != null);
		Assert.Equal(-40f, boulder.rigidbody.velocity.x);

		boulder.transform.position = new Vector3(-4.5f, -6f, 0f);
		boulder.SendMessage("OnTriggerStay", GameObject.Find("LevelBounds_Bottom").collider);
		Host.Frame();
		Assert.True(boulder.Respawn && !boulder.collider.enabled && boulder.rigidbody.isKinematic);
		Host.Frames(62);
		Assert.True(Near(start, boulder.transform.position) && boulder.transform.localScale.x < scale.x);
		Host.Frames(70);
		Assert.Equal(scale, boulder.transform.localScale);
		Assert.True(boulder.collider.enabled && !boulder.rigidbody.isKinematic && !boulder.Respawn);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OrbInItsSwitchDrivesThePlatformAndBreaksOnTouch()
	{
		Vector3 a = new Vector3(4f, 3.5f, 5f), b = new Vector3(5f, 3.5f, 5f), c = new Vector3(5f, 2.5f, 5f);
		Mover_Platform platform = null;
		LevelScene.Load(() => platform = LevelScene.OrbSwitchPlatform(a, b, c));
		GameObject orb = GameObject.Find("Orb"), button = GameObject.Find("Switch");
		button.SendMessage("OnTriggerEnter", orb.collider);
		button.SendMessage("OnTriggerStay", orb.collider);
		List<Estado> states = new List<Estado>();
		for (int i = 0; i < 480; i++)
		{
			Host.Frame();
			if (states.Count == 0 || states[states.Count - 1] != platform.estadoActual) states.Add(platform.estadoActual);
		}
		Estado[] trip = { Estado.Idle, Estado.WaitinA, Estado.TraveltoB, Estado.WaitinB, Estado.TraveltoC, Estado.WaitinC, Estado.TraveltoB, Estado.WaitinB, Estado.TraveltoA, Estado.WaitinA };
		Assert.Equal(trip, states.GetRange(0, trip.Length));
		Vector3 soul = orb.GetComponent<Entity_Orb>().Soul.transform.position - platform.transform.position;
		Assert.True(platform.activated && new Vector2(soul.x, soul.y).magnitude < 0.1f);

		Vector3 spawn = orb.transform.localPosition;
		orb.SendMessage("OnCollisionEnter", Hit(LevelScene.Girl, Vector3.zero));
		Assert.Equal(1, SaveGame.GetInt("ACH_ORB", 0));
		Host.Frames(70);
		Assert.False(orb.renderer.enabled);
		Host.Frames(130);
		Assert.True(orb.renderer.enabled && orb.transform.parent == LevelScene.Tile(2));
		Assert.True(Near(spawn, orb.transform.localPosition));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RunesBroughtTogetherLightAndFreeTheirFeather()
	{
		Trigger_Rune rune = null;
		Feather feather = null;
		LevelScene.Load(() => {
			feather = LevelScene.Feather(LevelScene.Tile(2), new Vector3(0f, 3f, 0f));
			rune = LevelScene.Runes(1, 2, 3, feather);
			rune.LeftEnabler = 1;
			rune.RightEnabler = 2;
		});
		Portal portal = GameObject.Find("Portal").GetComponent<Portal>();
		Stay(feather, 2);
		Assert.Equal(Feather.Estado.Invisible, feather.estadoActual);
		Assert.Equal(0, portal.count);

		Click(LevelScene.Tile(3));
		Host.Frames(25);
		Assert.True(rune.runeEnabled);
		Assert.Equal(rune.enabledColor, GameObject.Find("RuneR_1").renderer.material.color);
		Assert.Equal(Feather.Estado.Idle, feather.estadoActual);
		Stay(feather, 2);
		Assert.Equal(1, portal.count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndingTurnsBeamsOffShowsTheCrowFadesAndLoadsTheOutro()
	{
		SaveGame.SetInt("Player World", 9, false);
		SaveGame.SetInt("Player Level", 5, false);
		Entity_Beam beam = null;
		Ending ending = null;
		LevelScene.Load(() => {
			NewGrid();
			beam = LevelScene.Beam(false, LevelScene.Tile(2), new Vector3(0.5f, 2.5f, 0f), Vector3.right);
			ending = LevelScene.Ending();
			GameObject.Find("Hugin").GetComponent<Crow_NPC>().estadoCorvo = Crow_NPC.Estado.Outro;
		});
		Host.Frames(120);
		Assert.False(beam.Activated || beam.GetComponent<LineRenderer>().enabled);
		ending.GetComponent<ParticleSystem>().time = 3f;
		Host.Frame();
		Assert.NotNull(GameObject.Find("Munin(Clone)"));
		Assert.False(LevelScene.Girl.renderer.enabled);

		Host.Frames(480);
		UI_Fader fader = Camera.main.GetComponent<UI_Fader>();
		Assert.True(fader.isFading && fader.m_TargetScreenOverlayColor == ending.fadeTo);
		Assert.Equal(Crow_Munin.Estado.Travel, GameObject.Find("Munin(Clone)").GetComponent<Crow_Munin>().estadoCorvo);
		// the sounds fade with the screen (two thirds of a second into five), stop once silent and play again after it
		AudioSource[] sounds = Grid.SFX.GetComponents<AudioSource>();
		Assert.InRange(sounds.Single(s => s.isPlaying && s.clip.name == "Flap_loop").volume, 0.85f, 0.88f);
		for (int i = 0; i < 400 && Application.loadedLevelName == LevelScene.Name; i++) Host.Frame();
		Assert.Equal("PoemOUTRO", Application.loadedLevelName);
		Assert.DoesNotContain(sounds, s => s.isPlaying && s.volume <= 0f);
		Grid.SFX.PlaySFX("PoemScreens_Click1");
		Host.Frame();
		Assert.Equal(1f, Grid.SFX.GetComponents<AudioSource>().Single(s => s.clip.name == "PoemScreens_Click1").volume);
		Assert.Equal(1, SaveGame.GetInt("Completed Games", 0));
		Assert.Empty(Host.Errors);
	}
}
