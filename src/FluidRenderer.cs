/*
 * Renders the layers in m_cullingMask with a second camera into the material's RenderTexture and
 * shows that texture on a quad in front of the reference camera. The helper camera copies the
 * reference camera's projection, sits at its position as a child and renders first because of its
 * lower depth. A quad parented to the reference camera sits at its near clip plane and is resized
 * whenever the screen resolution changes.
 */
using UnityEngine;

public class FluidRenderer : MonoBehaviour {
	public Camera m_referenceCamera;
	
	public Material m_renderMaterial;
	public LayerMask m_cullingMask;
	
	private Camera m_camera;

	private float m_width;
	private float m_height;

	private int m_resolutionCacheWidth;
	private int m_resolutionCacheHeight;

	// Use this for initialization
	void Start () {
		if (!m_referenceCamera)	{
			m_referenceCamera = Camera.main;	
		}
		
		GameObject cameraGobj = new GameObject("FluidCamera");
		m_camera = cameraGobj.AddComponent<Camera>();
		m_camera.isOrthoGraphic = m_referenceCamera.isOrthoGraphic;
		m_camera.orthographicSize = m_referenceCamera.orthographicSize;
		m_camera.depth = -1;
		m_camera.transform.parent = m_referenceCamera.transform;

		m_camera.transform.localPosition = Vector3.zero;
		
		m_camera.targetTexture = m_renderMaterial.mainTexture as RenderTexture;
		m_camera.cullingMask = m_cullingMask;
		
		// A camera created this way may carry an AudioListener; it is destroyed here so the
		// reference camera's listener is the one in use.
		AudioListener audioListener = m_camera.GetComponent<AudioListener>();
		if (audioListener) {
			Destroy(audioListener);
		}
		
		transform.position = m_referenceCamera.transform.position + m_referenceCamera.transform.forward * m_referenceCamera.nearClipPlane;
		transform.localScale = Vector3.one;
		
		if (!renderer) {
			gameObject.AddComponent<MeshRenderer>();
			gameObject.AddComponent<MeshFilter>();
		}

		renderer.sharedMaterial = m_renderMaterial;
		transform.parent = m_referenceCamera.transform;
	}

	void Update() {
		// The cached resolution starts at 0, so the first Update always builds the quad.
		if (Screen.width != m_resolutionCacheWidth
			|| Screen.height != m_resolutionCacheHeight) {
		
			m_resolutionCacheWidth = Screen.width;
			m_resolutionCacheHeight = Screen.height;

			m_camera.orthographicSize = m_referenceCamera.orthographicSize;
			RefreshRenderPlane();
		}
	}

	/// <summary>
	/// Sizes the quad to fill the orthographic view. An orthographic size of 5 at a 16:9 aspect
	/// gives a quad 10 units high and about 17.78 units wide.
	/// </summary>
	private void RefreshRenderPlane () {
		m_height = m_referenceCamera.orthographicSize * 2f;
		m_width = m_height * m_referenceCamera.aspect;
		
		Mesh m = GetComponent<MeshFilter>().sharedMesh;
		
		if (!m) {
			m = new Mesh();
			GetComponent<MeshFilter>().mesh = m;
		}
		
		m.vertices = new Vector3[] {
			new Vector3(m_width / 2f, -m_height / 2f, 0.01f), 
			new Vector3(-m_width / 2f, -m_height / 2f, 0.01f), 
			new Vector3(-m_width / 2f, m_height / 2f, 0.01f), 
			new Vector3(m_width / 2f, m_height / 2f, 0.01f)
		};
		
		m.uv = new Vector2[] {
			new Vector2(1, 0), 
			new Vector2(0, 0), 
			new Vector2(0, 1), 
			new Vector2(1, 1)
		};
		
		m.triangles = new int[]{0,1,2,0,2,3};
		m.RecalculateNormals();
	}
}
