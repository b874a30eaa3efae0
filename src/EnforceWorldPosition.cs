/*
 * Each Update overwrites the world position axes whose flag is set with the matching fixed value
 * and leaves the other axes unchanged.
 */
using UnityEngine;

public class EnforceWorldPosition : MonoBehaviour {
	
	public bool X = false;
	public float XPosition = 0.0f;
	public bool Y = false;
	public float YPosition = 0.0f;
	public bool Z = false;
	public float ZPosition = 0.0f;

	void Start () {} 

	void Update () 
	{
		if(X)
		{
			transform.position = new Vector3(XPosition, transform.position.y, transform.position.z);
		}

		if(Y)
		{
			transform.position = new Vector3(transform.position.x, YPosition, transform.position.z);
		}

		if(Z)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, ZPosition);
		}
	}
}
