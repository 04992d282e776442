/// <summary>
/// When a ConstrainedMassVisibility is disabled, makes every character of its target group visible
/// again, undoing any shape-based hiding.
/// </summary>
internal class ConstrainedMassVisibilityReactiveSystem : ReactiveDisableSystem<ConstrainedMassVisibility>
{
	protected override void OnDisable (ConstrainedMassVisibility obj)
	{
		CharacterGroup group = obj.targetGroupObject.GetComponent<CharacterGroup>();
		for (int j=0; j<group.groupObjects.Count; j++ )
		{
			Character character = group.groupObjects[j];
			CharacterGroupWrapUtils.SetVisible(character, true);
		}
	}
}
