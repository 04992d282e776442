/*
 * Each update, every child of the object is destroyed. Children carrying an InstantiatorReference
 * go through InstantiatorUtils.Destroy, and all others through GameObject.Destroy.
 */
using UnityEngine;

public class LeaveScene_DestroyGroupCharacters : AutoSystemData<LeaveScene_DestroyGroupCharacters>
{
    public class Sys : SimpleSystem<LeaveScene_DestroyGroupCharacters>
    {
        protected override void OnUpdateInstance(LeaveScene_DestroyGroupCharacters obj)
        {
            var transform = obj.gameObject.transform;
            
            // Walks from the last child down, so indices stay valid even if a destroy call
            // detaches a child at once.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform childTransform = transform.GetChild(i);
                if (childTransform.GetComponent<InstantiatorReference>())
                {
                    InstantiatorUtils.Destroy(childTransform.gameObject);
                }
                else
                {
                    GameObject.Destroy(childTransform.gameObject);
                }
            }
        }
    }
}
