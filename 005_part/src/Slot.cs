/*
 * A slot holds one content object and measures how long it has stayed empty. The counter resets to
 * zero whenever content is present.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Slot : AutoSystemData<Slot>
{
    public GameObject content;

    public float timeSinceLastActivity;

    public bool isOpen = true;
}
public class SpawnSlotActivitySystem : SimpleSystem<Slot>
{
    protected override void OnUpdateInstance(Slot obj)
    {
        if(obj.content != null)
        {
            obj.timeSinceLastActivity = 0f;
        }
        else
        {
            obj.timeSinceLastActivity += Time.deltaTime;
        }
    }
}
