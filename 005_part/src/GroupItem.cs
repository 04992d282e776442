/*
 * Records which group object a character belongs to. It is cleared when the object is returned to
 * its pool.
 */
using UnityEngine;

public class GroupItem : AutoSystemData<GroupItem>, IPoolReturnHandler
{
    public GameObject groupObject;

    public void ResetForPooling()
    {
        groupObject = null;
    }
}
