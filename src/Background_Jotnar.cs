/*
 * Walks a background giant right at a speed chosen by the current animator state of its JotunGiant
 * child, and destroys it past x 500. In a foot-contact state it plays its step sound unless one is
 * already playing, at volume 1 - |x| / 500, so x -250 gives 0.5.
 */
using UnityEngine;

public class Background_Jotnar : MonoBehaviour {

	private Animator anim;

	public float speedSL = 50.0f;
	public float speedSR = 50.0f;
	public float speedCL = 5.0f;
	public float speedCR = 5.0f;

	void Start ()
	{
		this.anim = transform.Find("JotunGiant").GetComponent<Animator>();
		// Silent until the first contact state sets a volume.
		this.audio.volume = 0.0f;
	}

	void Update ()
	{
		if(transform.position.x > 500.0f)
		{
			Destroy(this.gameObject);
		}

		if(this.anim.GetCurrentAnimatorStateInfo(0).IsName("StepLeft")){
			transform.position += new Vector3(this.speedSL * Time.deltaTime, 0.0f, 0.0f);
		}
		if(this.anim.GetCurrentAnimatorStateInfo(0).IsName("StepRight")){
			transform.position += new Vector3(this.speedSR * Time.deltaTime, 0.0f, 0.0f);
		}
		if(this.anim.GetCurrentAnimatorStateInfo(0).IsName("ContactLeft")){
			transform.position += new Vector3(this.speedCL * Time.deltaTime, 0.0f, 0.0f);

			if(!this.audio.isPlaying){
				this.audio.volume = 1.0f - (Mathf.Abs(transform.position.x)/500.0f);
				this.audio.Play();
			}
		}
		if(this.anim.GetCurrentAnimatorStateInfo(0).IsName("ContactRight")){
			transform.position += new Vector3(this.speedCR * Time.deltaTime, 0.0f, 0.0f);

			if(!this.audio.isPlaying){
				this.audio.volume = 1.0f - (Mathf.Abs(transform.position.x)/500.0f);
				this.audio.Play();
			}
		}
	}
}
