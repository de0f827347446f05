/*
 * Drives a step-by-step help overlay by switching named children of mHelpObj on and off by their
 * transform paths. ShowHelp activates the whole tree and then hides the arrows and the touch
 * section. The tilt steps follow: the left arrow with a one-second title icon, then the phone with
 * the right arrow. ShowHelpJump swaps the tilt section for the touch section, and EndShowHelpJump
 * hides everything.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UIHelpCtl : MonoBehaviour {
	public GameObject mHelpObj;
	
	
	/// <summary>
	/// SetActiveRecursively reaches the whole subtree, so showing turns on every child, including
	/// the arrows and the touch section that ShowHelp then switches back off.
	/// </summary>
	public void SetActive(bool show){
		mHelpObj.SetActiveRecursively(show);
	}
	
	public void ShowHelp(){
		SetActive(true);
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-leftdir").active = false;
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-rightdir").active = false;
		mHelpObj.transform.FindChild("Anchor/Panel/touch").gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Runs only when started as a coroutine. The title icon shows for one second and is then
	/// hidden, while the left arrow stays on until EndShowHelpLeftDir.
	/// </summary>
	public IEnumerator ShowHelpLeftDir(){
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-leftdir").active = true;
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-leftdir-icon").active = false;
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-title-icon").active = true;
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-rightdir-icon").active = false;
		
		yield return new WaitForSeconds(1);
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-title-icon").active = false;
	}
	
	public void EndShowHelpLeftDir(){
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-leftdir").active = false;
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-phone").gameObject.SetActiveRecursively(false);
	}
	
	public void ShowHelpRightDir(){
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-phone").gameObject.SetActiveRecursively(true);
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-rightdir").active = true;
	}
	
	public void EndShowHelpRightDir(){
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-phone").gameObject.SetActiveRecursively(false);
		mHelpObj.transform.FindChild("Anchor/Panel/tilt/UISprite-rightdir").active = false;
	}
	
	/// <summary>
	/// Hides the whole tilt branch at once, so any arrow or phone still on from the earlier steps
	/// also disappears.
	/// </summary>
	public void ShowHelpJump(){
		mHelpObj.transform.FindChild("Anchor/Panel/tilt").gameObject.SetActiveRecursively(false);
		mHelpObj.transform.FindChild("Anchor/Panel/touch").gameObject.SetActiveRecursively(true);
	}
	
	public void EndShowHelpJump(){
		SetActive(false);
	}
}
