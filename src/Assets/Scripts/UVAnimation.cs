/*
 * Animates a sprite sheet by setting the main texture's UV offset and scale every frame, picking
 * the cell from elapsed time and fps.
 */
using UnityEngine;

[System.Serializable]
public class UVAnimation : MonoBehaviour
{
	public int colCount;
	public int rowCount;
	public int initRowNumber;
	public int initColNumber;
	public int totalCells;
	
	public int fps;
	
	private Vector2 mOffset = new Vector2();


	public UVAnimation()
	{
		this.colCount = 2;
		this.rowCount = 2;
		this.initRowNumber = 2;
		this.initColNumber = 2;
		this.totalCells = 4;
		this.fps = 15;
	}

	public virtual void Update()
	{
		SetSpriteAnimation( this.colCount, this.rowCount, this.initRowNumber, this.initColNumber, this.totalCells, this.fps );
	}

	public virtual void SetSpriteAnimation( int colCount, int rowCount, int initRowNumber, int initColNumber, int totalCells , int fps )
	{
		// The frame index wraps over totalCells: Time.time 1.0 at 15 fps gives 15, and 15 mod 4 =
		// 3.
		int index = ( int )( Time.time * fps );
		index = index % totalCells;
		Vector2 size = new Vector2( 1.0f / colCount, 1.0f / rowCount );
		int uIndex = index % colCount;
		int vIndex = index / colCount;
		mOffset.x = ( uIndex + initColNumber ) * size.x ;
		// Y is measured down from the top of the sheet. With the defaults, index 3 gives uIndex 1
		// and vIndex 1, so the offset is (1.5, -1.0).
		mOffset.y = 1.0f - size.y - ( vIndex + initRowNumber ) * size.y ;
		this.renderer.material.SetTextureOffset( "_MainTex", mOffset );
		this.renderer.material.SetTextureScale( "_MainTex", size );
	}
}
