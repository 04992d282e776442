/*
 * Links a pressure value to the squeeze body's joints: one system moves the spring anchor
 * according to targetPressure, and the other reads the slider joint's travel back as
 * pressureFromSpring.
 */
using UnityEngine;

public class SqueezePressure : AutoSystemData<SqueezePressure>
{
    public float defaultPos = 0.2f;
    public float offsetMultiplier = 5f;
    internal float targetPressure;
    private float maxJointTranslation = 1.6f;
    internal float pressureFromSpring;
    
    public class SysWriteToJoint : SimpleSystem<SqueezePressure>
    {
        protected override void OnUpdateInstance(SqueezePressure obj)
        {
            var springJoint = obj.GetComponent<SqueezeInput>().physicsSourceObject.GetComponent<SpringJoint2D>();
            // Anchor height is defaultPos plus scaled pressure: 0.2 + 0.3 × 5 gives 1.7.
            springJoint.connectedAnchor = Vector2.up * (obj.defaultPos + obj.targetPressure * obj.offsetMultiplier);
        }
    }
    
    public class SysReadFromJoint : SimpleSystem<SqueezePressure>
    {
        protected override void OnUpdateInstance(SqueezePressure obj)
        {
            var joint = obj.GetComponent<SqueezeInput>().physicsSourceObject.GetComponent<SliderJoint2D>();
            // Travel is capped at maxJointTranslation and measured from defaultPos: a translation
            // of 2.0 gives 1.4, and 0.1 gives -0.1.
            obj.pressureFromSpring = Mathf.Min(obj.maxJointTranslation, joint.jointTranslation) - obj.defaultPos;
        }
    }
}
