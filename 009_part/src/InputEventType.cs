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
    OverUnpressed,
    // The names the game's input schemes read for the same events.
    MouseDown = Pressed,
    MouseUp = Up,
    OnOver = Over,
    OnOut = Out,
    PointerDown = Down,
    PointerUp = Up,
    PointerEnter = Over,
    PointerExit = Out,
    PointerMoved = Over,
    Tap = Click,
    DragStart = StartGrab,
    SecondaryDown = Down,
    SecondaryPressed = Touch
}
