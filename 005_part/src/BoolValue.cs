/*
 * Holds one shared boolean flag that the condition components read and write.
 */
using UnityEngine;

public class BoolValue : AutoSystemData<BoolValue>
{
    public bool isTrue;
}
