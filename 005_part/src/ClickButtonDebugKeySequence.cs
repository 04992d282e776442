/// <summary>
/// Raises the sibling ButtonClickState when the keys of sequence are typed in order. The first time
/// the system runs, each character is parsed case-insensitively as a KeyCode name. progress counts
/// the correct keys so far, and any other key press sets it back to 0. Completing the sequence
/// clicks the button and starts over.
/// </summary>
public class ClickButtonDebugKeySequence : AutoSystemData<ClickButtonDebugKeySequence>
{
    private System.Collections.Generic.List<UnityEngine.KeyCode> sequenceKeys;
    private int progress;
    private string sequence = "debugkey";

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ClickButtonDebugKeySequence obj, ButtonClickState buttonClicked) =>
            {
                if (obj.sequenceKeys == null)
                {
                    obj.sequenceKeys = new System.Collections.Generic.List<UnityEngine.KeyCode>();
                    for (int i = 0; i < obj.sequence.Length; i++)
                    {
                        var key = (UnityEngine.KeyCode)System.Enum.Parse(typeof(UnityEngine.KeyCode), obj.sequence[i].ToString(), true);
                        obj.sequenceKeys.Add(key);
                    }
                }

                if (UnityEngine.Input.GetKeyDown(obj.sequenceKeys[obj.progress]))
                {
                    obj.progress++;
                    
                    // With an 8-character sequence, the eighth correct key takes progress from 7
                    // to 8 and clicks.
                    if (obj.progress >= obj.sequence.Length)
                    {
                        buttonClicked.clicked = true;
                        obj.progress = 0;
                    }
                }
                else if (UnityEngine.Input.anyKeyDown)
                {
                    obj.progress = 0;
                }
            });
        }
    }
}
