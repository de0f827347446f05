/*
 * Forwards a jump button click to the shared player controller instance.
 */
using UnityEngine;

public class ClickjumpBtnFunc : MonoBehaviour
{
	public virtual void  OnJumpClick ()
	{
		PlayerController.instance.ClickJump ();
	}

	public virtual void  Main ()
	{
	}
}
