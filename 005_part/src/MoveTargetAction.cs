using UnityEngine;

/// <summary>
/// Specific intent – move the character to a target gameobject.
/// </summary>
public struct MoveTargetAction
{
    /// <summary>
    /// Settings for enabling obstacle checking.
    /// </summary>
    public ObstacleCheckSettings obstacleCheckSettings { get; }
    
    /// <summary>
    /// Offset to position the selected destination position on the target.
    /// If object is null, only the offset is used.
    /// </summary>
    public Vector2 targetOffset { get; set; }
    
    /// <summary>
    /// Target object to move towards.
    /// </summary>
    public GameObject targetObject { get; set; }
    
    /// <summary>
    /// If true, move the character back to the same position offset as the first arrival time.
    /// </summary>
    public bool keepFollowing { get; }
    
    /// <summary>
    /// Settings for when the character has reached the targeted object.
    /// </summary>
    public ReachSettings reachSettings { get; }
    
    /// <summary>
    /// Multi-line dump of all the fields, used for debug output; a null targetObject prints as
    /// empty.
    /// </summary>
    public override string ToString()
    {
        return
            $"{nameof(obstacleCheckSettings)}: {obstacleCheckSettings}\n" +
            $"{nameof(targetOffset)}: {targetOffset}\n" +
            $"{nameof(targetObject)}: {targetObject}\n" +
            $"{nameof(keepFollowing)}: {keepFollowing}\n" +
            $"{nameof(reachSettings)}: {reachSettings}";
    }
}
