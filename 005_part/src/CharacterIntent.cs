using UnityEngine;

/// <summary>
/// A <see cref="IIntent"/> used by a character for decision-making.
/// </summary>
public class CharacterIntent<T> : IIntent
    where T : struct
{
    /// <summary>
    /// The payload for this intent, such as MoveDirectionAction or MoveTargetAction.
    /// </summary>
    public T action;

    public override string ToString()
    {
        // There is no separator between the base text and "action=".
        return $"{base.ToString()}action={this.action}";
    }
}
