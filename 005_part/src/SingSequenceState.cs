/*
 * A sequence asset lists tone pitches, four by default. A state component holds an index into that
 * list, which Next advances and wraps back to zero.
 */
using System.Collections.Generic;
using UnityEngine;
public class SingSequence : ScriptableObject
{
    public  List<TonePitch> tones = new List<TonePitch>() {
        TonePitch.First,
        TonePitch.Third,
        TonePitch.Fifth,
        TonePitch.Sixth,
    };
}

public class SingSequenceState : AutoSystemData<SingSequenceState>
{
    public SingSequence sequence;
    public int currToneId;
}

public static class SingSequenceUtils
{
    public static void Next(SingSequenceState state)
    {
        state.currToneId++;
        // With four tones, index 3 steps to 4 and wraps to 0.
        if(state.currToneId > state.sequence.tones.Count - 1)
        {
            state.currToneId = 0;
        }
    }

    public static TonePitch GetCurrentTonePitch(SingSequenceState singSequenceState)
    {
        return singSequenceState.sequence.tones[singSequenceState.currToneId];
    }
}
