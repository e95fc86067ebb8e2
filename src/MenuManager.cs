using UnityEngine;

/// <summary>
/// Opens and closes panels through their animator's "IsOpen" flag.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public static readonly int anim_isOpen = Animator.StringToHash("IsOpen");

	/// <summary>
	/// Returns false when there is no animator to open.
	/// </summary>
	public bool PlayOpenSingleAnimaton(Animator anim)
	{
		if (anim == null)
			return false;
		anim.SetBool(anim_isOpen, true);
		return true;
	}

	public void PlayStopSingleAnimaton(Animator anim)
	{
		if (anim != null)
			anim.SetBool(anim_isOpen, false);
	}
}
