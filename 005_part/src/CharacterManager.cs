using Playables;
using UnityEngine;

/// <summary>
/// Main manager for character scripts.
/// </summary>
public class CharacterManager : AutoSystemData<CharacterManager>
{
    /// <summary>
    /// Character representation instantiators, looked up by type in
    /// CharacterManagerUtils.GetInstantiator.
    /// </summary>
    public InstantiatorComponent walkRunInstantiator;

    public InstantiatorComponent diveInstantiator;

    public InstantiatorComponent squeezeInstantiator;

    public InstantiatorComponent squeezePuppetInstantiator;

    public InstantiatorComponent fallingInHoleInstantiator;

    public InstantiatorComponent clapInstantiator;
    
    public InstantiatorComponent ragdollInstantiator;
    
    public InstantiatorComponent lineCharacter;
    
    public InstantiatorComponent fallingInstantiator;
    
    public InstantiatorComponent swimmingInstantiator;
    
    public InstantiatorComponent fartInstantiator;

    public InstantiatorComponent singInstantiator;
    
    /// <summary>
    /// Global resources for the character system
    /// </summary>
    public CharacterResources resources;

    /// <summary>
    /// Default movement settings if not overridden.
    /// </summary>
    public CharacterMovementSettings defaultMovementSettings;

    /// <summary>
    /// Default physics object to use.
    /// </summary>
    public PhysicsRigidbodyPool physicsObjectPool;

    /// <summary>
    /// Default physics objects to use for input.
    /// </summary>
    public PhysicsRigidbodyPool inputObjectPool;
    
    /// <summary>
    /// This is filled only when the manager is enabled, from the input pool prefab's BoxCollider2D,
    /// and it is the fallback when no override is set.
    /// </summary>
    internal CharacterInputColliderSettings defaultInputColliderSettings;

    public SoundScale soundScale;

    public class ReactiveEnableSys : ReactiveEnableSystem<CharacterManager>
    {
        protected override void OnEnable(CharacterManager obj)
        {
            var defaults = new CharacterInputColliderSettings();
            // Requires the input pool prefab to carry a BoxCollider2D.
            CharacterInputColliderUtils.ReadFromCollider(
                characterInputColliderSettings: defaults,
                boxCollider2D: obj.inputObjectPool.prefab.GetComponent<BoxCollider2D>()
            );
            obj.defaultInputColliderSettings = defaults;
        }
    }
}
