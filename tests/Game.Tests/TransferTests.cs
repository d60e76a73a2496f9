/*
 * Builds TransferSequence and TransferRotation on new GameObjects, steps time with Run, and reads
 * the local position or angle back. Step makes one sequence entry that moves every axis from the
 * same value to the same value. The tests show that a group with no entries moves nothing, that
 * playing a group replaces the one running, and that a self rotation turns from the object's own
 * local angle.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The scenes' tween components: TransferSequence plays its entries a group at a time, and
/// TransferRotation spins its object.
/// </summary>
public class TransferTests : GameTest
{
    static TransferInfo Step(int _group, TransferType _type, float _from, float _to, float _duration)
    {
        // Vector3.one times a number gives that number on each axis, so _from = 5 starts at (5, 5,
        // 5); sendEvent is set to a new, empty UnityEvent so it is not null.
        return new TransferInfo { group = _group, type = _type, fromVector = Vector3.one * _from, toVector = Vector3.one * _to,
                                  duration = _duration, sendEvent = new UnityEvent() };
    }

    [Fact]
    public void ASequencePlaysOneStepAtATimeAndAnUnknownGroupPlaysNothing()
    {
        TransferSequence seq = new GameObject("Sequence").AddComponent<TransferSequence>();
        seq.kTransferInfoList.Add(Step(0, TransferType.Position, 0f, 1f, 1f));
        seq.kTransferInfoList.Add(Step(1, TransferType.Scale, 1f, 2f, 2f));
        seq.kTransferInfoList.Add(Step(1, TransferType.Position, 5f, 6f, 1f));

        seq.Play(7, false);
        Run(0.2f);
        // No entry has group 7, so after 0.2 s the object is still at its starting local position
        // of zero.
        Assert.Equal(Vector3.zero, seq.transform.localPosition);

        // Group 1 replaces group 0 mid-step; its move waits for its 2 s scale.
        seq.Play(0, false);
        Run(0.5f);
        seq.Play(1, false);
        Run(1f);
        // One second into group 1 its 2 s scale is still running, so its move to x = 5 has not
        // begun; by 2.5 s it has.
        Assert.True(seq.transform.localPosition.x < 1f);
        Run(1.5f);
        Assert.True(seq.transform.localPosition.x >= 5f);
    }

    [Fact]
    public void ASelfRotationSpinsFromItsOwnAngleUnderARotatedParent()
    {
        Transform parent = new GameObject("Parent").transform;
        parent.eulerAngles = new Vector3(0f, 0f, 30f);
        TransferRotation spin = new GameObject("Spin").AddComponent<TransferRotation>();
        spin.transform.SetParent(parent, false);
        // Equal start and end speeds give a steady 90 degrees a second.
        spin.kTransferInfo = new TransferInfo { rotType = RotationType.Self, startRotSpeed = 90f, endRotSpeed = 90f, sendEvent = new UnityEvent() };

        spin.Play();
        Run(0.5f);
        // SetParent with false keeps the local angle at 0, so 0.5 s at 90 degrees a second gives a
        // local z of about 45; the parent's 30 degrees is not added in.
        Assert.InRange(spin.transform.localEulerAngles.z, 40f, 50f);
    }
}
