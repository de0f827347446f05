/*
 * Swaps a button between its animated object and its static label object, keeping exactly one of
 * them active.
 */
using UnityEngine;

public class MainBtnAnimctl : MonoBehaviour
{
	public GameObject mAnim;
	public GameObject zi;
	
	public virtual void  ShowBtnAnim ()
	{
		mAnim.active = true;
		zi.active = false;
	}

	public virtual void  EndShowBtnAnim ()
	{
		mAnim.active = false;
		zi.active = true;
	}

	public virtual void  Main ()
	{
	}
}
