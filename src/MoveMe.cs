using UnityEngine;
using DG.Tweening;

/// <summary>
/// The idle motion of a main menu ball once it has popped in: it floats up and down for ever.
/// </summary>
public class MoveMe : MonoBehaviour
{
	public float distance = 15f;
	public float duration = 1.5f;

	public void Init()
	{
		transform.DOLocalMove(transform.localPosition + new Vector3(0, distance, 0), duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}
}
