/*
 * Each update empties every PhysicsBody1DGroup, then adds each body that rides a line to the group
 * on that line object. The clear must come first, or bodies would be added again every update.
 */
using System.Collections.Generic;

public class PhysicsBody1DGroup : AutoSystemData<PhysicsBody1DGroup>
{
    public List<PhysicsBody1D> objects = new List<PhysicsBody1D>();

    public class UpdateGroupsSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            
            // clear
            ForEach<PhysicsBody1DGroup>(obj =>
            {
                obj.objects.Clear();
            });

            // update
            ForEach<ObjectOnLine, PhysicsBody1D>((obj, body) =>
            {
                // Bodies with no line object belong to no group.
                if (!obj.lineObject)
                    return;
                
                var lineList = obj.lineObject.GetComponent<PhysicsBody1DGroup>();
                
                lineList.objects.Add(body);
            });
        }
    }
}
