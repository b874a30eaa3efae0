/*
 * Destroys its GameObject timeOut seconds after Start. When fadeOut is set, it lowers the alpha of
 * the named material color each frame, by about 1 over timeOut in total.
 */
using UnityEngine;

public class EFX_Kill : MonoBehaviour {

	public bool fadeOut = false;
	public float timeOut = 1.0f;
	public string FadePropriety = "_TintColor";

	void Start () 
	{
		Invoke ("DestroyNow", timeOut);
	}

	void Update()
	{
		if(fadeOut){
			renderer.material.SetColor (FadePropriety, new Color (renderer.material.GetColor(FadePropriety).r, renderer.material.GetColor(FadePropriety).g, renderer.material.GetColor(FadePropriety).b, renderer.material.GetColor(FadePropriety).a - Mathf.Clamp01(Time.deltaTime / timeOut)));
		}
	}

	void DestroyNow()
	{
		DestroyObject (gameObject);
	}
}
