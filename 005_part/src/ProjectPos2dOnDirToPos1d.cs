/*
 * Each update, sets Position1D to the dot product of Position2D and Direction2D; with a unit
 * direction this is the signed distance along it, so (3,4) projected on (0,1) gives 4.
 */
using UnityEngine;

public class ProjectPos2dOnDirToPos1d : AutoSystemData<ProjectPos2dOnDirToPos1d>
{
    public class Sys : SimpleSystem<ProjectPos2dOnDirToPos1d>
    {
        protected override void OnUpdateInstance(ProjectPos2dOnDirToPos1d obj)
        {   
            var position2d = obj.GetComponent<Position2D>();
            var position1d = obj.GetComponent<Position1D>();

            var dir = obj.GetComponent<Direction2D>();

            position1d.position = Vector2.Dot(position2d.position, dir.direction);
        }
    }
}
