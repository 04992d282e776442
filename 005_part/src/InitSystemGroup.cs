/// <summary>
/// Audio and quality setup; Game runs this group once on each enable.
/// </summary>
internal class InitSystemGroup : UpdateSystemGroup
{
    public InitSystemGroup()
    {
        AddSystem<Init_AudioSettingsSystem>();
        AddSystem<Init_QualitySettings>();
    }
    
}
