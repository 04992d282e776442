/*
 * Each update compares the child counts of two group objects; when they differ, it takes the
 * direction from the larger group's Direction2D object and saves it as the scene's angle through
 * SceneState_AngleUtils.
 */
using UnityEngine;

public class UpdatableSceneScript_StreamMigrateSaveAngle : UpdatableSceneScript
{
    public GameObject group1Object;
    public GameObject group2Object;
    public GameObject group1DirectionObject;
    public GameObject group2DirectionObject;

    public override void OnUpdate()
    {
        base.OnUpdate();

        int count1 = group1Object.transform.childCount;
        int count2 = group2Object.transform.childCount;

        // Equal counts, both empty included, save nothing during this update.
        if (count1 == count2)
        {
            return;
        }

        GameObject dirObject = count1 < count2 ? group2DirectionObject : group1DirectionObject;
        Vector2 direction = dirObject.GetComponent<Direction2D>().direction;

        GameObject gameObject = GetComponent<GameSceneReference>().sceneObject.GetComponent<GameScene>().gameObject;
        SceneState_AngleUtils.SaveAngle(gameObject, direction);
    }
}
