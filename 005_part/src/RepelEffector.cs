/*
 * Makes a physics body follow the character under target through a spring, with a damping ratio of
 * 1 by default. The body's speed then scales a PointEffector2D force. The system reads the
 * character each update, snaps the body onto a newly chosen character, and enables the collider
 * only while a character is followed.
 */
using UnityEngine;

public class RepelEffector : AutoSystemData<RepelEffector>
{
    public GameObject target;
    /// <summary>
    /// Character followed on the previous update, compared with the new one to detect a switch.
    /// </summary>
    internal GameObject characterTarget;
    public SpringState2D spring;
    public SpringSettings springSettings = new SpringSettings(){dampingRatio=1f,spring=5f};
    public float maxForce = -100f;
    public float minForceSpeed = 1f;
    public float maxForceSpeed = 10f;
}


public class RepelEffectorSystem_PhysicsUpdate: SimpleSystem<RepelEffector>
{
    protected override void OnUpdateInstance(RepelEffector obj)
    {
        if (!obj.target)
        {
            return;
        }

        var targetTransform = obj.target.transform;

        if (!targetTransform)
        {
            return;
        }

        // Only the target's first child counts as the character, and a child whose ComponentFSM is
        // in CharacterStateFallFromSky is treated as absent.
        GameObject newCharacterTarget = targetTransform.childCount > 0 ? targetTransform.GetChild(0).gameObject : null;

        if (newCharacterTarget != null)
        {
            ComponentFSM fsm = newCharacterTarget.GetComponent<ComponentFSM>();
            if (fsm.currentState is CharacterStateFallFromSky)
            {
                newCharacterTarget = null;
            }
        }

        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();

        // Switching to a new character resets the spring, rigidbody position, velocity and
        // transform to that character's physics object so the body does not carry over from its
        // old place. Switching to none only clears the field.
        if (newCharacterTarget != obj.characterTarget)
        {
            if (newCharacterTarget != null)
            {
                Vector3 characterPos =newCharacterTarget
                    .GetComponent<CharacterPhysicsRigidbodyState>().physicsObject.gameObject.transform.position;
                SpringUtils.ResetAtPosition(ref obj.spring, characterPos);
                rb.position = characterPos;
                rb.velocity=Vector2.zero;
                obj.transform.position = characterPos;
            }

            obj.characterTarget = newCharacterTarget;
        }

        obj.GetComponent<Collider2D>().enabled = obj.characterTarget!=null;

        if (!obj.characterTarget)
        {
            return;
        }

        // The spring restarts from the rigidbody's actual position each step, so other forces on
        // the body feed back into it, and the spring's velocity is then handed to the body.
        obj.spring.position=rb.position;
        obj.spring.targetPos = obj.characterTarget.GetComponent<CharacterPhysicsRigidbodyState>().physicsObject.gameObject.transform.position;
        SpringUtils.Step(ref obj.spring, obj.springSettings, PhysicsTime.dt);
        rb.velocity = obj.spring.velocity;
        PointEffector2D pointEffector = obj.GetComponent<PointEffector2D>();
        // Mathf.InverseLerp clamps, so with the defaults -100, 1 and 10, a speed of 5.5 gives -50,
        // speeds at or below 1 give 0, and speeds at or above 10 give -100.
        pointEffector.forceMagnitude = obj.maxForce*Mathf.InverseLerp(obj.minForceSpeed, obj.maxForceSpeed, rb.velocity.magnitude);
    }
}
