/*
 * Shows this renderer only while the parent tile's Mouse_Rotation TileSide equals sideThatEnables,
 * checked every frame.
 */
using UnityEngine;

public class Trigger_TextAppear : MonoBehaviour
{
    public int sideThatEnables;

    void Start ()
    {
	
    }

    void Update ()
    {
	   if(transform.parent.GetComponent<Mouse_Rotation>().TileSide == sideThatEnables)
	   {
		   renderer.enabled = true;
	   }
	   else 
	   {
		   renderer.enabled = false;
	   }
    }
}
