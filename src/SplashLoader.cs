/*
 * Forwards the logo animation's end to the Starter's ad check.
 */
using UnityEngine;

public class SplashLoader : MonoBehaviour
{

	public Starter started;


	public void AnimationFinished()
	{
		started.LogoAnimationFinishedCallAds();
	}
}
