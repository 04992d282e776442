/*
 * Places the transform locally along Direction2D at the distance given by Position1D, so direction
 * (0,1) and position 2 give local position (0,2).
 */
using UnityEngine;

public class TransformPos1dOnDirToPos2d : AutoSystemData<TransformPos1dOnDirToPos2d>
{
    public class Sys : SimpleSystem<TransformPos1dOnDirToPos2d>
    {
        protected override void OnUpdateInstance(TransformPos1dOnDirToPos2d obj)
        {
            var pos1dOnDir = obj.GetComponent<Position1D>();
            var dir2d = obj.GetComponent<Direction2D>();

            pos1dOnDir.transform.localPosition = dir2d.direction * pos1dOnDir.position;
        }
    }
}
