/*
 * Destroys its GameObject as soon as the assigned tk2d animator completes a clip.
 */
using UnityEngine;

public class Completetk2dAnim : MonoBehaviour
{
	public tk2dSpriteAnimator anim;

	private void Start()
	{
		anim.AnimationCompleted += CompleteAnim;
	}

	private void CompleteAnim(tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip)
	{
		Object.Destroy(base.gameObject);
	}
}
