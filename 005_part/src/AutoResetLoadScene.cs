/// <summary>
/// Once an AutoReset starts resetting, loads the scene at build index 0; isLoading makes sure the
/// load is requested only once per object.
/// </summary>
public class AutoResetLoadScene : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((AutoReset obj) =>
        {
            if (!obj.isResetting)
            {
                return;
            }

            if (!obj.isLoading)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene(0);
                obj.isLoading = true;
            }
        });
    }
}
