/*
 * Animates a sprite sheet by moving the renderer material's main texture offset and scale
 * according to elapsed time.
 */
using UnityEngine;

public class PNGAnimationScript : MonoBehaviour {
	
	public int colCount = 2;
	public int rowCount = 2;
	
	public int initRowNumber = 2;
	public int initColNumber = 2;
	
	public int totalCells = 4;
	public int fps = 15;
	
	private Vector2 mOffset;
	
	public void Update() {
		SetSpriteAnimation(colCount,rowCount,initRowNumber,initColNumber,totalCells,fps);
	}

	public void SetSpriteAnimation(int colCount,int rowCount,int initRowNumber, int initColNumber,int totalCells,int fps){
		int index  = (int)(Time.time * fps);
		// Example: fps 15 at Time.time 1.0 gives frame 15, which wraps to 3 with totalCells 4.
		// totalCells, colCount and rowCount must be non-zero.
		index = index % totalCells;
		
		Vector2 size = new Vector2 (1.0f / colCount, 1.0f / rowCount);
	
		int u = index % colCount;
		int v = index / colCount;
		
		// Texture V grows upward, so rows are counted down from the top. With a 2x2 sheet and
		// frame 3 (u=1, v=1), the init numbers shift the cell.
		mOffset  = new Vector2(((float)u+initColNumber) * size.x,
			(1.0f - size.y) - ((float)v+initRowNumber) * size.y); 
		
		renderer.material.SetTextureOffset ("_MainTex",mOffset );
		renderer.material.SetTextureScale ("_MainTex", size);
	}
}
