/// <summary>
/// Click flag that ResetSys clears on every object each update, so it marks a click for one update.
/// </summary>
public class ButtonClickState : AutoSystemData<ButtonClickState>
{
    public bool clicked;

    public class ResetSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ButtonClickState clickState) =>
            {
                clickState.clicked = false;
            });
        }
    }
}
