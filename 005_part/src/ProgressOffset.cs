/*
 * Holds a per-object amount that LevelProgress adds to the level id before storing progress.
 */
using Playables.SystemFramework;

public class ProgressOffset : AutoSystemData<ProgressOffset>
{
    public int offset;
}
