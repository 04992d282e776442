/*
 * Gives the build index after a scene, and the entry point address of the root group's current
 * scene, or NoAddress when there is none.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

internal static class GameSceneManagerUtils
{
    public static int GetNextSceneId(Scene scene)
    {
        int nextSceneId = scene.buildIndex + 1;
        // With 5 scenes in build settings, index 3 gives 4 and index 4 gives -1.
        return nextSceneId <= SceneManager.sceneCountInBuildSettings - 1 ? nextSceneId : -1;
    }

    public static EntryPointAddress GetActiveSceneEntryPointAddress(GameSceneManager sceneManager)
    {
        var currentScene = sceneManager.rootScene ? sceneManager.rootScene.currentScene : null;
        return currentScene ? currentScene.gameObject.GetComponent<EntryPointAddressComponent>().address : EntryPointAddress.NoAddress;
    }
}
