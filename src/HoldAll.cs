/*
 * Keeps this object alive across scene loads, exposes it as m_instance, and sets the target frame
 * rate to 120 on Start.
 */
using UnityEngine;

public class HoldAll : MonoBehaviour {

    //singleton
    public static HoldAll m_instance = null;

    // Use this for initialization
    void Start () {

        //Force 120fps on non vsync
        Application.targetFrameRate = 120;

    }

	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        // the scene that holds it loaded again: keep the first
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(transform.gameObject);

    }
}
