using UnityEngine;

public class Target_Beam : MonoBehaviour {

	public Vector3 V1;
	public Vector3 V2;
	public Vector3 V3;
	public Vector3 V4;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public Vector3 Deflect ()
	{
		int side = transform.parent.GetComponent<Mouse_Rotation>().TileSide;
		switch (side)
		{
		case 1:
			return V1;
		case 2:
			return V2;
		case 3:
			return V3;
		case 4:
			return V4;
		default:
			return V1;
		}
	}
}
