/*
 * Advances every PhysicsBody1D along its line by one physics step and resolves overlaps between
 * neighbouring colliders. It first records each body's last position, then builds a collider list
 * for each group from the group's touching objects. It then runs ten sub-steps. Each sub-step
 * finds contacts, integrates velocity with drag, cancels closing speeds, moves the bodies and
 * pushes overlapping pairs apart. Accelerations are zeroed at the end, so forces must be added
 * again before the next step.
 */
using Unity.Mathematics;
using UnityEngine;

public class Physics1DIntegrateSystem_LateFixedUpdate : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach<PhysicsBody1D>(obj =>
        {
            // lastPosition keeps the position from before this step's movement, and
            // lastPositionWasSet flags it as valid.
            obj.lastPosition = obj.position;
            obj.lastPositionWasSet = true;
        });
        
        ForEach<ObjectOnLineSimulationGroupCollision, ObjectOnLineSimulationGroup>((obj, simGroupData) =>
        {
            // The collider list is rebuilt once per step. Sub-steps reuse it but read the current
            // body positions and Radius values each time.
            obj.collisionData.Clear();
            
            for (int i = 0; i < simGroupData.touchingObjects.Count; i++)
            {
                var touching = simGroupData.touchingObjects[i];
                var touchingBody = touching.gameObject.GetComponent<PhysicsBody1D>();
                
                for (int j = 0; j < touchingBody.colliderObjects.Count; j++)
                {
                    var collider = touchingBody.colliderObjects[j];

                    if (!collider.GetComponent<PhysicsCollider1D>())
                        continue;
                    
                    obj.collisionData.Add(new Physics1DTempColliderData()
                    {
                        body = touchingBody, 
                        radius = collider.GetComponent<Radius>(),
                        offset = touching.offset,
                        influence = touching.influence,
                    });
                }
            }
        });
        

        const int subSteps = 10;
        for (int subStep = 0; subStep < subSteps; subStep++)
        {
            ForEach<ObjectOnLineSimulationGroupCollision>(obj =>
            {
                obj.contacts.Clear();
                
                int prevIndex = 0;
                // Only consecutive entries in collisionData are tested, so the list order decides
                // which pairs can ever touch.
                for (int index = 1; index < obj.collisionData.Count; index++)
                {
                    var data1 = obj.collisionData[prevIndex];
                    var data2 = obj.collisionData[index];
                    var distance = data1.body.position + data1.offset - (data2.body.position + data2.offset);
                    var radius = data1.radius.value + data2.radius.value;
                    var absDistance = math.abs(distance);
                    if (absDistance < radius)
                    {
                        // dir is +1 when the first entry lies ahead of the second and -1 when it
                        // lies behind. If both sit at exactly the same spot, dir falls back to +1
                        // so the pair still separates.
                        var dir = absDistance > 0 ? math.round(math.sign(distance)) : 1;
                        // The offset is dir times the negative overlap. For example, positions 0
                        // and 1.5 with radii summing to 2 give distance -1.5, dir -1 and offset
                        // 0.5.
                        var offset = dir * (absDistance - radius);
                        var contact = new Physics1DContact()
                        {
                            obj1 = prevIndex,
                            obj2 = index,
                            collisionOffset = offset,
                            dir = (int) dir
                        };
                        obj.contacts.Add(contact);
                    }
            
                    prevIndex = index;
                }
            });
            
            ForEach<PhysicsBody1D>(obj =>
            {
                var dt = PhysicsTime.dt / subSteps;
                
                if (!obj.isFixed)
                {
                    obj.velocity += obj.acceleration * dt;
                    
                    // Velocity is multiplied by exp(-dt*drag), which stays between 0 and 1 for
                    // non-negative drag. Drag 1 over a 0.002 sub-step gives a factor of about
                    // 0.998.
                    obj.velocity *= math.exp(-dt * obj.drag);
                }
            });
            
            ForEach<ObjectOnLineSimulationGroupCollision>(obj =>
            {
                for (int i = 0; i < obj.contacts.Count; i++)
                {
                    var data = obj.contacts[i];
            
                    var collisionData1 = obj.collisionData[data.obj1];
                    var collisionData2 = obj.collisionData[data.obj2];
                    
                    // The impulse equals the closing speed along dir and is zero for separating
                    // pairs. With dir -1, v1 3 and v2 1 it is 2, while v1 0 and v2 1 give 0.
                    data.collisionImpulse = -data.dir * math.max(0, -data.dir * (collisionData1.body.velocity - collisionData2.body.velocity));
            
                    obj.contacts[i] = data;
                }
            });
            
            ForEach<ObjectOnLineSimulationGroupCollision>(obj =>
            {
                for (int i = 0; i < obj.contacts.Count; i++)
                {
                    var contact = obj.contacts[i];
            
                    var collisionData1 = obj.collisionData[contact.obj1];
                    var collisionData2 = obj.collisionData[contact.obj2];
                    
                    // A fixed body takes no share of the impulse. Otherwise each body takes half,
                    // scaled by its influence, so the example impulse of 2 leaves both bodies
                    // moving at 2.
                    if (collisionData1.body.isFixed)
                    {
                        collisionData2.body.velocity += contact.collisionImpulse * collisionData2.influence;
                    }
                    else if (collisionData2.body.isFixed)
                    {
                        collisionData1.body.velocity -= contact.collisionImpulse * collisionData1.influence;
                    }
                    else
                    {
                        var collisionImpulse = contact.collisionImpulse * 0.5f;
                        collisionData2.body.velocity += collisionImpulse * collisionData2.influence;
                        collisionData1.body.velocity -= collisionImpulse * collisionData1.influence;
                    }
                }
            });
            
            ForEach<PhysicsBody1D>(obj =>
            {
                if (!obj.isFixed)
                {
                    var dt = PhysicsTime.dt / subSteps;
                    obj.position += obj.velocity * dt;
                }
            });
            
            ForEach<ObjectOnLineSimulationGroupCollision>(obj =>
            {
                for (int i = 0; i < obj.contacts.Count; i++)
                {
                    var contact = obj.contacts[i];

                    var collisionData1 = obj.collisionData[contact.obj1];
                    var collisionData2 = obj.collisionData[contact.obj2];

                    if (collisionData1.body.isFixed)
                    {
                        collisionData2.body.position += contact.collisionOffset * collisionData2.influence * 1.0f;
                    }
                    else if (collisionData2.body.isFixed)
                    {
                        collisionData1.body.position -= contact.collisionOffset * collisionData1.influence * 1.0f;
                    }
                    else
                    {
                        // Continuing the overlap example, halves of 0.25 move the bodies to -0.25
                        // and 1.75, exactly two radii apart when influence is 1.
                        var collisionOffset = contact.collisionOffset * 0.5f;
                        collisionData2.body.position += collisionOffset * collisionData2.influence * 1.0f;
                        collisionData1.body.position -= collisionOffset * collisionData1.influence * 1.0f;
                    }
                }
            });
            
            ForEach<PhysicsBody1D>(obj =>
            {
                // Clears the body's own collisionOffset field each sub-step; the contacts carry
                // their offsets separately.
                obj.collisionOffset = 0;
            });
        }

        
        ForEach<PhysicsBody1D>(obj =>
        {
            // Forces added during the step are used up here, so each step starts from zero
            // acceleration.
            obj.acceleration = 0;
        });
    }
}
