/*
 * Plays a sprite-sheet animation by setting the main texture's scale to one grid cell and its
 * offset to the current cell. Frames are counted from Awake at framesPerSecond and loop over all
 * cells.
 */
using UnityEngine;

public class MySpriteAnimation : MonoBehaviour {
	public int	uvAnimationTileX = 24;
	public int	uvAnimationTileY = 1;
	public float	framesPerSecond = 10.0f;
	
	private float startTime;

    void Awake()
    {
        startTime = Time.time;
    }

	void Update()
	{
		int index = (int)((Time.time - startTime) * framesPerSecond);
		index = index % (uvAnimationTileX * uvAnimationTileY);
		
		Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		int uIndex = index % uvAnimationTileX;
		int vIndex = index / uvAnimationTileX;
		
		// Rows count from the top: with 24 columns and 1 row, frame 5 gives offset (5/24, 0).
		Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		renderer.material.SetTextureOffset ("_MainTex", offset);
		renderer.material.SetTextureScale ("_MainTex", size);
	}
}
