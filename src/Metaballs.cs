/// <summary>
/// Builds a textured quad mesh for the metaball billboard on this object's MeshFilter; with
/// ExecuteInEditMode the quad is also built when the component starts in the editor.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshFilter), typeof(UnityEngine.MeshRenderer))]
[UnityEngine.ExecuteInEditMode]
public class Metaballs: UnityEngine.MonoBehaviour {
    public float m_width;/**< Width of the metaball billboard. */
    public float m_height;/**< Height of the metaball billboard. */

    void Start () {
        SetSize(m_width, m_height);
    }

	void Update () {
	}

    /**
     * Set the size of the metaball billboard.
     * \param width The width of the billboard.
     * \param height The height of the billboard.
     */
    public void SetSize(float width, float height){
        m_width = width;
        m_height = height;
        UnityEngine.MeshFilter meshFilter = (UnityEngine.MeshFilter)GetComponent(typeof(UnityEngine.MeshFilter));

        if (!meshFilter){
            meshFilter = gameObject.AddComponent<UnityEngine.MeshFilter>();
        }

        // An existing shared mesh is rewritten in place, so every object using that mesh asset
        // changes too; only when none exists is a new mesh created.
        UnityEngine.Mesh mesh = meshFilter.sharedMesh;
        if(!mesh){
            mesh = new UnityEngine.Mesh();
            GetComponent<UnityEngine.MeshFilter>().mesh = mesh;
        }

        // The quad spans -m_width to m_width and -m_height to m_height, twice the field values
        // overall, with z taken from transform.position.z.
        mesh.vertices = new UnityEngine.Vector3[]{
            new UnityEngine.Vector3(m_width, -m_height, transform.position.z), 
            new UnityEngine.Vector3(-m_width, -m_height, transform.position.z), 
            new UnityEngine.Vector3(-m_width, m_height, transform.position.z), 
            new UnityEngine.Vector3(m_width, m_height, transform.position.z)
        };

        mesh.uv = new UnityEngine.Vector2[]{
            new UnityEngine.Vector2(1, 0),
            new UnityEngine.Vector2(0, 0),
            new UnityEngine.Vector2(0, 1),
            new UnityEngine.Vector2(1, 1)
        };

        // Two triangles share the diagonal from vertex 0 to 2 and together cover the quad; vertex
        // i uses UV i.
        mesh.triangles = new int[]{
            0, 1, 2,
            0, 2, 3
        };

        mesh.RecalculateNormals();
    }
}
