/// <summary>
/// Removes every handle whose grab state reads EndGrab from each grabbable's list of grabbing
/// handles.
/// </summary>
public class CleanupReleasedGrabbablesSystem : SimpleSystem<Grabbable> {
    protected override void OnUpdateInstance(Grabbable obj) {
        // Walks backwards so that RemoveAt never shifts entries that are still unchecked.
        for (int i = obj.grabbingHandles.Count - 1; i >= 0; i--) {
            if (obj.grabbingHandles[i].GetComponent<InputHandleGrabState>().grabState == InputGrabState.EndGrab) {
                obj.grabbingHandles.RemoveAt(i);
            }
        }
    }
}
