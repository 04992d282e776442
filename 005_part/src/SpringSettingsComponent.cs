/*
 * Shares spring settings, by default critically damped at a ratio of 1 with a spring of 5.
 */
using UnityEngine;
public class SpringSettingsComponent : AutoSystemData<SpringSettingsComponent>
{
    public SpringSettings springSettings = new SpringSettings()
    {
        dampingRatio = 1f,
        spring = 5f,
    };
}
