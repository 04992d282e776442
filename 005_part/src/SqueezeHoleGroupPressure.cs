/*
 * Spreads squeeze pressure from grabbed characters to ungrabbed ones in the same hole group. Each
 * update gathers the squeeze characters in the group's hole slots and splits them by whether their
 * physics object is grabbed. Each ungrabbed character's target pressure becomes the negated
 * grabbed pressure sum, divided by the ungrabbed count and scaled by a distance falloff summed
 * over the grabbed characters.
 */
using UnityEngine;
public class SqueezeHoleGroupPressure : AutoSystemData<SqueezeHoleGroupPressure>
{
    public float fullForceDist = 10f;
    public float distanceScale = 10f;
    public class Sys : SimpleSystem<SqueezeHoleGroupPressure>
    {
        /// <summary>
        /// These lists are reused across updates and instances to avoid allocation, and are cleared
        /// at the start of each update.
        /// </summary>
        private FastList<GameObject> allCharacterObjects = new FastList<GameObject>(64);
        private FastList<GameObject> grabbedCharacterObjects = new FastList<GameObject>(64);
        private FastList<GameObject> notGrabbedCharacterObjects = new FastList<GameObject>(64);
        protected override void OnUpdateInstance(SqueezeHoleGroupPressure obj)
        {
            var group = obj.GetComponent<SqueezeHoleGroup>();

            allCharacterObjects.ClearWithoutCleanup();
            grabbedCharacterObjects.ClearWithoutCleanup();
            notGrabbedCharacterObjects.ClearWithoutCleanup();
            for (int i = 0; i < group.holes.Count; i++)
            {
                var slot = group.holes[i].GetComponent<Slot>();
                if (slot.content)
                {
                    // Only slot contents whose representation has a SqueezeCharacter take part;
                    // all others are ignored.
                    var rep = slot.content.GetComponent<CharacterWrapper>().representation.gameObject;
                    if (rep.GetComponent<SqueezeCharacter>())
                    {
                        allCharacterObjects.Add(rep);
                        var isGrabbed = rep.GetComponent<SqueezeInput>().physicsSourceObject.GetComponent<Grabbable>().isGrabbed;
                        if (isGrabbed)
                        {
                            grabbedCharacterObjects.Add(rep);
                        }
                        else
                        {
                            notGrabbedCharacterObjects.Add(rep);
                        }
                    }
                }
            }
            
            float grabbedPressureSpringSum = 0f;
            for (int i = 0; i < grabbedCharacterObjects.Count; i++)
            {
                var pressure = grabbedCharacterObjects[i].GetComponent<SqueezeInput>().GetComponent<SqueezePressure>();
                grabbedPressureSpringSum += pressure.pressureFromSpring;
            }
            // Example: grabbed pressures of 2 and 4 with three ungrabbed characters give 2. With
            // no ungrabbed characters the value is 0 and the loop below does nothing.
            var averageGrabbedPressure = notGrabbedCharacterObjects.Count > 0 ? grabbedPressureSpringSum / notGrabbedCharacterObjects.Count : 0f;

            for (int i = 0; i < notGrabbedCharacterObjects.Count; i++)
            {
                var notGrab = notGrabbedCharacterObjects[i];
                var distSum = 0f;
                for (int k = 0; k < grabbedCharacterObjects.Count; k++)
                {
                    var grabbed = grabbedCharacterObjects[k];
                    var p1 = grabbed.GetComponent<SqueezeInput>().physicsSourceObject.transform.position;
                    var p2 = notGrab.GetComponent<SqueezeInput>().physicsSourceObject.transform.position;
                    var distance = Vector2.Distance(p1, p2);
                    // Each grabbed character adds 1 when it is within fullForceDist and less
                    // beyond that. With the defaults, a distance of 12 adds 1/(1+2*10), which is
                    // 1/21.
                    distSum += 1f / (1f + Mathf.Max(0f, distance - obj.fullForceDist) * obj.distanceScale);
                }
                // The result is negated. For example, two grabbed characters within range and an
                // average of 2 give a target of -4.
                var targetPressure = -averageGrabbedPressure * distSum;
                notGrab.GetComponent<SqueezePressure>().targetPressure = targetPressure;
            }
        }
    }
}
