using UnityEngine;

/// <summary>
/// Speech bubble of the TalkingObject above it, on a screen-space canvas: textObject shows the
/// line, buttonObject takes the tap of an input request. It is active only while shown.
/// </summary>
public class UITalkBubble : AutoSystemData<UITalkBubble>
{
    public GameObject textObject;
    public GameObject buttonObject;

    internal TalkingObject talkingObject;
    internal TalkingObject.TalkRequest shownRequest;

    private static readonly Vector3[] corners = new Vector3[4];

    void Awake()
    {
        talkingObject = GetComponentInParent<TalkingObject>();
    }

    /// <summary>
    /// Sets the text of each new request, then places the bubble at its character's screen point,
    /// shifted by bubbleScreenRectOffset bubble sizes and kept inside bubbleScreenRect.
    /// </summary>
    public class Sys : SimpleSystem<UITalkBubble>
    {
        protected override void OnUpdateInstance(UITalkBubble obj)
        {
            var talkingObject = obj.talkingObject;
            var request = talkingObject.currentRequest;
            if (request != null && request != obj.shownRequest)
            {
                UITalkBubbleUtils.SetText(obj, request.text, request.type == TalkingObject.TalkRequestType.Input);
                obj.shownRequest = request;
            }

            var cam = Camera.main;
            var rectTransform = obj.transform as RectTransform;
            if (!cam || !rectTransform)
            {
                return;
            }

            // On a screen-space canvas world positions are screen pixels.
            rectTransform.GetWorldCorners(corners);
            Vector2 min = corners[0];
            Vector2 size = (Vector2)corners[2] - min;
            Vector2 pivotOffset = (Vector2)rectTransform.position - min;

            Vector2 characterPoint = cam.WorldToScreenPoint(talkingObject.transform.position);
            Vector2 newMin = characterPoint + Vector2.Scale(talkingObject.bubbleScreenRectOffset, size) - pivotOffset;

            var area = talkingObject.bubbleScreenRect;
            Vector2 areaMin = new Vector2(area.xMin * Screen.width, area.yMin * Screen.height);
            Vector2 areaMax = new Vector2(area.xMax * Screen.width, area.yMax * Screen.height) - size;
            newMin.x = Mathf.Clamp(newMin.x, areaMin.x, Mathf.Max(areaMin.x, areaMax.x));
            newMin.y = Mathf.Clamp(newMin.y, areaMin.y, Mathf.Max(areaMin.y, areaMax.y));

            rectTransform.position = new Vector3(newMin.x + pivotOffset.x, newMin.y + pivotOffset.y, rectTransform.position.z);
        }
    }
}
