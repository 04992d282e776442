/// <summary>
/// Once a scene is set up and waiting to finish, counts down a delay and then asks the scene for a
/// cut, a single time.
/// </summary>
public class SceneFinishedState : AutoSystemData<SceneFinishedState>
{
    public bool waitingForFinish;
    public float remainingDelay;
}


public class SceneFinishedStateSystem_Update : SimpleSystem<SceneFinishedState>
{
    protected override void OnUpdateInstance(SceneFinishedState obj)
    {
        GameScene scene = obj.GetComponent<GameScene>();
        if (scene.setupState !=SceneSetupState.SetupFinished)
        {
            return;
        }
        if (!obj.waitingForFinish)
        {
            return;
        }
        // The frame that brings the delay to zero or below still returns. For example, 0.02 with
        // steps of 0.016 becomes 0.004, then -0.012, and the cut is requested on the third frame.
        if (obj.remainingDelay>0f)
        {
            obj.remainingDelay-=UnityEngine.Time.deltaTime;
            return;
        }
        // Clearing the flag before the request means each wait produces only one cut.
        obj.waitingForFinish = false;
        scene.requestCut = true;
    }
}
