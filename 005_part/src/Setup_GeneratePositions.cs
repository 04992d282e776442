/*
 * Each update, runs the 2D generator for objects with a Position2DList and the 1D generator for
 * objects with a Position1DList. Neither list is cleared here first.
 */
using UnityEngine;

public class Setup_GeneratePositions : AutoSystemData<Setup_GeneratePositions>
{
    public class SetupSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((Setup_GeneratePositions obj, Position2DList posList) =>
            {
                Position2DGeneratorUtils.Generate(obj.gameObject, posList.positions);
            });
            ForEach((Setup_GeneratePositions obj, Position1DList posList) =>
            {
                Position1DGeneratorUtils.Generate(obj.gameObject, posList.positions);
            });
        }
    }
}
