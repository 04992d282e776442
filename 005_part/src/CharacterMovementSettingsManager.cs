using Playables;

/// <summary>
/// System that processes character movement settings.
/// Generic systems that use this data are defined in this script.
/// </summary>
public class CharacterMovementSettingsManager : AutoSystemData<CharacterMovementSettingsManager>, IPoolReturnHandler
{
    /// <summary>
    /// The used movement settings.
    /// </summary>
    public CharacterMovementSettings currentMovementSettings { get; internal set; }
    
    /// <summary>
    /// Clears the settings reference so a pooled instance does not keep the previous character's
    /// settings.
    /// </summary>
    public void ResetForPooling()
    {
        this.currentMovementSettings = null;
    }
}
