/*
 * Builds a DOTween sequence on target in which it rises while rotating, then squashes, and drifts
 * sideways the whole time.
 */
using UnityEngine;
using DG.Tweening;

//Sequence
public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(target.DOMoveY(2, 1));
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        sequence.Append(target.DOScaleY(0.2f, 1));
        // Duration() is 2 here, 1 s for the joined move and rotate plus 1 s for the scale, so the
        // +4 X move spans the whole sequence.
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative());
        sequence.SetLoops(4, LoopType.Yoyo);
    }

}
