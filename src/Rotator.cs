/*
 * Spins the object every frame at rotationSpeed degrees per second around each enabled local axis;
 * enabling several axes applies the rotations one after another.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public float rotationSpeed = 10;
    public bool RotateAroundX = true;
    public bool RotateAroundY;
    public bool RotateAroundZ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (RotateAroundX) transform.Rotate(rotationSpeed * Time.deltaTime, 0, 0);
        if (RotateAroundY) transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
        if(RotateAroundZ) transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
	}
}
