/*
 * Spins the object clockwise one full turn every 3 seconds, forever, at constant speed.
 */
using DG.Tweening;
using UnityEngine;

public class EndlessRotate : MonoBehaviour
{
	private void Start()
	{
		base.transform.DORotate(new Vector3(0f, 0f, -360f), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
	}
}
