/*
 * While the character is in Slowdown mode, the input is put back to Down once no input has been
 * recorded for more than holdDelay seconds.
 */
using UnityEngine;

public class CharacterFallingInHoleInputAutoRelease : AutoSystemData<CharacterFallingInHoleInputAutoRelease>
{
    /// <summary>
    /// Measured in seconds against Time.time.
    /// </summary>
    public float holdDelay = 4;

    public class ResetFastLerpSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<CharacterFallingInHoleInputAutoRelease, CharacterFallingInHole, CharacterFallingInHoleInputSwitch>(
             
            (obj, character, input) =>
            {
                if (character.mode == CharacterFallingInHole.Mode.Slowdown &&
                    Time.time - input.lastInputTime > obj.holdDelay)
                {
                    // This is written on every frame while the timeout holds, not just once.
                    input.inputDir = CharacterFallingInHoleInputDir.Down;
                }
            });
        }
    }
}
