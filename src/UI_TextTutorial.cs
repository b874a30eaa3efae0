/*
 * Shows one tutorial prompt whose texture depends on its Type and on whether a controller is in
 * use. The prompt starts invisible. Only the Rotate type is animated here: it turns with its
 * parent's Mouse_Rotation tile and fades in once the player has moved past a fixed x position.
 * Once Finished is true, whether set here or elsewhere since it is public, the prompt fades to
 * zero at half an alpha unit per second.
 */
using UnityEngine;

public class UI_TextTutorial : MonoBehaviour {

	/// <summary>
	/// Which prompt this is; Feather gets no controller texture below, so it keeps the texture the
	/// material already has.
	/// </summary>
	public enum Type{
		Move = 0,
		Rotate,
		Feather,
		Jump,
		Climb
	};

	private GameObject target;
	private GameObject cursor;
	public bool Finished;
	private float timer;

	//controller axis
	public Texture tabletTouch;
	public Texture controllerRotate;
	public Texture controllerJump;
	public Texture controllerMove;
	public Texture controllerClimb;

	public GameObject ControlA;
	public GameObject ControlB;

	public Type currentType;
		
	private void Awake()
	{
		// Alpha starts at zero so the prompt fades in instead of appearing at once.
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0.0f);
		target = GameObject.FindGameObjectWithTag("Player");
		cursor = GameObject.FindGameObjectWithTag("MouseCursor");
		if(ControlA != null)
		{
			ControlA.SetActive(false);
		}

		if(ControlB != null)
		{
			ControlB.SetActive(false);
		}

		// Rotate prompts get the touch texture and a slightly larger scale; when a controller is
		// used, the block below then swaps the texture again.
		if(currentType == Type.Rotate)
		{
			renderer.material.SetTexture("_baseText",tabletTouch);
			transform.localScale += new Vector3(0.075f,0.075f,0.075f);
		}
		
		if(MasterInput.UseController)
		{
		if(currentType == Type.Rotate)renderer.material.SetTexture("_baseText",controllerRotate);
		if(currentType == Type.Move)renderer.material.SetTexture("_baseText",controllerMove);
		if(currentType == Type.Climb)renderer.material.SetTexture("_baseText",controllerClimb);
		if(currentType == Type.Jump)renderer.material.SetTexture("_baseText",controllerJump);

		}
		
	}

	private void Update() {	
		timer += Time.deltaTime;
		if(currentType == Type.Rotate)
		{
			//Lerping The gameObject with Rotate text
			/*
			 
			 	0		0
			 	90	-	90
			 	180	-	180
			 	-90 -   270
			 
			 */
			if(transform.parent.GetComponent<Mouse_Rotation>().TileSide == 2)
				if(transform.parent.GetComponent<Mouse_Rotation>().TileIsRotating)
				transform.localRotation = Quaternion.Euler(90 , Mathf.Lerp(0,-90,transform.parent.GetComponent<Mouse_Rotation>().lerpTime), 0);

			// Each tile side maps to a quarter turn about local Y, interpolated by the parent's
			// lerpTime while the tile rotates; side 3 at lerpTime 0.5 gives -135 degrees. The
			// fixed 90 on X keeps the prompt lying flat.
			if(transform.parent.GetComponent<Mouse_Rotation>().TileSide == 3)
				if(transform.parent.GetComponent<Mouse_Rotation>().TileIsRotating)
				transform.localRotation = Quaternion.Euler(90 ,Mathf.Lerp(-90,-180,transform.parent.GetComponent<Mouse_Rotation>().lerpTime), 0);

			if(transform.parent.GetComponent<Mouse_Rotation>().TileSide == 4)
				if(transform.parent.GetComponent<Mouse_Rotation>().TileIsRotating)
				transform.localRotation = Quaternion.Euler(90 ,Mathf.Lerp(-180,-270,transform.parent.GetComponent<Mouse_Rotation>().lerpTime), 0);

			if(transform.parent.GetComponent<Mouse_Rotation>().TileSide == 1)
				if(transform.parent.GetComponent<Mouse_Rotation>().TileIsRotating)
				transform.localRotation = Quaternion.Euler(90 ,Mathf.Lerp(-270,-360,transform.parent.GetComponent<Mouse_Rotation>().lerpTime), 0);



			//Fade in
			if(target.transform.position.x > -115.0f && renderer.material.color.a < 1.0f && Finished == false)
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g,  renderer.material.color.b, renderer.material.color.a + .5f * Time.deltaTime);
			else
				if(transform.parent.GetComponent<Mouse_Rotation>().TileSide == 3)
				Finished = true;

		}

		// For Rotate, Finished is set when the fade-in condition above fails (player x not past
		// -115, alpha already at 1, or Finished already true) while the tile is on side 3; the
		// fade-out here then takes two seconds from full alpha.
		if(Finished == true)
		{
			//fade out
			if(renderer.material.color.a > 0.0f)
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g,  renderer.material.color.b, renderer.material.color.a - .5f * Time.deltaTime);
		}
		

	}

}
