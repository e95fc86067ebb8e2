/*
 * Puts the first sprites from the local backgrounds bundle into the left and right renderers, and
 * fades animator layer 1 in or out for the prologue. Start takes the Animator from the parent
 * object, and SetPrologue uses it, so SetPrologue must not run before Start.
 */
using UnityEngine;
using System.Collections;

public class BackgroundController : MonoBehaviour {
	public SpriteRenderer imageLeft;
	public SpriteRenderer imageRight;
	public bool singleImage = false;

	Animator animator;

	void Start ()
	{
    		animator = transform.parent.GetComponent<Animator>();
		//for first time load va 0 bundle
		imageLeft.sprite = AssetController.Instance.bundleForLocalBackgrounds.LoadAllAssets<Sprite>()[0];
		if (!singleImage)
			imageRight.sprite = AssetController.Instance.bundleForLocalBackgrounds.LoadAllAssets<Sprite>()[1];
	}

    public void SetPrologue(int status) {
        StartCoroutine(ChangePrologueSmooth(status));
    }
    /// <summary>
    /// The weight moves from 1 - goal toward goal at 2 per second, so each fade takes about half a
    /// second. Fading out (goal 0) first waits 0.5 s, and the last call sets the weight to exactly
    /// goal.
    /// </summary>
    IEnumerator ChangePrologueSmooth(float goal) {
        float wToChange = 1 - goal;

        if(goal == 0) {
            yield return new WaitForSeconds(0.5f);
            while(wToChange > goal) {
                animator.SetLayerWeight(1, wToChange);
                wToChange -= Time.deltaTime * 2;
                yield return null;
            }
        }
        else {
            while(wToChange < goal) {
                animator.SetLayerWeight(1, wToChange);
                wToChange += Time.deltaTime * 2;
                yield return null;
            }
        }
        animator.SetLayerWeight(1, goal);
    }
}
