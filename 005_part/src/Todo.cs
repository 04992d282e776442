/// <summary>
/// Holds free-text notes in five categories.
/// </summary>
public class Todo : AutoSystemData<Todo>
{
    public string essential;
    public string general;
    public string changes;
    public string polish;
    public string sound;
}
