using System;

public static class TalkingObjectUtils
{
    /// <summary>
    /// Asks the character to say the line with the localization key text, replacing whatever it
    /// says or was asked to say; onFinished is called once the line is said.
    /// </summary>
    public static void Say(TalkingObject talkingObject, string text, Action<TalkingObject> onFinished = null)
    {
        talkingObject.newRequest = new TalkingObject.TalkRequest
        {
            text = text,
            onFinished = onFinished,
            type = TalkingObject.TalkRequestType.Talk,
        };
    }

    /// <summary>
    /// Drops the current and the waiting request without calling their onFinished; the bubble
    /// closes when the state changes.
    /// </summary>
    public static void StopSay(TalkingObject talkingObject)
    {
        talkingObject.newRequest = null;
        talkingObject.currentRequest = null;
        talkingObject.nextState = TalkingObject.State.Idle;
    }
}
