/*
 * Saves a screenshot when the configured key goes down. It writes a timestamped PNG to a
 * screenshots folder on the desktop, creating the folder first if needed.
 */
using System;
using System.IO;
using UnityEngine;

public class SimpleScreenshot : MonoBehaviour {
    public KeyCode key;

    private void Update() {
        if (Input.GetKeyDown(key)) {
            var path = GetName();

            string directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }

            Debug.Log($"Capture screenshot, size: {Screen.width} {Screen.height}");
            ScreenCapture.CaptureScreenshot(path);
        }
    }

    public string GetName() {
        // DoNotVerify gives the desktop path even where that folder does not exist yet.
        var folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify);
        // The timestamp has one-second resolution, so two captures in the same second share a
        // path.
        return string.Format("{0}/screenshots/screen_{1}.png", folder, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
}
