/*
 * While the parent tile's TileSide equals Side, the hinge's max limit shrinks by 25 degrees per
 * second until it is no longer positive. On any other side, the starting limits are restored.
 */
using UnityEngine;

public class Jotun_TreeFix : MonoBehaviour {

    public GameObject ParentTile;

    public JointLimits limits;
    public JointLimits startlimits;
    public int Side = 1;

    // Use this for initialization
    void Start () {
        limits = hingeJoint.limits;
        startlimits = hingeJoint.limits;
	}
	
	// Update is called once per frame
	void Update () {

        if (ParentTile.GetComponent<Mouse_Rotation>().TileSide == Side)
        {
            if(limits.max > 0.0f)
            {
                // A starting max of 60 reaches zero in about 2.4 seconds, and the last step can
                // dip slightly below zero.
                limits.max = limits.max - 25.0f * Time.deltaTime;
            }
            hingeJoint.limits = limits;
        }
        else
        {
            //restart the Jotun fix
            limits.max = startlimits.max;
            hingeJoint.limits = startlimits;
        }
	}
}
