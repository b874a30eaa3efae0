/*
 * Runs a 2D particle fluid inside Unity and mirrors each simulated particle as a pooled game
 * object. Scene FluidEmitter components register before Start, which builds one
 * FluidParticleEmitter per emitter and uses the list index as its Id; that Id is later used to
 * look up emitter settings for each particle. Each Update steps emission, runs the SPH solver and
 * collision resolver, culls particles that drift too far, and resizes a trigger box around the
 * simulation bounds. Non-trigger Box and Sphere colliders entering that trigger become collision
 * volumes. Destroyed particles are deactivated and cached, and the next emission reuses them
 * before instantiating a prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class FluidManager : MonoBehaviour {
	public enum InteractiveForceType {
		ATTRACTION_IFT,
		REPULTION_IFT,
		IMPULSE_IFT,
	}

	public delegate void ParticleDelegate(FluidParticleUnity fpu);
	public delegate void ParticleEmitDelegate(FluidParticleUnity fpu, FluidParticleEmitter emitter);

	public enum RenderType {
		Normal,
		ParticleRenderer
	}

	/// <summary>
	/// Copied into the particle system's Enabled flag each Update, and gates both the solver and
	/// the collision pass.
	/// </summary>
	private bool m_enableSimulation = true;

	public bool m_disableRender;
	public RenderType m_renderType = RenderType.Normal;

	public static string ms_version = "0.0.7";
	public float m_cellSpace = 0.375f;
	public float m_timeStep = 0.01f;
	public Vector2 m_gravity = new Vector2(0f, -9.81f);
	
	public FluidRenderer m_fluidRenderer;
	
	private SPHSimulation m_fluidSim;
	
	private FluidParticleSystem m_fluidParticleSystem; // The wrapper containing the fluid particles.
	private List<FluidEmitter> m_sphEmitters = new List<FluidEmitter>();	
	private List<FluidParticleUnity> m_fluidParticlesUnity = new List<FluidParticleUnity>();	// Game object wrappers of the fluid particles.
	
	public List<ParticleDelegate> m_destroyParticleDelegateList = new List<ParticleDelegate>();
	public List<ParticleEmitDelegate> m_emitParticleDelegateList = new List<ParticleEmitDelegate>();	
	
	/// <summary>
	/// Pool of deactivated wrappers that DestroyFluidParticle fills and OnParticleEmitted drains
	/// first.
	/// </summary>
	List<FluidParticleUnity> m_cachedParticles = new List<FluidParticleUnity>();	// Game object wrappers of the fluid particles.
		
	/// <summary>
	/// Leftover frame time for SimulationUpdate; a solver step is taken only once at least
	/// m_timeStep has built up.
	/// </summary>
	private float m_accTime; // Accumulation time parameter.

	private CollisionResolver m_collisionSolver;

	private Transform m_fluidContainer;
	
	public bool EnableSimulation {
		get { return m_enableSimulation; } 
		set { m_enableSimulation = value; }
	}

	public float CellSpace {
		get { return m_cellSpace; }
	}


	public List<FluidParticleUnity> FluidParticlesUnity {
		get {
			return this.m_fluidParticlesUnity;
		}
	}

	public int FluidParticleCount {
		get { return m_fluidParticlesUnity.Count; } 
	}


	public void AddDestroyParticleDelegate(ParticleDelegate del) {
		m_destroyParticleDelegateList.Add(del);
	}

	public void AddEmitParticleDelegate(ParticleEmitDelegate del) {
		m_emitParticleDelegateList.Add(del);
	}

	public void RegisterFluidEmitter(FluidEmitter emitter) {
		if (m_sphEmitters.Contains(emitter)) {
			Debug.LogError(emitter.name + " was already registerd!");
		} else {
			m_sphEmitters.Add(emitter);
		}
	}

	private static FluidManager m_instance;
	
	/// <summary>
	/// Finds the scene instance lazily on first use and caches it, so it returns null only while no
	/// FluidManager exists.
	/// </summary>
	public static FluidManager GetInstance() {
		if (m_instance == null) {
			m_instance = FindObjectOfType(typeof(FluidManager)) as FluidManager;
			
			if (m_instance == null && Application.isEditor && Debug.isDebugBuild) {
				Debug.LogError("Could not locate a FluidManager object. You need to have exactly one FluidManager in the scene.");
			}
		}
		
		return m_instance;
	}
	
	public static bool Exists() {
		return m_instance != null;
	}
	
	public void Awake() {
		// A second instance only logs an error and leaves the first one registered, but it still
		// runs the setup below for itself.
		if (m_instance != null && m_instance != this) {
			if (Debug.isDebugBuild) {
				Debug.LogError("You can only have one instance of this singleton object in existence.");
			}
		} else {
			m_instance = this;
		}
		
		Application.targetFrameRate = 120;
		
		// Create the renderer only once
		if (m_fluidRenderer) {			
			Instantiate(m_fluidRenderer);
		}

		// Create one instance of the SPH simulation
		m_fluidSim = new SPHSimulation(m_cellSpace, new Rect(0,0,1,1));
		m_collisionSolver = new CollisionResolver ();

		// Create a fluid particle system.
		m_fluidParticleSystem = new FluidParticleSystem();
		m_accTime = 0f;
	}
	
	public void Start() {
		
		// The legacy emitter is kept from emitting on its own; particles are pushed into it by
		// hand in OnParticleEmitted and SyncFluidParticles.
		if (m_renderType == RenderType.ParticleRenderer) {
			gameObject.AddComponent("EllipsoidParticleEmitter");
			gameObject.particleEmitter.emit = false;
			gameObject.AddComponent<ParticleRenderer>();
		}

		// Each emitter's list index becomes its Id, and later lookups index m_sphEmitters by that
		// Id. Emitters therefore have to be registered before this runs, and the list order must
		// not change afterwards.
		for (int i=0;i < m_sphEmitters.Count;++i) {
			FluidEmitter e = m_sphEmitters[i];	
			var fp = new FluidParticleEmitter(i);
			fp.Position		= e.transform.position;
			fp.MaxParticles = e.m_maxParticles;
			fp.VelocityMin  = e.m_particleMinVelocity;
			fp.VelocityMax  = e.m_particleMaxVelocity;
			fp.Size			= e.m_size;
			fp.Direction	= e.m_particleDirection;
			fp.Distribution = e.m_emitionDistribution;
			fp.Frequency	= e.m_frequency;
			fp.ParticleMass = e.m_particleMass; 
			fp.AddParticleEmittedDelegate(new FluidParticleEmitter.ParticleEmittedDelegate(OnParticleEmitted));
			m_fluidParticleSystem.Emitters.Add(fp);

			foreach(Collider customCollider in e.m_customColliderList) {
				AddCollider(customCollider, false, false);
			}
		}

		// An existing collider on this object must be a BoxCollider, because it is cast to one
		// here and again in Update.
		Collider c = this.gameObject.collider ? this.gameObject.collider : this.gameObject.AddComponent<BoxCollider>();
		c.isTrigger = true;

		((BoxCollider) c).center = this.transform.position;

		// Add reigidbody for OnTriggerEnter event
		Rigidbody r = gameObject.rigidbody ? gameObject.rigidbody : gameObject.AddComponent<Rigidbody>();
		// A kinematic Rigidbody lets this trigger receive OnTriggerEnter and OnTriggerExit without
		// being moved by physics.
		r.isKinematic = true;
		r.Sleep();
	}

	/// <summary>
	/// Called by a FluidParticleEmitter for each new particle. It takes a pooled wrapper if one is
	/// available and otherwise instantiates the emitter's prefab. It then links the wrapper to the
	/// particle and copies the per-emitter render and lifetime settings. Finally it applies the
	/// emitter's physics settings through SyncParticle and notifies the emit delegates.
	/// </summary>
	void OnParticleEmitted( FluidParticle p, FluidParticleEmitter emitter ) {
		FluidEmitter fe = m_sphEmitters[emitter.Id];


		FluidParticleUnity fpu = null;

		// Reuses the oldest cached wrapper, and Reset refills its life so it does not start at
		// zero.
		if (m_cachedParticles.Count > 0) {
			fpu = m_cachedParticles[0];
			fpu.gameObject.SetActive(true);
			m_cachedParticles.Remove(fpu);
		} else {
			fpu = (FluidParticleUnity) Instantiate(fe.m_particlePrefab);
		}

		fpu.Reset();
		fpu.RenderType = m_renderType;
			
		if (m_disableRender) {
			fpu.renderer.enabled = false;
		}
		
		if (gameObject.renderer) {
			renderer.enabled = !m_disableRender;
			
			if (!gameObject.renderer.sharedMaterial) {
				gameObject.renderer.material = fpu.renderer.material;
			} 
		}

		GameObject go = fpu.gameObject;
		// The instance id makes every wrapper's name unique, and the same name is stored on the
		// simulated particle.
		go.name = "FluidParticle_" + go.GetInstanceID();
		p.m_name = go.name;

		// Create Manager Container
		if (!m_fluidContainer) {
			m_fluidContainer = new GameObject("SphContainer").transform;
		}
		
		go.transform.parent = m_fluidContainer;
			
		Vector3 pos = p.m_position;
		// The simulation is 2D, so depth comes from the emitter's z rather than from the particle.
		pos.z = fe.transform.position.z;
		go.transform.position = pos;
		go.layer = gameObject.layer;
		
		fpu.FluidParticle = p;
		fpu.SetSize (fe.m_particleSize, fe.m_particleSize);
		fpu.VelocityDistortion = fe.m_particleVelocityDistortion;
		fpu.LifeTime = fe.m_particleLifetime;
		fpu.MinNeiborCount = fe.m_particleMinNeigborhood;
		
		m_fluidParticlesUnity.Add(fpu);

		
		if (gameObject.particleEmitter) {
			List<Particle> list =
				new List<Particle>(gameObject.particleEmitter.particles);
			
			list.Add(CreateLegacyParticle(p));
			
			gameObject.particleEmitter.particles = list.ToArray();
		}
		
		SyncParticle(p);

		foreach(ParticleEmitDelegate del in m_emitParticleDelegateList) {
			del(fpu, emitter);
		}

	}

	/// <summary>
	/// Builds a legacy Particle from the simulated one and stores it on the particle so
	/// FluidParticleUnity can move it later. If the particle has no linked GameObject, it is given
	/// zero size and removed from the simulation.
	/// </summary>
	Particle CreateLegacyParticle(FluidParticle p) {
		Particle lp = new Particle();
		
		lp.position =  p.m_position;
		lp.startEnergy = p.m_life;
		lp.energy = p.m_life;
		lp.size = p.m_size;
		lp.velocity = p.m_velocity;

		// Save the legacy particle to the unity particle for later edition
		p.m_legacyParticle = lp;
		
		if (!p.GameObject) {
			p.m_legacyParticle.size = 0f ;
			DestroyFluidParticle(p);
		}
		
		return lp;
	}

	public FluidEmitter GetEmitterFromFluidParticle (FluidParticle p) {
		return m_sphEmitters[p.Emitter.Id];
	}

	/// <summary>
	/// Rebuilds the legacy particle array and destroys particles whose distance from their emitter,
	/// measured in the xy plane, is at least m_maxParticleDistance. For example, with a limit of 3,
	/// a particle at (3,0) and an emitter at the origin gives a squared distance of 9, which is at
	/// least 9, so the particle is removed.
	/// </summary>
	private void SyncFluidParticles() {
		Particle[] legacyParticles = null;
		
		if (gameObject.particleEmitter){
			legacyParticles = new Particle[m_fluidParticleSystem.Particles.Count];
		}
		
		for (int i=0;i < m_fluidParticleSystem.Particles.Count; ++i) {
			FluidParticle p = m_fluidParticleSystem.Particles [i];
			
			if (gameObject.particleEmitter) {
				// Sync with legacy particle
				legacyParticles[i] = CreateLegacyParticle(p);
			}
			
			FluidEmitter fe = m_sphEmitters [p.Emitter.Id];
			
			Vector3 emitOriFromParticle = fe.transform.position - new Vector3(p.m_position.x, p.m_position.y, fe.transform.position.z);
			if (emitOriFromParticle.sqrMagnitude >= fe.m_maxParticleDistance*fe.m_maxParticleDistance) {
				DestroyFluidParticle(p);
			}

			// A removed particle's place is taken by the next one
			if (i < m_fluidParticleSystem.Particles.Count && m_fluidParticleSystem.Particles[i] != p) {
				// Removing a particle shifts the next one into slot i, so the index steps back to
				// examine that slot again.
				--i;
			}
		}

		if (gameObject.particleEmitter) {
			gameObject.particleEmitter.particles = legacyParticles;
		}
	}
					
	/// <summary>
	/// Copies the emitter's physical settings onto a particle. Gravity is scaled by mass, so a mass
	/// of 2 gives (0, -19.62). If rotation-based gravity is enabled, that vector is also turned by
	/// the target's rotation.
	/// </summary>
	private void SyncParticle(FluidParticle p) {
		FluidEmitter fe = m_sphEmitters [p.Emitter.Id];
		
		p.m_mass			= fe.m_particleMass;
		p.m_gasConstant		= fe.m_gasConstant;
		p.m_densityOffset   = fe.m_densityOffset;
		
		p.m_margin			= fe.m_particleMargin;
		p.Damping			= fe.m_particleDamping;
		p.m_viscosity		= fe.m_viscosity;
		p.m_bounciness		= fe.m_bouciness;
		p.m_friction		= fe.m_friction;
		p.m_collisionForce	= fe.m_collisionForce;

		Vector2 gravity = m_gravity * p.m_mass;

		if (fe.m_rotationBasedGravity) {
			if (!fe.m_targetRotationGravity) {
				Debug.LogError("You need to setup a Target Rotation Gravity Gamebobject before you use  Rotation Based Gravity.");
			} else {
				gravity = fe.m_targetRotationGravity.rotation * (Vector3) gravity;
			}
		} 

		p.m_gravity			= gravity;
	}

	// To ensure correct simulation
	public void Update() {
		// Emission runs every frame even when the solver is off; whether anything is emitted then
		// depends on the Enabled flag.
		m_fluidParticleSystem.Enabled = m_enableSimulation;

		// Update the particle system ( emitter )		
		m_fluidParticleSystem.Update(m_timeStep);
		
		if (m_enableSimulation) {
			// Simulate the particle system
			m_fluidSim.Calculate(m_fluidParticleSystem.Particles,m_timeStep);

			// Resolve collision
			m_collisionSolver.Solve (m_fluidParticleSystem.Particles);
		}
		
		// Rotation is forced to identity every frame, so emitter directions and the trigger box
		// stay in unrotated world axes.
		transform.rotation = Quaternion.identity;
		SyncFluidParticles ();
		
		RefreshShpValues();


		// Update collider (for trigger to add collider)
		Vector3 c = m_fluidSim.m_bounds.center - transform.position;
		// The box center is relative to this object's position and flattened to z 0, so the
		// trigger covers the live bounds of the simulation.
		c.z = 0f;
		((BoxCollider) collider).center = c ;

		((BoxCollider) collider).size = m_fluidSim.m_bounds.size;
		transform.position = transform.position;
	}

	/// <summary>
	/// Even if you don't want simulation in a rendered frame, you must want to update in phisics.
	/// </summary>
	public void SimulationUpdate() {
		if (m_enableSimulation) {
			
			if (m_accTime >= m_timeStep) {
				
				m_accTime -= m_timeStep;
				
				// Simulate the particle system
				m_fluidSim.Calculate(m_fluidParticleSystem.Particles, m_timeStep);
				
				// Resolve collision
				m_collisionSolver.Solve (m_fluidParticleSystem.Particles);
			}
		}
		
		m_accTime += Time.deltaTime;
	}

	private void ClearFluidParticles() {
		foreach (FluidParticleUnity p in m_fluidParticlesUnity) {
			Destroy(p.gameObject);
		}
		m_fluidParticlesUnity.Clear();
	}

	/// <summary>
	/// Pushes emitter transforms into the simulation's emitters each frame. The Direction is
	/// expressed relative to this object's local rotation.
	/// </summary>
	public void RefreshShpValues() {
		for (int p=0; p < m_sphEmitters.Count;++p) {
			m_fluidParticleSystem.Emitters[p].Position  = m_sphEmitters[p].transform.position;
			m_fluidParticleSystem.Emitters[p].Direction = Quaternion.Inverse(transform.localRotation) * m_sphEmitters[p].m_particleDirection;
		}

		Physics.gravity = m_gravity;
	}

	/// <summary>
	/// Runs the destroy delegates before anything is removed, so listeners still see a linked
	/// wrapper. The wrapper is then deactivated and pooled rather than destroyed.
	/// </summary>
	public void DestroyFluidParticle(FluidParticleUnity fluidParticleUnity, bool immediate=true) {

		if (!fluidParticleUnity.FluidParticle.GameObject) {
			// Destroy by control so somethings program bug.
			Debug.LogError("Trap");
		}
		
		foreach (ParticleDelegate del in m_destroyParticleDelegateList) {
			del (fluidParticleUnity);
		}
		
		m_fluidParticlesUnity.Remove (fluidParticleUnity);
		m_fluidParticleSystem.RemoveParticle (fluidParticleUnity.FluidParticle);

		fluidParticleUnity.gameObject.SetActive(false);

		m_cachedParticles.Add(fluidParticleUnity);
	}
	
	// The Collider OnTriggerExit/OnTriggerEnter event doesn't sync. nicely when the GameObject containing a trigger destroyed. Method used by Collider.
	public void DestroyFluidParticle(FluidParticle particle) {
		m_fluidParticleSystem.RemoveParticle (particle);
		
		if (particle.GameObject == null) {
			return;
		}
		
		FluidParticleUnity fp = particle.GameObject.GetComponent<FluidParticleUnity>();
		
		if (fp) {
			DestroyFluidParticle(fp);
		}
	}

	/// <summary>
	/// The direction runs from the particle to worldPos. Attraction and repulsion add a push of
	/// magnitude × mass along or against that direction. For example, magnitude 5 and mass 2 give a
	/// force of length 10. An impulse adds an independent random value in [-0.5, 0.5) × magnitude
	/// on each axis, and it is not scaled by mass.
	/// </summary>
	public void AddInteractionForces(Vector3 worldPos, InteractiveForceType forceType, float range, float magnitude) {
		foreach (FluidParticle p in m_fluidParticleSystem.Particles) {
			Vector2 dir = (Vector2)worldPos - p.m_position;

			if (forceType == InteractiveForceType.IMPULSE_IFT && dir.sqrMagnitude < range * range) {
				p.m_force.x += (Random.value - 0.5f) * magnitude;
				p.m_force.y += (Random.value - 0.5f) * magnitude;
			}

			if ((InteractiveForceType.ATTRACTION_IFT == forceType)
			    ||
			    (forceType == InteractiveForceType.REPULTION_IFT)) {
				if (dir.sqrMagnitude < range * range) {
					dir.Normalize();

					dir.x *= magnitude * p.m_mass;
					dir.y *= magnitude * p.m_mass;
					
					p.m_force += (InteractiveForceType.ATTRACTION_IFT == forceType) ? dir : -dir;
				}
			}
		} 
	}

	public void AddFluidCollisionDelegate(CollisionResolver.FluidCollisionDelegate del) {
		m_collisionSolver.AddCollisionDelegate(del);
	}

	public void RemoveFluidCollisionDelegate(CollisionResolver.FluidCollisionDelegate del) {
		m_collisionSolver.RemoveCollisionDelegate(del);
	}

	/// <summary>
	/// Only Box and Sphere colliders are accepted, and each collider is registered at most once. A
	/// sphere becomes a point volume whose margin is half the larger of its x and y bounds sizes. A
	/// box becomes an OBB with the given flags. Both take their position from the world bounds
	/// center at the moment they are added.
	/// </summary>
	public void AddCollider(Collider other, bool opaque = true, bool receiveCollision = true) {
		if (m_collisionSolver.BoundingVolumes.ContainsKey(other)
			||	(!(other is BoxCollider) && !(other is SphereCollider))) {
			return;
		}

		BoundingVolume bv = null;
			
		if (other is SphereCollider) {
			bv = new PointVolume();
			bv.Axis = new Vector2[]{new Vector2(1f, 0f), new Vector2(0f, 1f)};
			bv.Margin = Mathf.Max(other.bounds.size.x, other.bounds.size.y) / 2f;
		} else {
			bv = new OBB();
			bv.Opaque = opaque;
			bv.ReceiveCollision = receiveCollision;
			((OBB) bv).Extents = other.bounds.extents;
		}

		bv.gameObject = other.gameObject;
		bv.Position = other.bounds.center;
		m_collisionSolver.BoundingVolumes.Add(other, bv);
	}

	public void RemoveCollider(Collider other) {
		// If other is not registered or it's trigger, just return
		if (!m_collisionSolver.BoundingVolumes.ContainsKey(other) || other.isTrigger) {
			return;
		}

		m_collisionSolver.BoundingVolumes.Remove(other);
	}

	// Add collider when the object enters to the trigger collider
	void OnTriggerEnter (Collider other) {
		if (!other.isTrigger) {
			AddCollider(other, true, true);	
		}
	}

	void OnTriggerExit (Collider other) {
		RemoveCollider(other);
	}

	void OnDrawGizmos() {
		if (!Application.isPlaying) {
			return;
		}

		// Draws Height + 1 horizontal and Width + 1 vertical lines, spaced one cell apart from the
		// top-left corner of the domain.
		for (int i = 0; i <= m_fluidSim.m_grid.Height; ++i) {
			Debug.DrawLine(
				new Vector3(m_fluidSim.m_grid.Domain.xMin, m_fluidSim.m_grid.Domain.yMax - i * m_fluidSim.m_grid.CellSpace, transform.position.z),
				new Vector3(m_fluidSim.m_grid.Domain.xMax, m_fluidSim.m_grid.Domain.yMax - i * m_fluidSim.m_grid.CellSpace, transform.position.z),
				Color.red);
		}

		for (int i = 0; i <= m_fluidSim.m_grid.Width; ++i) {
			Debug.DrawLine(
				new Vector3(m_fluidSim.m_grid.Domain.xMin + i * m_fluidSim.m_grid.CellSpace, m_fluidSim.m_grid.Domain.yMax, transform.position.z),
				new Vector3(m_fluidSim.m_grid.Domain.xMin + i * m_fluidSim.m_grid.CellSpace, m_fluidSim.m_grid.Domain.yMin, transform.position.z),
				Color.red);
		}
	}
}
