using UnityEngine;
using System;

[Serializable]
public class Gui : MonoBehaviour
{
	public virtual void FadeIn() // Called from another script
	{
		animation.Play("GuiFadeIn"); // Fade In Gui
	}
	
	public virtual void FadeOut() // Called from another script
	{
		animation.Play("GuiFadeOut"); // Fade Out Gui
	}
	
	public virtual void Disable() // Called from another script
	{
		animation.Play("GuiDisable"); // Disable Gui
	}
	
	public virtual void Enable() // Called from another script
	{
		animation.Play("GuiEnable"); // Enable Gui
	}
}
