/*
 * Turns a pointer press on a talking object into a click on its bubble's button, at most once per
 * press. The waitForRelease flag blocks repeats until the pointer is released or leaves. Nothing
 * happens when the object has no bubble.
 */
using UnityEngine;

public class BubbleClicker : MonoBehaviour, ICustomPointerPressEvent, ICustomPointerUpEvent, ICustomPointerOutEvent {

    private bool waitForRelease;

    public void OnPointerUp(GameObject handle) {
        waitForRelease = false;
    }

    public void OnPointerOut(GameObject handle) {
        waitForRelease = false;
    }

    public void OnPointerPressed(GameObject handle) {
        if (waitForRelease) {
            return;
        }

        var talkingObject = GetComponent<TalkingObject>();
        if (talkingObject.bubble) {
            talkingObject.bubble.buttonObject.GetComponent<ButtonClickState>().clicked = true;
        }

        waitForRelease = true;
    }
}
