/*
 * Plays the level that LevelScene builds, through the host's simulated buttons, mouse and frames.
 * Each test loads the scene, sometimes placing extra pieces in the Load callback so they exist
 * before the level's first frame, then steps frames and asserts on player state, piece state,
 * saved values and the list of scenes the host loaded. The constructor clears SaveGame so counters
 * and progress start empty. Hold, Click and Until wrap the host calls, Die runs one
 * death-and-reload cycle for the hazard test, and every test ends by asserting that the host
 * logged no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Estado = Mover_Platform.Estado;

// Playing a level built by LevelScene: keys and clicks through the host; the stand-in moves the bodies and reports their contacts.
public class LevelTests : GameTest
{
	public LevelTests()
	{
		// Several tests assert exact saved values such as ACH_DIE, ACH_ORB or Player Level, so
		// nothing may carry over from an earlier test.
		SaveGame.DeleteAll();
	}

	/// <summary>
	/// The button stays down for exactly the given number of frames. The release is only seen on
	/// whatever frame the caller runs next.
	/// </summary>
	static void Hold(string button, int frames)
	{
		Host.SetButton(button, true);
		Host.Frames(frames);
		Host.SetButton(button, false);
	}

	static void Click(Transform tile)
	{
		// The cursor sits over the tile's centre for one frame before the press, so the hover is
		// seen first. The release gets no frame of its own and is seen on the caller's next frame.
		Host.MousePosition = Camera.main.WorldToScreenPoint(tile.position);
		Host.Frame();
		Host.SetMouseButton(0, true);
		Host.Frame();
		Host.SetMouseButton(0, false);
	}

	// runs frames until the condition holds, at most the given number
	static void Until(int frames, Func<bool> done)
	{
		// The condition is checked before each frame, so no frame runs if it already holds.
		// Callers assert afterwards to catch the case where the limit ran out first.
		for (int i = 0; i < frames && !done(); i++) Host.Frame();
	}

	/// <summary>
	/// Physics and turning leave small rounding errors, so vectors are compared within 0.01 instead
	/// of exactly.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	[Fact]
	public void RunJumpLandWallAndPush()
	{
		LevelScene.Load(null);
		Player_Movement p = LevelScene.Player;
		Transform girl = p.transform;
		// This is the standing height on Tile_5's floor, taken before any input, so later landings
		// can be compared with it.
		float ground = girl.position.y;
		Assert.False(p.onAir);

		Hold("Right", 10);
		Assert.True(p.rigidbody.velocity.x > 0f && girl.position.x > 0.05f);
		// After ten frames of Right she faces yaw 0. Ten frames of Left turn her to 180.
		Assert.Equal(0f, girl.eulerAngles.y, 1);
		Hold("Left", 10);
		Assert.True(p.rigidbody.velocity.x < 0f);
		Assert.Equal(180f, girl.eulerAngles.y, 1);
		Host.Frames(2);
		// Two frames after the release, her horizontal speed must be exactly zero, so she stops
		// without sliding.
		Assert.Equal(0f, p.rigidbody.velocity.x);
		Assert.Equal(ground, girl.position.y, 3);

		// held, the jump goes on rising; gravity brings her back onto the floor
		Hold("Jump", 10);
		// The jump is still held here, so she must still be rising and be marked as airborne and
		// jumped.
		Assert.True(p.rigidbody.velocity.y > 0f && p.onAir && p.Jumped);
		float peak = ground;
		// The lambda records the highest y on every frame. The loop ends once she is grounded with
		// zero vertical speed, or after 200 frames.
		Until(200, () => { peak = Mathf.Max(peak, girl.position.y); return !p.onAir && p.rigidbody.velocity.y == 0f; });
		Assert.True(peak > ground + 0.5f);
		Assert.Equal(ground, girl.position.y, 3);

		Vector3 at = girl.position;
		// The wall is 0.2 wide and centred 0.3 left of her, so its right face is 0.2 from her
		// centre. The extra frame lets the wall register before she walks into it.
		LevelScene.Box("Wall", "Untagged", LevelScene.Tile(5), at - new Vector3(0.3f, 0f, 0f), new Vector3(0.2f, 1f, 1f), false);
		Host.Frame();
		Hold("Left", 5);
		Assert.True(p.frontBlock);
		// Being blocked in front keeps her x unchanged to three decimals, although Left was held
		// for five frames.
		Assert.Equal(at.x, girl.position.x, 3);

		// The crate is 0.6 wide and placed 0.5 to her right. Thirty frames let it fall and settle
		// on the floor.
		Transform crate = LevelScene.Crate(LevelScene.Tile(5), at + new Vector3(0.5f, 0f, 0f)).transform;
		Host.Frames(30);
		float crateAt = crate.position.x;
		Hold("Right", 30);
		Assert.True(p.canPush && !p.frontBlock);
		// While pushing, her speed must be positive but no more than PushingSpeed.
		Assert.InRange(p.rigidbody.velocity.x, 0.1f, p.PushingSpeed);
		Assert.True(crate.position.x > crateAt + 0.1f);
		// The crate's left face is at its centre minus 0.3, and her right face is at her centre
		// plus 0.15, half of her 0.3 wide box. Equal to two decimals means the two boxes touch
		// while she pushes.
		Assert.Equal(crate.position.x - 0.3f, girl.position.x + 0.15f, 2);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ALowWallWithNothingAboveItStopsHer()
	{
		// a third feather out of reach keeps the portal shut
		LevelScene.Load(() => {
			LevelScene.Feather(LevelScene.Tile(1), new Vector3(-4f, 2f, 0f));
			// The wall spans y -2.97 to -2.57. Her 0.94 tall box centred at -2.5 spans -2.97 to
			// -2.03, so the wall only reaches her lower part.
			LevelScene.Box("Wall", "Untagged", LevelScene.Tile(4), new Vector3(-5.8f, -2.77f, 0f), new Vector3(0.2f, 0.4f, 1f), false);
		});
		Player_Movement p = LevelScene.Player;
		Hold("Left", 200);
		// After 200 frames of Left she is still blocked and grounded, so she neither climbs nor
		// hops the low wall.
		Assert.True(p.frontBlock && !p.onAir);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AtALedgeWithNothingBelowOneSideSheStillStands()
	{
		// The restart trigger shrinks from 20 to 4 wide around x 0. It now ends at x 2, where
		// Tile_5's floor ends at the ledge, so nothing lies below her once she is past it.
		LevelScene.Load(() => GameObject.Find("LevelBounds_Bottom").GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f));
		Player_Movement p = LevelScene.Player;
		Host.SetButton("Right", true);
		// Past x 1.95, part of her 0.15 half width hangs over the ledge at x 2.
		Until(200, () => p.transform.position.x > 1.95f);
		Host.SetButton("Right", false);
		Host.Frames(5);
		// Below 2.15 her left face is still over the floor. She must stay standing and able to
		// jump.
		Assert.True(p.transform.position.x < 2.15f && !p.onAir && p.canJump);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OnASlopeTiltedClockwiseSheStandsAlongIt()
	{
		// The slope is turned -10 degrees about z under her.
		LevelScene.Load(() => LevelScene.Box("Slope", "Untagged", LevelScene.Tile(5), new Vector3(0f, -3f, 0f), new Vector3(1.5f, 0.2f, 1f), false).transform.rotation = Quaternion.Euler(0f, 0f, -10f));
		Transform girl = LevelScene.Girl.transform;
		Host.Frames(10);
		// Her -10 degree tilt reads back as 350 through eulerAngles.
		Assert.Equal(350f, girl.eulerAngles.z, 0);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AOneRowSheetPlaysOverAndOver()
	{
		// The column count is set in the callback, so it is in place before the animation script
		// first runs.
		LevelScene.Load(() => LevelScene.Girl.GetComponent<Player_Animation>().girlIdleX = 4);
		Material material = LevelScene.Girl.renderer.material;
		// With four columns, the horizontal offset must stay within 0 to 0.75 on each of 60
		// frames, so the sheet never runs past its last column.
		for (int i = 0; i < 60; i++, Host.Frame()) Assert.InRange(material.GetTextureOffset("_baseText").x, 0f, 0.75f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WalkingOffTheLedgeSheFallsToTheBottomAndTheLevelRestarts()
	{
		LevelScene.Load(null);
		Transform girl = LevelScene.Girl.transform;
		// The number of scenes loaded so far. A longer list later shows that a reload happened.
		int loads = Host.LoadedScenes.Count;
		Host.SetButton("Right", true);
		Until(200, () => LevelScene.Player.onAir);
		// She first becomes airborne past x 2, which is the ledge at the end of the floor.
		Assert.True(girl.position.x > 2f);
		Until(300, () => Host.LoadedScenes.Count > loads);
		Host.SetButton("Right", false);
		// Unity's == reports a destroyed object as null, so the girl of the old scene has been
		// destroyed.
		Assert.True(girl == null);
		// The newly loaded scene is this same level.
		Assert.Equal(LevelScene.Name, Host.LoadedScenes[loads]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClickTurnsTileAndItsLinkWhilePiecesWait()
	{
		Rigidbody crate = null;
		Trigger_KillPlayer kill = null;
		Entity_Beam beam = null;
		LevelScene.Load(() => {
			crate = LevelScene.Crate(LevelScene.Tile(4), new Vector3(-4f, -2.5f, 0f));
			kill = LevelScene.Hazard(Player_Movement.KillTypes.Spikes, LevelScene.Tile(4), new Vector3(-4f, -3.5f, 0f));
			// A crate on Tile_4, spikes below it and a beam on Tile_2, so the test can check that
			// each of them pauses while a tile turns.
			beam = LevelScene.Beam(false, LevelScene.Tile(2), new Vector3(-1.5f, 3f, 0f), Vector3.right);
		});
		Host.Frames(30);
		Assert.True(beam.Activated);
		Mouse_Rotation tile = LevelScene.Tile(1).GetComponent<Mouse_Rotation>(), linked = LevelScene.Tile(3).GetComponent<Mouse_Rotation>();

		Click(tile.transform);
		Host.Frames(5);
		Assert.True(tile.TileIsRotating && linked.TileIsRotating);
		// Five frames after the click, the clicked Tile_1 and its linked Tile_3 are both turning,
		// and both already report side 2.
		Assert.Equal(2, tile.TileSide);
		Assert.Equal(2, linked.TileSide);
		Assert.Equal(Player_Movement.PlayerState.Cinematic, LevelScene.Player.estadoPlayer);
		// During the turn she is held in Cinematic, the crate is kinematic, the spikes' collider
		// is off and the beam is off.
		Assert.True(crate.isKinematic && !kill.collider.enabled && !beam.Activated);

		Host.Frames(20);
		Assert.False(tile.TileIsRotating || linked.TileIsRotating);
		// A quarter turn leaves each tile's right axis pointing down.
		Assert.True(Near(tile.transform.right, -Vector3.up) && Near(linked.transform.right, -Vector3.up));
		Assert.Equal(Player_Movement.PlayerState.Normal, LevelScene.Player.estadoPlayer);
		// She stays parented to LevelProper, not to the tile that turned.
		Assert.Equal(GameObject.Find("LevelProper").transform, LevelScene.Girl.transform.parent);
		Assert.True(!crate.isKinematic && kill.collider.enabled);
		// The beam needs more frames than the tiles to come back on.
		Host.Frames(60);
		Assert.True(beam.Activated);

		// the tile she stands in does not turn
		Mouse_Rotation own = LevelScene.Tile(5).GetComponent<Mouse_Rotation>();
		Click(own.transform);
		Host.Frames(5);
		// A click on the tile she stands in only spawns the disabled highlight. The tile's side
		// stays 1.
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
			// The ladder's 2.03 tall box is centred at y -3.985, reaching down from Tile_5's
			// floor. BlockOnTile names the tile side on which its blocker stops the climb.
			ladder = LevelScene.Ladder(LevelScene.Tile(5), new Vector3(0f, -3.985f, 0f), 2.03f);
			ladder.BlockOnTile = 1;
			lower = LevelScene.Ladder(LevelScene.Tile(4), new Vector3(-4f, -2f, 0f), 4f);
			// The lower ladder spans y -4 to 0 and the upper one spans 0 to 4, so they meet at the
			// edge between Tile_4 and Tile_1.
			upper = LevelScene.Ladder(LevelScene.Tile(1), new Vector3(-4f, 2f, 0f), 4f);
		});
		Player_Movement p = LevelScene.Player;
		Transform girl = p.transform;
		float y = girl.position.y;
		// the lower ladder's top trigger reaches into the upper one: they link
		Assert.True(lower.parent && upper.child);
		Assert.Equal(1, lower.DladderTileSide);
		Assert.Equal(1, upper.DladderTileSide);

		Hold("Backward", 60);
		Assert.Equal(Player_Movement.PlayerState.Ladder, p.estadoPlayer);
		// Sixty frames of Backward take her more than 1.1 down the ladder. Unity's layer 2, Ignore
		// Raycast, shows that the blocker has been moved out of the way.
		Assert.True(girl.position.y < y - 1.1f && ladder.Blocker.layer == 2);

		// up again until the blocker stops the climb on the tile's side it names
		y = girl.position.y;
		Host.SetButton("Forward", true);
		// Forward stays held until the blocker turns her Cinematic, or for at most 30 frames.
		Until(30, () => p.estadoPlayer == Player_Movement.PlayerState.Cinematic);
		Assert.Equal(Player_Movement.PlayerState.Cinematic, p.estadoPlayer);
		Assert.True(girl.position.y > y + 0.1f);
		y = girl.position.y;
		Host.Frames(5);
		Host.SetButton("Forward", false);
		// Five more frames with Forward still held must not move her.
		Assert.Equal(y, girl.position.y);

		// Turning Tile_1 moves the upper ladder away, so the link breaks and both recorded sides
		// drop to 0.
		Click(LevelScene.Tile(1));
		Host.Frames(25);
		Assert.False(lower.parent || upper.child);
		Assert.Equal(0, lower.DladderTileSide + upper.DladderTileSide);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ALadderSetOnATurnedTileTakesHerWhenTheTileTurnsBack()
	{
		LevelScene.Load(null);
		Transform tile = LevelScene.Tile(4);
		// Each click gets 25 frames to finish its turn. Two turns bring Tile_4 to side 3 before
		// the ladder is added.
		for (int i = 0; i < 2; i++, Host.Frames(25)) Click(tile);
		Trigger_Ladder ladder = LevelScene.Ladder(tile, new Vector3(-5.4f, -2f, 0f), 4f);
		Host.Frame();
		// The ladder takes the side its tile shows at the moment it is created.
		Assert.Equal(3, ladder.FirstTileSide);
		// Two more turns take Tile_4 away from side 3 again, with the ladder on it, before she
		// walks over.
		for (int i = 0; i < 2; i++, Host.Frames(25)) Click(tile);
		Host.SetButton("Left", true);
		Until(200, () => LevelScene.Girl.transform.position.x < -2.6f);
		Host.SetButton("Left", false);
		Hold("Forward", 10);
		Assert.Equal(Player_Movement.PlayerState.Ladder, LevelScene.Player.estadoPlayer);
		Assert.Empty(Host.Errors);
	}

	// a hazard placed in her way, or one she walks left into, kills her with its kill type; the death effect plays
	// and the level loads again
	static void Die(Action place, Player_Movement.KillTypes type, bool walk = false)
	{
		// Taken before the hazard is placed, so a longer list afterwards means a reload.
		int loads = Host.LoadedScenes.Count;
		place();
		Host.SetButton("Left", walk);
		// Stops as soon as she enters Death, or after 120 frames. The assert below catches the
		// timeout.
		Until(120, () => LevelScene.Player.estadoPlayer == Player_Movement.PlayerState.Death);
		Host.SetButton("Left", false);
		Assert.Equal(Player_Movement.PlayerState.Death, LevelScene.Player.estadoPlayer);
		Assert.Equal(type, LevelScene.Player.Killtype);
		bool effect = false;
		Until(400, () => {
			// The explosion clone may exist only briefly, so each frame is checked and the result
			// kept.
			effect |= GameObject.Find("DeathExplosion(Clone)") != null;
			return Host.LoadedScenes.Count > loads;
		});
		Assert.True(effect);
		// The entry before this reload must be this level too: the first Load, or the previous
		// cycle's reload.
		Assert.Equal(new[] { LevelScene.Name, LevelScene.Name }, Host.LoadedScenes.GetRange(loads - 1, 2));
		// Forty frames let the reloaded level's fade-in run out, as Load does, before the next
		// cycle.
		Host.Frames(40);
	}

	[Fact]
	public void EachHazardKillsWithItsTypeAndTheLevelRestarts()
	{
		LevelScene.Load(null);
		// This is 0.8 left of her centre at x 0, the height of her centre.
		Vector3 near = new Vector3(-0.8f, -2.5f, 0f);
		// With no parent, this hazard sits at the scene root instead of on a tile.
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Normal, null, near), Player_Movement.KillTypes.Normal, true);
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Spikes, LevelScene.Tile(5), near), Player_Movement.KillTypes.Spikes, true);
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Fire, LevelScene.Tile(5), near), Player_Movement.KillTypes.Fire, true);
		// one carried by a ball kills as well
		Die(() => LevelScene.Hazard(Player_Movement.KillTypes.Fire, LevelScene.Child("Ball", LevelScene.Tile(5), near).transform, near), Player_Movement.KillTypes.Fire, true);
		Die(() => LevelScene.Beam(true, LevelScene.Tile(5), near, Vector3.right), Player_Movement.KillTypes.Beam);
		Die(() => {
			Hazard_Boulder boulder = LevelScene.Boulder(LevelScene.Tile(5), near + new Vector3(-0.5f, -0.17f, 0f));
			boulder.killerImpact = true;
			boulder.rigidbody.velocity = new Vector3(30f, 0f, 0f);
		}, Player_Movement.KillTypes.Normal);
		// This is the exact value the test expects for ACH_DIE after the six deaths above.
		Assert.Equal(0xFFFFFF, SaveGame.GetInt("ACH_DIE", 0));
		// a geyser arms when she steps in and burns her if she stays
		Die(() => {
			// The geyser is placed on her position, so she is inside it from its first frame.
			GameObject geyser = LevelScene.Box("Geyser", "Untagged", LevelScene.Tile(5), LevelScene.Girl.transform.position, Vector3.one, true);
			geyser.AddComponent<ParticleEmitter>();
			geyser.AddComponent<Geyser>();
		}, Player_Movement.KillTypes.Normal);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GeyserHeldDownBurnsItsTimeThenRestsBeforeItBurnsAgain()
	{
		ParticleEmitter fx = null;
		LevelScene.Load(() => {
			Vector3 at = new Vector3(-1.2f, -2.67f, 0f);
			fx = LevelScene.Box("Geyser", "Untagged", LevelScene.Tile(5), at, Vector3.one * 0.5f, true).AddComponent<ParticleEmitter>();
			fx.emit = false;
			fx.gameObject.AddComponent<Geyser>();
			// The crate is placed on the geyser's spot, which is the geyser held down.
			LevelScene.Crate(LevelScene.Tile(5), at);
		});
		Until(60, () => fx.emit);
		Until(300, () => !fx.emit);
		// After a burn ends, there must be no emission for at least 20 frames before it burns
		// again, within 30 more.
		for (int i = 0; i < 20; i++, Host.Frame()) Assert.False(fx.emit);
		Until(30, () => fx.emit);
		Assert.True(fx.emit);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FeathersOpenThePortalAndTheCrowCarriesHerToTheNextLevel()
	{
		SaveGame.SetInt("Player World", 1, false);
		// World 1 level 1, so the next level the test expects is M_L2.
		SaveGame.SetInt("Player Level", 1, false);
		LevelScene.Load(null);
		Portal portal = GameObject.Find("Portal").GetComponent<Portal>();
		Feather[] feathers = UnityEngine.Object.FindObjectsOfType(typeof(Feather)) as Feather[];
		Transform girl = LevelScene.Girl.transform;
		Host.SetButton("Left", true);
		// Walking left she reaches the feather at x -3 first, then the one at -5.
		Until(200, () => portal.count == 1);
		// This relies on FindObjectsOfType returning the first feather she reaches first.
		Assert.Equal(Feather.Estado.Travel, feathers[0].estadoActual);
		Assert.Equal(Feather.Estado.Idle, feathers[1].estadoActual);
		Assert.Equal(Portal.Estado.Closed, portal.estadoActual);

		Until(200, () => portal.count == 2);
		Host.SetButton("Left", false);
		Assert.Equal(Portal.Estado.Open, portal.estadoActual);
		Host.Frame();
		// One frame after the portal opens she changes to Fly.
		Assert.Equal(Player_Movement.PlayerState.Fly, LevelScene.Player.estadoPlayer);
		Host.Frames(90);
		// Ninety frames later she is carried as a child of the crow.
		Assert.Equal("Hugin", girl.parent.name);
		Until(300, () => Application.loadedLevelName != LevelScene.Name);
		Assert.Equal("M_L2", Application.loadedLevelName);
		// The save values must show the advance to level 2 and the two feathers, plus the test's
		// expected values for ACH_FLO and ACH_VER.
		Assert.Equal(2, SaveGame.GetInt("Player Level", 0));
		Assert.Equal(2, SaveGame.GetInt("Feathers", 0));
		Assert.Equal(2, SaveGame.GetInt("ACH_FLO", 0));
		Assert.Equal(1, SaveGame.GetInt("ACH_VER", 0));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BeamTurnsAtRightAnglesOffATurnedTargetAndOpensTheWallUntilSomethingIsInTheWay()
	{
		Entity_Beam beam = null;
		Entity_BeamWall wall = null;
		LevelScene.Load(() => {
			beam = LevelScene.Beam(false, LevelScene.Tile(1), new Vector3(-5.5f, 2.5f, 0f), Vector3.right);
			// a thin target turned 45 degrees, with the switch below it
			LevelScene.Box("Beam_Target", "BeamTarget", LevelScene.Tile(1), new Vector3(-3.5f, 2.5f, 0f), new Vector3(0.05f, 0.6f, 1f), false).transform.rotation = Quaternion.Euler(0f, 0f, 45f);
			wall = LevelScene.BeamSwitch(LevelScene.Tile(1), new Vector3(-3.5f, 1f, 0f), new Vector3(-2.5f, 1f, 0f));
		});
		Assert.True(wall.collider.enabled && !wall.collider.isTrigger);
		Host.Frames(60);
		// At 45 degrees the face lies 0.025 × √2 ≈ 0.035 along the beam from the centre. The first
		// hit is therefore at x ≈ -3.535, y 2.5.
		Assert.True(Near(new Vector3(-3.5f - 0.025f * 1.4142f, 2.5f, 0f), beam.GetComponent<LineRenderer>().m_positions[1]));
		Entity_Beam turned = beam.transform.Find("Beam(Clone)").GetComponent<Entity_Beam>();
		// The reflected beam is spawned as a child clone and points straight down onto the switch
		// at y 1.
		Assert.True(Near(-Vector3.up, turned.BeamDirection));
		Assert.True(wall.activated && !wall.collider.enabled);

		// a crate dropped between the target and the switch stops the turned beam
		LevelScene.Crate(LevelScene.Tile(1), new Vector3(-3.5f, 1.6f, 0f));
		Host.Frames(60);
		Assert.False(wall.activated);
		Assert.True(wall.collider.enabled && !wall.collider.isTrigger);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BoulderSparesHerWhenSlowBreaksWallsAndRespawnsFromTheBottom()
	{
		Hazard_Boulder boulder = null;
		Entity_Breakable wall = null;
		LevelScene.Load(() => {
			boulder = LevelScene.Boulder(LevelScene.Tile(5), new Vector3(-1f, -2.67f, 0f));
			wall = LevelScene.Box("Wall", "Untagged", LevelScene.Tile(5), new Vector3(-1.8f, -2.5f, 0f), new Vector3(0.3f, 1f, 1f), false).AddComponent<Entity_Breakable>();
			// Sets how strongly the wall slows the boulder.
			wall.impactSlowDown = 40f;
		});
		Vector3 start = boulder.transform.position, scale = boulder.transform.localScale;
		Transform girl = LevelScene.Girl.transform;
		boulder.killerImpact = true;
		boulder.rigidbody.velocity = new Vector3(1f, 0f, 0f);
		// At 1 unit a second the boulder only pushes her right. She must stay Normal, not die.
		Until(60, () => girl.position.x > 0.05f);
		Host.Frames(5);
		Assert.Equal(Player_Movement.PlayerState.Normal, LevelScene.Player.estadoPlayer);

		boulder.rigidbody.velocity = new Vector3(-50f, 0f, 0f);
		Host.Frames(2);
		// The first blow leaves the wall standing and spawns only the hit effect.
		Assert.True(wall != null && GameObject.Find("Wall_Hit(Clone)") != null);
		// Rolling back out and striking again at 80 breaks the wall. The breakable's object is
		// then destroyed, so it compares null.
		boulder.rigidbody.velocity = new Vector3(5f, 0f, 0f);
		Host.Frames(3);
		boulder.rigidbody.velocity = new Vector3(-80f, 0f, 0f);
		Host.Frames(2);
		Assert.True(wall == null && GameObject.Find("Wall_Break(Clone)") != null);

		// slowed by the wall it rolls on off the floor's end into LevelBounds_Bottom, then grows back at its start
		Until(400, () => boulder.Respawn);
		// While respawning, the boulder has its collider off and is kinematic.
		Assert.True(!boulder.collider.enabled && boulder.rigidbody.isKinematic);
		Until(120, () => !boulder.Respawn);
		// It reappears at its start position smaller than before, and is back to full scale and
		// physics 70 frames later.
		Assert.True(Near(start, boulder.transform.position) && boulder.transform.localScale.x < scale.x);
		Host.Frames(70);
		Assert.Equal(scale, boulder.transform.localScale);
		Assert.True(boulder.collider.enabled && !boulder.rigidbody.isKinematic);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OrbInItsSwitchDrivesThePlatformAndBreaksWhenSheWalksIntoIt()
	{
		// A, B and C lie at z 5, away from the level's z 0 plane.
		Vector3 a = new Vector3(4f, 3.5f, 5f), b = new Vector3(5f, 3.5f, 5f), c = new Vector3(5f, 2.5f, 5f);
		Mover_Platform platform = null;
		LevelScene.Load(() => platform = LevelScene.OrbSwitchPlatform(a, b, c));
		GameObject orb = GameObject.Find("Orb");
		List<Estado> states = new List<Estado>();
		for (int i = 0; i < 480; i++)
		{
			Host.Frame();
			// Only changes of state are recorded, so a state that lasts many frames appears once.
			if (states.Count == 0 || states[states.Count - 1] != platform.estadoActual) states.Add(platform.estadoActual);
		}
		// The expected path runs out to C and back through B to A.
		Estado[] trip = { Estado.WaitinA, Estado.TraveltoB, Estado.WaitinB, Estado.TraveltoC, Estado.WaitinC, Estado.TraveltoB, Estado.WaitinB, Estado.TraveltoA, Estado.WaitinA };
		Assert.Equal(trip, states.GetRange(0, trip.Length));
		Vector3 soul = orb.GetComponent<Entity_Orb>().Soul.transform.position - platform.transform.position;
		// Only x and y are compared, because the soul and the platform need not share a depth.
		Assert.True(platform.activated && new Vector2(soul.x, soul.y).magnitude < 0.1f);

		Vector3 spawn = orb.transform.localPosition;
		Host.SetButton("Left", true);
		// Walking left she runs into the orb on its switch, breaking it, which sets ACH_ORB to 1.
		Until(60, () => SaveGame.GetInt("ACH_ORB", 0) == 1);
		Host.SetButton("Left", false);
		Assert.Equal(1, SaveGame.GetInt("ACH_ORB", 0));
		Hold("Right", 20);
		// a tile turned while the broken orb waits to respawn
		Click(LevelScene.Tile(1));
		Host.Frames(48);
		// Forty-eight frames after the click the broken orb is still hidden.
		Assert.False(orb.renderer.enabled);
		Host.Frames(130);
		// The respawned orb is back under Tile_5 at its old local position, although a tile turned
		// while it waited.
		Assert.True(orb.renderer.enabled && orb.transform.parent == LevelScene.Tile(5));
		Assert.True(Near(spawn, orb.transform.localPosition));
		// Breaking it once counts once; respawning does not change the value.
		Assert.Equal(1, SaveGame.GetInt("ACH_ORB", 0));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RunesBroughtTogetherLightAndFreeTheirFeather()
	{
		Trigger_Rune rune = null;
		Feather feather = null;
		LevelScene.Load(() => {
			// The feather sits 0.4 to her right, within what ten frames of Right cover.
			feather = LevelScene.Feather(LevelScene.Tile(5), new Vector3(0.4f, -2.5f, 0f));
			rune = LevelScene.Runes(1, 2, 3, feather);
			rune.LeftEnabler = 1;
			// The runes light when the left tile, Tile_2, shows side 1 and the right tile, Tile_3,
			// shows side 2.
			rune.RightEnabler = 2;
		});
		Portal portal = GameObject.Find("Portal").GetComponent<Portal>();
		Hold("Right", 10);
		Assert.True(feather.collider.bounds.Intersects(LevelScene.Girl.collider.bounds));
		// She overlaps the feather, but it stays Invisible and uncounted while the runes are
		// unlit.
		Assert.Equal(Feather.Estado.Invisible, feather.estadoActual);
		Assert.Equal(0, portal.count);

		// Tile_2 already shows side 1. One turn brings Tile_3 from side 1 to side 2, meeting both
		// enablers.
		Click(LevelScene.Tile(3));
		Host.Frames(25);
		// lit, the runes free the feather she stands in; caught, it breaks them
		Assert.True(rune.runeEnabled);
		Assert.Equal(1, portal.count);
		Assert.Equal(Feather.Estado.Travel, feather.estadoActual);
		// Catching the freed feather destroys one rune and spawns the rune-break effect.
		Assert.True(GameObject.Find("RuneR_1") == null && GameObject.Find("Rune_Break(Clone)") != null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EndingTurnsBeamsOffShowsTheCrowFadesAndLoadsTheOutro()
	{
		SaveGame.SetInt("Player World", 9, false);
		// World 9 level 5, the final level, so the test expects the Outro scene next.
		SaveGame.SetInt("Player Level", 5, false);
		Entity_Beam beam = null;
		Ending ending = null;
		LevelScene.Load(() => {
			NewGrid();
			beam = LevelScene.Beam(false, LevelScene.Tile(2), new Vector3(0.5f, 2.5f, 0f), Vector3.right);
			ending = LevelScene.Ending();
			// Setting the crow to Outro inside the callback makes it start the ending from the
			// level's first frame.
			GameObject.Find("Hugin").GetComponent<Crow_NPC>().estadoCorvo = Crow_NPC.Estado.Outro;
		});
		Host.Frames(120);
		// After 120 frames the beam is off, and so is its line renderer.
		Assert.False(beam.Activated || beam.GetComponent<LineRenderer>().enabled);
		Assert.Null(GameObject.Find("Munin(Clone)"));
		// the ending's particle system plays from the start: at three seconds the crow comes
		Host.Frames(60);
		Assert.NotNull(GameObject.Find("Munin(Clone)"));
		Assert.False(LevelScene.Girl.renderer.enabled);

		// By this point the fader is running towards the Ending's fadeTo colour, and Munin has
		// started travelling.
		Host.Frames(421);
		UI_Fader fader = Camera.main.GetComponent<UI_Fader>();
		Assert.True(fader.isFading && fader.m_TargetScreenOverlayColor == ending.fadeTo);
		Assert.Equal(Crow_Munin.Estado.Travel, GameObject.Find("Munin(Clone)").GetComponent<Crow_Munin>().estadoCorvo);
		// the sounds fade with the screen (two thirds of a second into five), stop once silent and play again after it
		AudioSource[] sounds = Grid.SFX.GetComponents<AudioSource>();
		// The flap loop is read two thirds of a second into a five second fade: 1 − (2/3) / 5 ≈
		// 0.867, inside 0.85 to 0.88.
		Assert.InRange(sounds.Single(s => s.isPlaying && s.clip.name == "Flap_loop").volume, 0.85f, 0.88f);
		Until(400, () => Application.loadedLevelName != LevelScene.Name);
		Assert.Equal("PoemOUTRO", Application.loadedLevelName);
		Assert.DoesNotContain(sounds, s => s.isPlaying && s.volume <= 0f);
		// After the outro loads, a newly played sound must come in at full volume.
		Grid.SFX.PlaySFX("PoemScreens_Click1");
		Host.Frame();
		Assert.Equal(1f, Grid.SFX.GetComponents<AudioSource>().Single(s => s.clip.name == "PoemScreens_Click1").volume);
		Assert.Equal(1, SaveGame.GetInt("Completed Games", 0));
		Assert.Empty(Host.Errors);
	}
}
