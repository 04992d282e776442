using System;
using UnityEngine;

/// <summary>
/// Shows what a character says in its speech bubble, the UITalkBubble below it. A Talk request
/// shows its text for as long as speaking it takes, then calls onFinished; an Input request shows a
/// bubble the player taps, in State.Input, and the tap calls onFinished. A request set in newRequest
/// replaces the current one, whose onFinished is then not called.
/// </summary>
public class TalkingObject : AutoSystemData<TalkingObject>, IPoolInitHandler
{
    public enum State
    {
        Idle,
        Talking,
        Input,
    }

    public enum TalkRequestType
    {
        Talk,
        Input,
    }

    public class TalkRequest
    {
        /// <summary>
        /// Localization key of the line.
        /// </summary>
        public string text;
        public Action<TalkingObject> onFinished;
        public TalkRequestType type;
    }

    /// <summary>
    /// -1 until a voice is given.
    /// </summary>
    public int voiceId = -1;

    /// <summary>
    /// Part of the screen the bubble stays in, from 0 to 1 on both axes.
    /// </summary>
    public Rect bubbleScreenRect = new Rect(0, 0, 1, 1);

    /// <summary>
    /// Shift of the bubble from the character, in bubble sizes.
    /// </summary>
    public Vector2 bubbleScreenRectOffset;

    internal TalkRequest newRequest;
    internal TalkRequest currentRequest;

    internal State state;
    internal State nextState;
    internal float talkEndTime;

    /// <summary>
    /// The bubble while one is shown, else null.
    /// </summary>
    internal UITalkBubble bubble;
    private UITalkBubble bubbleInChildren;

    public event Action<State> onEnterState;
    public event Action<State> onExitState;

    /// <summary>
    /// True from the moment a line is asked for until it is said, so a caller that has just set a
    /// Talk request sees the character talking.
    /// </summary>
    public bool isTalking => newRequest != null ? newRequest.type == TalkRequestType.Talk : nextState == State.Talking;

    void Awake()
    {
        bubbleInChildren = GetComponentInChildren<UITalkBubble>(true);
        SetBubbleShown(this, false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SetBubbleShown(this, false);
    }

    public void InitFromPoolBeforeEnable()
    {
        newRequest = null;
        currentRequest = null;
        state = State.Idle;
        nextState = State.Idle;
        SetBubbleShown(this, false);
    }

    /// <summary>
    /// Ends the current request; its onFinished may already set the next one.
    /// </summary>
    static void Finish(TalkingObject obj)
    {
        var request = obj.currentRequest;
        obj.currentRequest = null;
        obj.nextState = State.Idle;
        request.onFinished?.Invoke(obj);
    }

    /// <summary>
    /// Seconds that speaking the line takes, estimated from its text in the current language.
    /// </summary>
    static float GetTalkLength(string key)
    {
        var localization = FirstInstance<Localization>.Object;
        var text = key;
        if (localization)
        {
            // Like LocalizedText, a line missing in the current language is taken in English.
            var language = LocalizationDataUtils.ItemExists(localization.data, key, localization.currentLanguage) ? localization.currentLanguage : "en";
            text = LocalizationDataUtils.Get(localization.data, key, language);
        }

        return TTSUtil.EstimateLength(text ?? string.Empty);
    }

    static void SetBubbleShown(TalkingObject obj, bool shown)
    {
        if (!obj.bubbleInChildren)
        {
            return;
        }

        obj.bubbleInChildren.gameObject.SetActive(shown);
        obj.bubble = shown ? obj.bubbleInChildren : null;
    }

    /// <summary>
    /// Finishes a line once it is said, and an input request once its bubble is tapped.
    /// </summary>
    public class UpdateStateSys : SimpleSystem<TalkingObject>
    {
        protected override void OnUpdateInstance(TalkingObject obj)
        {
            if (obj.currentRequest == null)
            {
                return;
            }

            switch (obj.state)
            {
                case State.Talking:
                    if (Time.time >= obj.talkEndTime)
                    {
                        Finish(obj);
                    }
                    break;
                case State.Input:
                    if (obj.bubble && obj.bubble.buttonObject.GetComponent<ButtonClickState>().clicked)
                    {
                        Finish(obj);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Takes up a new request: a Talk request starts the speaking time.
    /// </summary>
    public class HandleRequestSys : SimpleSystem<TalkingObject>
    {
        protected override void OnUpdateInstance(TalkingObject obj)
        {
            if (obj.newRequest == null)
            {
                return;
            }

            obj.currentRequest = obj.newRequest;
            obj.newRequest = null;
            switch (obj.currentRequest.type)
            {
                case TalkRequestType.Talk:
                    obj.talkEndTime = Time.time + GetTalkLength(obj.currentRequest.text);
                    obj.nextState = State.Talking;
                    break;
                case TalkRequestType.Input:
                    obj.nextState = State.Input;
                    break;
            }
        }
    }

    /// <summary>
    /// Leaves the old state and enters the next one, telling the listeners, and shows the bubble
    /// in every state but Idle.
    /// </summary>
    public class ChangeStateSys : SimpleSystem<TalkingObject>
    {
        protected override void OnUpdateInstance(TalkingObject obj)
        {
            if (obj.nextState != obj.state)
            {
                var oldState = obj.state;
                obj.state = obj.nextState;
                obj.onExitState?.Invoke(oldState);
                obj.onEnterState?.Invoke(obj.state);
            }

            SetBubbleShown(obj, obj.state != State.Idle);
        }
    }
}
