/// <summary>
/// Drives a hole's opening spring toward 1 while a character is inside it and toward 0.8 otherwise,
/// using the flag from SimpleHoleContents.
/// </summary>
public class SimpleHoleOpenIfObjectsAreNear : AutoSystemData<SimpleHoleOpenIfObjectsAreNear>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SimpleHoleOpenIfObjectsAreNear, SimpleHoleContents,Spring1DComponent>((obj,content,spring) =>
            {
                spring.springState.targetPos = content.isAnyCharacterInsideOrUnder ? 1f : 0.8f;
            });
        }
    }
}
