/*
 * Deactivates, with their children, every object in one of two inspector-filled arrays, chosen by
 * which method a caller invokes.
 */
using UnityEngine;

public class InitInvisObj : MonoBehaviour
{
	public GameObject[] mInitCoverInvisObj;
	public GameObject[] mInitGameStartInvisObj;
	
	public virtual void  InitCoverInvis ()
	{
		for (int i = 0; i < mInitCoverInvisObj.Length; i++) {
			// A null entry throws here and stops the loop.
			mInitCoverInvisObj [i].SetActiveRecursively (false);
		}
	}

	public virtual void  InitGameStartInvis ()
	{
		for (int i = 0; i < mInitGameStartInvisObj.Length; i++) {
			mInitGameStartInvisObj [i].SetActiveRecursively (false);
		}
	}

	public virtual void  Main ()
	{
	}
}
