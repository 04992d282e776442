/// <summary>
/// Marker for anything an IntentReceiver can be asked to do; see CharacterIntent.
/// </summary>
public interface IIntent
{
}
