/// <summary>
/// Event kinds; a new member needs a case in the send system.
/// </summary>
public enum InputEventType {
    Out,
    Over,
    Pressed,
    PressedOnObjectOnce,
    Up,
    Down,
    Click,
    StartGrab,
    UpdateGrab,
    EndGrab,
    Touch,
    OutPressed,
    OverPressed,
    OutUnpressed,
    OverUnpressed
}
