/*
 * Moves a platform back and forth between pointA and pointB, optionally on to pointC, through a
 * state machine that Update advances once per frame. Each frame it pins the platform and its
 * points to the z plane, steps toward the current target and switches to a wait state once within
 * 0.1 × levelScale of it. Colliding objects are parented under a child object made in Start so
 * they ride along. Objects tagged "Movables" are tracked so IsBlockedByMovable can reverse the
 * platform before a carried object hits something. Deactivating forces Idle, and reactivating
 * resumes the last travel state held in estadoAnterior.
 */
using UnityEngine;

public class Mover_Platform : MonoBehaviour
{
	public enum Estado
	{
		Idle,
		TraveltoA,
		WaitinA,
		TraveltoB,
		WaitinB,
		Cinematic,
		TraveltoC,
		WaitinC
	}
	
	private const string m_moveSound = "Plataform_Moving";
	private const string m_stopSound = "Plataform_Stop";
	
	/// <summary>
	/// Seconds spent in the current wait state. WaitinA, WaitinB and WaitinC all share it through
	/// WaitIsOver, which resets it to zero when a wait ends.
	/// </summary>
	private float timeOut;
	public Transform pointA;
	public Transform pointB;
	public bool hasExtraPoint;
	public Transform pointC;
	public bool FromC;
	public bool CarringMovables;
	/// <summary>
	/// Unscaled raycast length used by IsBlockedByMovable: 25 for a Hazard_Boulder and 17 for any
	/// other movable.
	/// </summary>
	private float MovableSize;
	public Transform Boulder;
	public LayerMask PlatMask;
	public bool activated;
	public Estado estadoActual;
	private GameObject Emptyobject;
	private string m_soundTag;
	public float moveSpeed = 100f;
	public float WaitSeconds = 1f;
	public float zplane = 5f;
	/// <summary>
	/// Last travel state, which Update restores when activated is set again after Idle.
	/// </summary>
	public Estado estadoAnterior = Estado.TraveltoA;
	/// <summary>
	/// Stays 1 unless an object named "LevelProper" exists, in which case Start sets it to 0.047.
	/// It scales speed, the arrival threshold and the blocking distances.
	/// </summary>
	private float levelScale = 1f;
	private bool m_isFirstTime = true;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, pointA.position);
		Gizmos.DrawLine(transform.position, pointB.position);
		if (hasExtraPoint)
			Gizmos.DrawLine(transform.position, pointC.position);
	}
	
	// Use this for initialization
	void Start()
	{
		m_soundTag = transform.ToString();
		if (GameObject.Find("LevelProper"))
			levelScale = 0.047f;
		
		estadoAnterior = Estado.TraveltoA;
		// Colliding objects are reparented to this child so they follow the platform's movement.
		Emptyobject = new GameObject("Empty Object");
		Emptyobject.transform.parent = transform;
		
		// Called here as well as in Update so the points are already on the plane before the first
		// move.
		KeepOnPlane();
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Every colliding object is reparented, not only movables.
		collision.gameObject.transform.parent = Emptyobject.transform;
		if (collision.transform.tag == "Movables")
		{
			CarringMovables = true;
			Boulder = collision.transform;
			if (collision.transform.GetComponent<Hazard_Boulder>())
				MovableSize = 25f;
			else
				MovableSize = 17f;
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if (collision.transform.tag == "Movables")
		{
			// Movables go back to the platform's own parent, and anything else is detached to the
			// scene root.
			collision.gameObject.transform.parent = transform.parent;
			CarringMovables = false;
			Boulder = null;
		}
		else
		{
			collision.gameObject.transform.parent = null;
		}
		
		if (collision.transform.name == "Girl")
			collision.transform.parent = null;
	}
	
	// Update is called once per frame
	void Update()
	{
		// An inactive platform always drops to Idle, which stops the move sound.
		if (activated)
		{
			if (estadoActual == Estado.Idle)
				estadoActual = estadoAnterior;
		}
		else
		{
			estadoActual = Estado.Idle;
		}
		
		KeepOnPlane();
		
		switch (estadoActual)
		{
		case Estado.Idle:
			Grid.SFX.StopSFX(m_moveSound, m_soundTag);
			break;
			
		case Estado.TraveltoA:
			MoveTowardsPoint(pointA);
			estadoAnterior = Estado.TraveltoA;
			// A blocked carried movable reverses the platform toward B at once. The arrival check
			// for A below still runs in the same frame.
			if (IsBlockedByMovable(pointA))
				estadoActual = Estado.TraveltoB;
			
			if (Vector3.Distance(transform.position, pointA.position) < 0.1f * levelScale)
			{
				estadoActual = Estado.WaitinA;
				Grid.SFX.StopSFX(m_moveSound, m_soundTag);
				// The platform starts at A, so the first arrival stays silent
				if (!m_isFirstTime)
					Grid.SFX.PlaySFX(m_stopSound, m_soundTag, false, null, 1f);
				else
					m_isFirstTime = false;
			}
			break;
			
		case Estado.WaitinA:
			if (WaitIsOver())
			{
				estadoActual = Estado.TraveltoB;
				FromC = false;
				Grid.SFX.PlaySFX(m_moveSound, m_soundTag, false, null, 1f);
			}
			break;
			
		case Estado.TraveltoB:
			MoveTowardsPoint(pointB);
			estadoAnterior = Estado.TraveltoB;
			if (IsBlockedByMovable(pointB))
				estadoActual = Estado.TraveltoA;
			
			if (Vector3.Distance(transform.position, pointB.position) < 0.1f * levelScale)
			{
				estadoActual = Estado.WaitinB;
				Grid.SFX.StopSFX(m_moveSound, m_soundTag);
				Grid.SFX.PlaySFX(m_stopSound, m_soundTag, false, null, 1f);
			}
			break;
			
		case Estado.WaitinB:
			if (WaitIsOver())
			{
				// FromC is set on leaving C and cleared on leaving A. This gives the cycle A → B →
				// C → B → A → B → C, so B only leads to C on the way out from A.
				if (hasExtraPoint && !FromC)
					estadoActual = Estado.TraveltoC;
				else
					estadoActual = Estado.TraveltoA;
				Grid.SFX.PlaySFX(m_moveSound, m_soundTag, false, null, 1f);
			}
			break;
			
		case Estado.TraveltoC:
			MoveTowardsPoint(pointC);
			estadoAnterior = Estado.TraveltoC;
			if (Vector3.Distance(transform.position, pointC.position) < 0.1f * levelScale)
			{
				estadoActual = Estado.WaitinC;
				Grid.SFX.StopSFX(m_moveSound, m_soundTag);
				Grid.SFX.PlaySFX(m_stopSound, m_soundTag, false, null, 1f);
			}
			break;
			
		case Estado.WaitinC:
			if (WaitIsOver())
			{
				FromC = true;
				estadoActual = Estado.TraveltoB;
				Grid.SFX.PlaySFX(m_moveSound, m_soundTag, false, null, 1f);
			}
			break;
			
		case Estado.Cinematic:
			// Cinematic turns the platform into a kinematic, gravity-free trigger, and it stays
			// there until activated is cleared.
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			collider.isTrigger = true;
			break;
		}
	}
	
	private void KeepOnPlane()
	{
		SetOnPlane(transform);
		SetOnPlane(pointA);
		SetOnPlane(pointB);
		if (hasExtraPoint)
			SetOnPlane(pointC);
	}
	
	private void SetOnPlane(Transform target)
	{
		target.position = new Vector3(target.position.x, target.position.y, zplane);
	}
	
	private void MoveTowardsPoint(Transform target)
	{
		// MoveTowards never overshoots the target. For example, moveSpeed 100, levelScale 0.047
		// and deltaTime 0.02 give a step of 0.094 units per frame.
		transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed * levelScale * Time.deltaTime);
	}
	
	/// <summary>
	/// Counts the waiting time up and resets it once the wait is over.
	/// </summary>
	private bool WaitIsOver()
	{
		// At 60 fps with WaitSeconds 1, this returns true after about 60 calls. Any time past the
		// limit is discarded when it resets.
		timeOut += Time.deltaTime;
		if (timeOut >= WaitSeconds)
		{
			timeOut = 0f;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Whether a carried movable in front of the platform is about to hit something near the target point.
	/// </summary>
	private bool IsBlockedByMovable(Transform target)
	{
		if (!CarringMovables)
			return false;
		
		float platformDistance = Vector3.Distance(transform.position, target.position);
		// A movable counts as blocking only when it sits closer to the target than the platform
		// does, meaning it is ahead of the platform.
		if (platformDistance <= Vector3.Distance(Boulder.position, target.position))
			return false;
		// The check only runs within 18 × levelScale of the target.
		if (platformDistance >= 18f * levelScale)
			return false;
		
		RaycastHit hit;
		// Casts from the platform toward the target over MovableSize × levelScale, limited to the
		// PlatMask layers.
		if (!Physics.Raycast(transform.position, target.position - transform.position, out hit, MovableSize * levelScale, PlatMask.value))
			return false;
		
		Debug.DrawLine(transform.position, hit.point, Color.white, 10f);
		print(hit.transform.name);
		// Hits on objects tagged "Tile" or named "LevelBounds_Bottom" do not count as blocking.
		return hit.transform.tag != "Tile" && hit.transform.name != "LevelBounds_Bottom";
	}
}
