/*
 * Evaluates chains of arithmetic between objects. On each update the system first clears the
 * refreshed mark on every DoMath, then refreshes each one depth first, so an object's sources are
 * recomputed before the object reads them and a chain such as A = B + C with B = D * E settles in
 * a single update. The calls are bracketed by PrepareDo and FinishDo on the instance list, and all
 * results are written back through FloatIntValueUtils onto the DoMath's own object.
 */
using Playables.SystemFramework;
using UnityEngine;

public class DoMath : AutoSystemData<DoMath>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            var instances = AllInstances<DoMath>.list;
            instances.PrepareDo();
            var objects   = instances.objects;
            int count     = objects.Count;
            
            // The marks are all cleared before any refresh starts, because a refresh can reach any
            // other instance through its sources.
            for (int i = 0; i < count; i++)
            {
                objects[i].wasRefreshed = false;
            }
            
            // An object already refreshed through another object's sources is skipped by its own
            // mark when its turn comes.
            for (int i = 0; i < count; i++)
            {
                RefreshRecursive(objects[i].gameObject);
            }
            
            instances.FinishDo();
        }

        /// <summary>
        /// Computes obj's value from its two sources, refreshing any source that is itself a DoMath
        /// first; objects without DoMath are left as they are.
        /// </summary>
        private static void RefreshRecursive(GameObject obj)
        {
            DoMath doMath = obj.GetComponent<DoMath>();

            if (doMath && !doMath.wasRefreshed)
            {
                // Set before the recursion so a second path to this object in the same update reuses
                // the result, and a cycle of sources stops here and reads the value as it stands.
                doMath.wasRefreshed = true;

                // A source that points back at obj is not recursed into, and obj's current value
                // is used as the operand.
                if (doMath.sourceObject1 && doMath.sourceObject1 != obj)
                {
                    RefreshRecursive(doMath.sourceObject1);
                }

                if (doMath.sourceObject2 && doMath.sourceObject2 != obj)
                {
                    RefreshRecursive(doMath.sourceObject2);
                }

                // Sources are read only after their own refresh, so they hold this update's
                // values.
                IntValue source1Int = doMath.sourceObject1.GetComponent<IntValue>();
                IntValue source2Int = doMath.sourceObject2.GetComponent<IntValue>();

                // Integer math is used only when both sources carry IntValue, so Divide truncates
                // (7 / 2 = 3) and a zero divisor gives 0.
                if (source1Int && source2Int)
                {
                    var result = DoIntOperation(doMath.operation, source1Int.value, source2Int.value);
                    FloatIntValueUtils.SetValue(obj, result);
                }
                else
                {
                    float source1 = FloatIntValueUtils.GetValue(doMath.sourceObject1);
                    float source2 = FloatIntValueUtils.GetValue(doMath.sourceObject2);
                    var result    = DoFloatOperation(doMath.operation, source1, source2);
                    FloatIntValueUtils.SetValue(obj, result);
                }
            }
        }

        /// <summary>
        /// Applies the operation to two floats, for example Subtract with 5.5 and 2 gives 3.5; an
        /// enum value outside the six cases throws.
        /// </summary>
        private static float DoFloatOperation(Operation mathOperation, float value1, float value2)
        {
            float result = 0;
            switch (mathOperation)
            {
                case Operation.Add:      result = value1 + value2;         break;
                case Operation.Subtract: result = value1 - value2;         break;
                case Operation.Multiply: result = value1 * value2;         break;
                case Operation.Divide:   result = value1 / value2;         break;
                case Operation.Min:      result = Mathf.Min(value1, value2); break;
                case Operation.Max:      result = Mathf.Max(value1, value2); break;
                default:                 throw new System.ArgumentOutOfRangeException();
            }

            return result;
        }
        
        /// <summary>
        /// Integer counterpart of DoFloatOperation. Min and Max use Mathf's int overloads, so no
        /// conversion to float happens.
        /// </summary>
        private static int DoIntOperation(Operation mathOperation, int value1, int value2)
        {
            int result = 0;
            switch (mathOperation)
            {
                case Operation.Add:      result = value1 + value2;         break;
                case Operation.Subtract: result = value1 - value2;         break;
                case Operation.Multiply: result = value1 * value2;         break;
                case Operation.Divide:   result = value2 != 0 ? value1 / value2 : 0; break;
                case Operation.Min:      result = Mathf.Min(value1, value2); break;
                case Operation.Max:      result = Mathf.Max(value1, value2); break;
                default:                 throw new System.ArgumentOutOfRangeException();
            }

            return result;
        }
    }

    /// <summary>
    /// First operand, read as an int when it carries IntValue and through FloatIntValueUtils
    /// otherwise.
    /// </summary>
    public GameObject sourceObject1;
    /// <summary>
    /// Second operand, also the divisor for Divide.
    /// </summary>
    public GameObject sourceObject2;
    /// <summary>
    /// Marks that this instance was already computed in the current update.
    /// </summary>
    private bool      wasRefreshed;
    /// <summary>
    /// Unity stores serialized enum fields by number, so the explicit values keep existing settings
    /// stable if members are reordered.
    /// </summary>
    public enum Operation
    {
        Add = 0,      
        Subtract = 1, 
        Multiply = 2, 
        Divide = 3,   
        Max = 4,      
        Min = 5,      
    };
    public Operation operation;
}
