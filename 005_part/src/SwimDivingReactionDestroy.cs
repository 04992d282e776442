using UnityEngine;

/// <summary>
/// Group object whose diving characters are destroyed.
/// </summary>
public class SwimDivingReactionDestroy : AutoSystemData<SwimDivingReactionDestroy>
{
    public GameObject targetObject;
}
