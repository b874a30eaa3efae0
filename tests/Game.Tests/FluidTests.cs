/*
 * Runs the fluid simulation through Host frames and checks where its particles end up, which
 * objects remove them, and how the manager's forces and callbacks act on them. Each test builds
 * emitters with Emitter, which creates the shared FluidManager on first use, and adds solid boxes
 * through LevelScene. It then steps frames and reads particle state through Particles. The later
 * tests load the level, pour fluid over the girl and check her state, or turn a liquid tile that
 * pauses the simulation and carries its particles with it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The fluid as a level holds it: one FluidManager, FluidEmitters that register with it in Awake and the particle
// prefab; colliders reach the manager through its trigger, reported as the physics engine would.
public class FluidTests : GameTest
{
	/// <summary>
	/// Created by the first Emitter call and shared by every emitter in the test.
	/// </summary>
	FluidManager m_manager;

	public FluidTests()
	{
		// A fixed seed makes the random values the components draw repeat on each run, so ranges
		// such as 15 to 25 particles hold.
		Random.InitState(3);
	}

	public override void Dispose()
	{
		// the next test's manager must not find this one as the singleton
		if (m_manager) Object.DestroyImmediate(m_manager.gameObject);
		base.Dispose();
	}

	FluidEmitter Emitter(Vector3 at, int max)
	{
		// Only the first call makes the manager; later emitters register with that same m_manager.
		if (!m_manager) m_manager = new GameObject("FluidManager").AddComponent<FluidManager>();
		GameObject prefab = (GameObject)Resources.Load("FluidParticle");
		FluidEmitter e = new GameObject("FluidEmitter").AddComponent<FluidEmitter>();
		e.transform.position = at;
		// FluidParticleUnity is added to the loaded prefab only when the prefab lacks one.
		e.m_particlePrefab = prefab.GetComponent<FluidParticleUnity>() ? prefab.GetComponent<FluidParticleUnity>() : prefab.AddComponent<FluidParticleUnity>();
		e.m_customColliderList = new Collider[0];
		e.m_maxParticles = max;
		e.m_size = new Vector2(1f, 0.2f);
		e.m_particleDirection = new Vector2(0f, -1f);
		// The neighbourhood minimum is 0 here; the lonely-particle test raises it to 10 on one
		// emitter.
		e.m_particleMinNeigborhood = 0;
		return e;
	}

	// a box that the fluid's trigger touches, solid to the fluid
	GameObject Solid(Transform parent, Vector3 at, Vector3 size)
	{
		return LevelScene.Box("Solid", "Untagged", parent, at, size, false);
	}

	// a floor with walls 4 high at its ends
	void Basin(GameObject floor)
	{
		Bounds b = floor.collider.bounds;
		foreach (float side in new[] { -1f, 1f })
			Solid(floor.transform.parent, b.center + new Vector3(side * (b.extents.x + 0.25f), 1.5f, 0f), new Vector3(0.5f, 4f, 1f));
	}

	void Basin()
	{
		Basin(Solid(null, Vector3.zero, new Vector3(4f, 1f, 1f)));
	}

	List<FluidParticle> Particles()
	{
		// Reads each particle object's FluidParticle into a new list, a snapshot of the particles
		// alive at the call.
		return m_manager.FluidParticlesUnity.Select(u => u.FluidParticle).ToList();
	}

	[Fact]
	public void EmitterFillsUpItsParticlesFallAndRestOnABoxAndItsSoundFadesOut()
	{
		Program.BuildHoldAll();
		Emitter(new Vector3(0f, 2.5f, 0f), 40);
		Basin();
		PlaySFXSound sound = new GameObject("WaterSound").AddComponent<PlaySFXSound>();
		sound.m_audioClip = new[] { new AudioClip { name = "Water", length = 3f } };
		sound.m_isLoop = sound.m_isEmitter = true;
		Host.Frames(100);
		// At 100 frames the emitter is part way to its 40 particles, and the looping emitter sound
		// is still at full volume.
		Assert.InRange(m_manager.FluidParticleCount, 15, 25);
		Assert.Equal(1f, sound.audio.volume);

		Host.Frames(800);
		// After 900 frames all 40 particles are out and resting between the floor top at y 0.5 and
		// y 2, with an average speed under 0.5, and the sound has faded to 0.
		Assert.Equal(40, m_manager.FluidParticleCount);
		Assert.All(Particles(), p => Assert.InRange(p.m_position.y, 0.5f, 2f));
		Assert.True(Particles().Average(p => p.m_velocity.magnitude) < 0.5f);
		Assert.True(sound.audio.volume <= 0f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FarAndLonelyParticlesAreRemovedAndTheirObjectsReused()
	{
		FluidEmitter falling = Emitter(Vector3.zero, 5);
		// The falling emitter has no floor under it, so its particles are removed once 1 unit
		// away; the lonely one drops onto a box, but it needs 10 neighbours with only 5 particles,
		// so its particles are removed after the 0.2 s lifetime while still within its own
		// m_maxParticleDistance.
		falling.m_maxParticleDistance = 1f;
		FluidEmitter lonely = Emitter(new Vector3(10f, 1f, 0f), 5);
		falling.m_frequency = lonely.m_frequency = 100;
		lonely.m_particleMinNeigborhood = 10;
		lonely.m_particleLifetime = 0.2f;
		Solid(null, new Vector3(10f, 0f, 0f), new Vector3(4f, 1f, 1f));
		HashSet<FluidParticleUnity> objects = new HashSet<FluidParticleUnity>();
		int emitted = 0;
		List<float> fallen = new List<float>(), alone = new List<float>();
		// The callbacks count emissions and, for each removed particle, record its distance from
		// its emitter, sorted by which emitter it came from.
		m_manager.AddEmitParticleDelegate((fpu, emitter) => { emitted++; objects.Add(fpu); });
		m_manager.AddDestroyParticleDelegate(fpu => {
			FluidEmitter e = m_manager.GetEmitterFromFluidParticle(fpu.FluidParticle);
			(e == falling ? fallen : alone).Add(((Vector2)e.transform.position - fpu.FluidParticle.m_position).magnitude);
		});
		Host.Frames(120);

		// More than 40 emissions through at most 10 distinct objects, the two emitters' combined
		// maximum, shows that particle objects are reused.
		Assert.True(emitted > 40 && objects.Count <= 10);
		Assert.True(fallen.Count > 5 && fallen.All(d => d >= 1f));
		Assert.True(alone.Count > 20 && alone.All(d => d < lonely.m_maxParticleDistance));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DestructorRemovesTheParticlesThatReachIt()
	{
		Emitter(new Vector3(0f, 3f, 0f), 20);
		GameObject drain = new GameObject("Drain");
		BoxCollider box = drain.AddComponent<BoxCollider>();
		// A 4 by 1 trigger at the origin, below the emitter at y 3; afterwards no particle remains
		// inside its area, |x| < 2 and |y| < 0.5.
		box.size = new Vector3(4f, 1f, 1f);
		box.isTrigger = true;
		drain.AddComponent<FluidDestructor>();
		int removed = 0;
		m_manager.AddDestroyParticleDelegate(fpu => removed++);
		Host.Frames(200);

		Assert.True(removed > 10);
		Assert.DoesNotContain(Particles(), p => Mathf.Abs(p.m_position.x) < 2f && Mathf.Abs(p.m_position.y) < 0.5f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FlowZonePushesTheParticlesInsideWithItsCurrentSidesForce()
	{
		Emitter(new Vector3(0f, 1.5f, 0f), 20);
		Basin();
		GameObject zone = new GameObject("FlowZone");
		// The zone is a 1 by 4 box turned 90 degrees about z, so it lies 4 wide and 1 high across
		// the basin at y 1.
		zone.transform.position = new Vector3(0f, 1f, 0f);
		zone.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		zone.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 1f);
		// turned 90 degrees the zone shows side 4, whose force (down, turned with it) points right
		zone.AddComponent<FluidFlowZone>().m_forceSideList = new[] {
			new FluidFlowZone.ForceSide { m_side = FluidFlowZone.TileSide.Side_1, m_forceDirection = new Vector2(-1f, 0f), m_forceMagnitude = 6000f },
			new FluidFlowZone.ForceSide { m_side = FluidFlowZone.TileSide.Side_4, m_forceDirection = new Vector2(0f, -1f), m_forceMagnitude = 6000f } };
		Host.Frames(300);

		// Pushed right with a magnitude of 6000, the particles' mean x ends past 0.5.
		Assert.True(Particles().Average(p => p.m_position.x) > 0.5f);
		FluidFlowZone flow = zone.GetComponent<FluidFlowZone>();
		// Destroying the zone must also remove its callback from the manager's destroy-delegate
		// list.
		Object.Destroy(zone);
		Host.Frame();
		Assert.DoesNotContain(m_manager.m_destroyParticleDelegateList, d => ReferenceEquals(d.Target, flow));
		Assert.Empty(Host.Errors);
	}

	// a particle object the scene holds: sized through its properties, or still without its particle
	[Fact]
	public void ParticleObjectIsBuiltAtItsSetSizeAndWaitsForItsParticle()
	{
		FluidParticleUnity sized = (FluidParticleUnity)Object.Instantiate(Emitter(Vector3.zero, 0).m_particlePrefab);
		// waiting is cloned from sized before sized gets its size and particle, so waiting keeps
		// no FluidParticle.
		FluidParticleUnity waiting = (FluidParticleUnity)Object.Instantiate(sized);
		sized.Width = sized.Height = 0.4f;
		sized.FluidParticle = new FluidParticle(new FluidParticleEmitter(0));
		Host.Frames(2);

		// Two frames let the sized object build its box collider from Width and Height, with a
		// depth of 0.1.
		Assert.Equal(new Vector3(0.4f, 0.4f, 0.1f), ((BoxCollider)sized.collider).size);
		Assert.Null(waiting.FluidParticle);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InteractionForcesAttractRepelAndShakeParticlesInRangeOnly()
	{
		Emitter(new Vector3(0f, 1.5f, 0f), 30);
		Basin();
		Host.Frames(300);
		Vector3 at = new Vector3(0f, 0.8f, 0f);
		// Near and far are split at 0.5, the same radius passed to each AddInteractionForces call.
		List<FluidParticle> near = Particles().FindAll(p => ((Vector2)at - p.m_position).magnitude < 0.5f);
		List<FluidParticle> far = Particles().Except(near).ToList();
		Assert.True(near.Count > 0 && far.Count > 0);

		m_manager.AddInteractionForces(at, FluidManager.InteractiveForceType.ATTRACTION_IFT, 0.5f, 2f);
		// Attraction gives each near particle a force of 2 times its mass along the unit direction
		// to the point: the offset times 2m, divided by the offset's length.
		foreach (FluidParticle p in near)
		{
			Vector2 pull = ((Vector2)at - p.m_position) * (2f * p.m_mass / ((Vector2)at - p.m_position).magnitude);
			Assert.True((p.m_force - pull).magnitude < 1e-3f);
		}
		// Repulsion with the same radius and strength cancels that force, so forces add up across
		// calls rather than replacing each other.
		m_manager.AddInteractionForces(at, FluidManager.InteractiveForceType.REPULTION_IFT, 0.5f, 2f);
		Assert.All(near, p => Assert.True(p.m_force.magnitude < 1e-3f));
		// The impulse then leaves a nonzero force no larger than 1 in either component, and
		// particles outside the radius keep zero force through all three calls.
		m_manager.AddInteractionForces(at, FluidManager.InteractiveForceType.IMPULSE_IFT, 0.5f, 2f);
		Assert.All(near, p => Assert.True(p.m_force.magnitude > 0f && Mathf.Abs(p.m_force.x) <= 1f && Mathf.Abs(p.m_force.y) <= 1f));
		Assert.All(far, p => Assert.Equal(Vector2.zero, p.m_force));
	}

	// water poured on the girl, who stands on the floor of Tile_5, made a basin
	void Pour()
	{
		// The emitter is 1.5 above the girl, with frequency 50 and up to 100 particles, inside
		// walls built on the level's Floor.
		Emitter(LevelScene.Girl.transform.position + new Vector3(0f, 1.5f, 0f), 100).m_frequency = 50;
		Basin(GameObject.Find("Floor"));
	}

	[Fact]
	public void LavaKillsTheGirl()
	{
		LevelScene.Load(() => {
			Pour();
			// With Fire as the kill type, the poured fluid puts her in the Death state within 20
			// frames and a DeathByFire clone appears under her.
			LevelScene.Girl.AddComponent<Player_FluidDestructor>().KillType = Player_Movement.KillTypes.Fire;
		});
		Host.Frames(20);

		Assert.Equal(Player_Movement.PlayerState.Death, LevelScene.Player.estadoPlayer);
		Assert.NotNull(LevelScene.Girl.transform.Find("DeathByFire(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WaterAroundTheGirlMakesHerSwim()
	{
		LevelScene.Load(Pour);
		Assert.Equal(Player_Movement.PlayerState.Normal, LevelScene.Player.estadoPlayer);
		Host.Frames(300);

		Assert.Equal(Player_Movement.PlayerState.Swimming, LevelScene.Player.estadoPlayer);

		// she turns as she swims left; her turned box stays on the floor
		Transform girl = LevelScene.Girl.transform;
		float x = girl.position.x;
		// The scene count is kept to show that no scene loads while she swims left.
		int loads = Host.LoadedScenes.Count;
		Host.SetButton("Left", true);
		for (int i = 0; i < 20; i++)
		{
			Host.Frame();
			// On each of the 20 frames, her collider's bottom stays within a 0.1 band around y
			// -2.97 while she turns.
			Assert.InRange(girl.collider.bounds.min.y, -3.02f, -2.92f);
		}
		Host.SetButton("Left", false);
		Assert.True(girl.position.x < x);
		Assert.Equal(loads, Host.LoadedScenes.Count);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LiquidTileTurnsOnClickPausingTheFluidAndCarryingItsParticles()
	{
		// The tile centre is read before loading and places the emitter, the floor and the mouse
		// click.
		Vector3 center = LevelScene.TileCenter(4);
		LevelScene.Load(() => {
			Transform tile = LevelScene.Tile(4);
			// The tile's Mouse_Rotation is removed at once and its rotation reset before
			// Mouse_RotationLiquid is added.
			Object.DestroyImmediate(tile.GetComponent<Mouse_Rotation>());
			tile.localRotation = Quaternion.identity;
			tile.gameObject.AddComponent<Mouse_RotationLiquid>();
			Emitter(center + Vector3.up, 30).m_frequency = 50;
			Basin(LevelScene.Box("Floor", "Untagged", tile, center + new Vector3(0f, -1.47f, 0f), new Vector3(3f, 1f, 1f), false));
		});
		Mouse_RotationLiquid liquid = LevelScene.Tile(4).GetComponent<Mouse_RotationLiquid>();
		Host.Frames(200);
		// Records the position of each particle whose object lies inside the tile's collider
		// bounds after 200 frames.
		Dictionary<FluidParticle, Vector2> before = Particles().Where(p => LevelScene.Tile(4).collider.bounds.Contains(p.GameObject.transform.position)).ToDictionary(p => p, p => p.m_position);

		Host.MousePosition = Camera.main.WorldToScreenPoint(center);
		Host.SetMouseButton(0, true);
		// Two frames with the mouse down over the tile centre start the turn, and while it turns
		// the manager's EnableSimulation is off.
		Host.Frames(2);
		Host.SetMouseButton(0, false);
		Assert.True(liquid.TileIsRotating && !m_manager.EnableSimulation);
		while (liquid.TileIsRotating) Host.Frame();

		// The turn ends at z 270, the girl is parented back to LevelProper and the simulation is
		// on again.
		Assert.Equal(270f, liquid.transform.eulerAngles.z, 1);
		Assert.Equal(GameObject.Find("LevelProper").transform, LevelScene.Girl.transform.parent);
		Assert.True(m_manager.EnableSimulation);
		Assert.True(before.Count > 20);
		foreach (KeyValuePair<FluidParticle, Vector2> p in before)
		{
			// Each recorded particle must have turned 90 degrees clockwise about the centre, so an
			// offset (dx, dy) becomes (dy, -dx); a particle 1 right of the centre is expected 1
			// below it, within 0.2.
			Vector2 turned = (Vector2)center + new Vector2(p.Value.y - center.y, center.x - p.Value.x);
			Assert.True((p.Key.m_position - turned).magnitude < 0.2f);
		}
		Assert.Empty(Host.Errors);
	}
}
