using UnityEngine;

/// <summary>
/// Waits until the current state of the layer has played once through.
/// </summary>
public class WaitForAnimation : CustomYieldInstruction
{
    private Animator _animator;
    private int _layer;

    public WaitForAnimation(Animator animator, int layer)
    {
        _animator = animator;
        _layer = layer;
    }

    public override bool keepWaiting
    {
        get { return _animator.GetCurrentAnimatorStateInfo(_layer).normalizedTime < 1f; }
    }
}
