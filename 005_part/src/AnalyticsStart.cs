/*
 * Turns on Unity Analytics' limited user tracking, then resumes Analytics initialization when the
 * component starts.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsStart
: MonoBehaviour
{
    void Start()
    {
        Analytics.limitUserTracking=true;
        Analytics.ResumeInitialization();
    }
}
