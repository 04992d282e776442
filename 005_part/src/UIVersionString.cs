/*
 * Shows the app version followed by up to the first 10 characters of the commit text resource, or
 * "0" when that resource is absent.
 */
using TMPro;
using UnityEngine;

public class UIVersionString : MonoBehaviour {
    private void Awake() {
        var commitTextAsset = Resources.Load<TextAsset>("commit");
        var commit = commitTextAsset ? commitTextAsset.text : "0";
        var len = Mathf.Min(commit.Length, 10);
        commit = commit.Substring(0, len);

        GetComponent<TextMeshProUGUI>().text = Application.version + " / " + commit;
    }
}
