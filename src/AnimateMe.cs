/*
 * Plays a flipbook from a grid of tiles in one texture by setting texture offset and scale every
 * frame on the main texture, the bump map and an optional named property. The frame comes from
 * time elapsed since Start, not from the count of rendered frames.
 */
using UnityEngine;

public class AnimateMe : MonoBehaviour {

    public int uvAnimationTileX = 5;
	public int uvAnimationTileY = 5;
    public int framesPerSecond = 15;
 
	public bool StopAnimation;
    public bool Loop = true;
    public bool AnimateBump = true;
    public bool AnimateTexture = true;
	public bool CustomProperty = true;
	public string CustomPropertyName = "_baseText";
 
	private float OurTime;
	private Vector2 size;
	private Vector2 offset;
	
    void Start()
    {
		StopAnimation = false;
		
       OurTime = Time.time;
    }
 
 	void Update()
    {
		float spendTime = Time.time - OurTime;
 
		if(!StopAnimation)
		{
        // Frame index from elapsed time, wrapped to the tile count. With 5x5 tiles at 15 fps,
        // after 1 s the index is 15, so uIndex is 0, vIndex is 3 and the offset is (0, 0.8 - 0.6)
        // = (0, 0.2).
        int index = (int)Mathf.Round(spendTime * framesPerSecond);
        index = index % (uvAnimationTileX * uvAnimationTileY);
 
        // build offset
        // v coordinate is the bottom of the image in opengl so we need to invert.
		
		size = new Vector2(1.0f/uvAnimationTileX, 1.0f/uvAnimationTileY);
		
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		
		offset = new Vector2(uIndex * size.x, (1.0f - size.y) - (vIndex * size.y));
		
		// With Loop off, the animation stops on the last tile. Offset and size are fields, so the
		// code below keeps applying that tile.
		if(Loop == false && uIndex == uvAnimationTileX-1 && vIndex == uvAnimationTileY-1)
		{
			StopAnimation = true;
		}
		
		}
 
        if (AnimateTexture) 
		{
            renderer.material.SetTextureOffset ("_MainTex", offset);
            renderer.material.SetTextureScale ("_MainTex", size);
        }
        if (AnimateBump) 
		{
            renderer.material.SetTextureOffset ("_BumpMap", offset);
            renderer.material.SetTextureScale ("_BumpMap", size);
        }
		if (CustomProperty)
		{
            renderer.material.SetTextureOffset (CustomPropertyName, offset);
            renderer.material.SetTextureScale (CustomPropertyName, size);
		}
    }
}
