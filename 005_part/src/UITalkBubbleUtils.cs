/*
 * Sets a talk bubble's localization key and whether it can be clicked. Interactable text is
 * underlined and its button enabled. The text's layout is then rebuilt at once so the new size
 * applies this frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal static class UITalkBubbleUtils {
    public static void SetText(UITalkBubble obj, string text, bool isInteractable) {
        var textMeshPro = obj.textObject.GetComponent<TextMeshProUGUI>();
        textMeshPro.fontStyle = TextMeshProUtils.SetUnderlined(textMeshPro.fontStyle, isInteractable);
        obj.textObject.GetComponent<LocalizedText>().key = text;
        obj.buttonObject.GetComponent<Button>().interactable = isInteractable;
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.textObject.GetComponent<RectTransform>());
    }
}
