using UnityEngine;

/// <summary>
/// Each update, points this object's GameSceneReference at the sibling whose SiblingIndex id is one
/// past its own.
/// </summary>
public class GameSceneReferenceFromNextSibling : AutoSystemData<GameSceneReferenceFromNextSibling>
{
    public class Sys : SimpleSystem<GameSceneReferenceFromNextSibling>
    {
        protected override void OnUpdateInstance(GameSceneReferenceFromNextSibling obj)
        {
            var reference = obj.GetComponent<GameSceneReference>();
            // An object with sibling index 2 looks up the sibling with id 3.
            var index = obj.GetComponent<SiblingIndex>().siblingIndex + 1;
            reference.sceneObject = SiblingIndexUtils.GetSiblingWithId(obj.gameObject, index);
        }
    }
}
