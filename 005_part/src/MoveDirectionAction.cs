using UnityEngine;

/// <summary>
/// Specific intent – move the character in a direction.
/// </summary>
public struct MoveDirectionAction
{
    /// <summary>
    /// The velocity the character should reach while moving in this direction.
    /// </summary>
    public Vector2 targetVelocity { get; set; }
    
    /// <summary>
    /// Settings for enabling obstacle checking.
    /// </summary>
    public ObstacleCheckSettings obstacleCheckSettings { get; }
    
    /// <summary>
    /// Multi-line dump of the fields, used for debug output.
    /// </summary>
    public override string ToString()
    {
        return
            $"{nameof(targetVelocity)}: {targetVelocity}\n" +
            $"{nameof(obstacleCheckSettings)}: {obstacleCheckSettings}";
    }
}
