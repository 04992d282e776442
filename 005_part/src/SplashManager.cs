/*
 * Holds the container for runtime effect instances, which LeaveCurrentScene empties, and one
 * instantiator per effect type.
 */
using UnityEngine;

public class SplashManager : AutoSystemData<SplashManager>
{
    public GameObject container;
    public InstantiatorComponent waveInstantiator;
    public InstantiatorComponent splashInstantiator;
    public InstantiatorComponent plungeInstantiator;
    public InstantiatorComponent soundWaveInstantiator;
    public InstantiatorComponent surfaceInstantiator;
}
