/*
 * Turns the click_shadow object and all its children on or off together, so a button can show a
 * pressed shadow.
 */
using UnityEngine;

public class BtnClickShow : MonoBehaviour
{
	public GameObject click_shadow;
	
	public virtual void  ShowShadow ()
	{
		click_shadow.SetActiveRecursively (true);
	}

	public virtual void  EndShowShadow ()
	{
		click_shadow.SetActiveRecursively (false);
	}

	public virtual void  Main ()
	{
	}
}
