/*
 * Holds a hole's collider, idle animation and fall sound, plus the characters starting and ending
 * a fall, exposed through properties over lists that are never replaced. On every enable it
 * restarts the idle animation on the first child sprite player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hole : AutoSystemData<Hole>
{
    public CircleCollider2D physicsCollider;
    public SpriteAnimation idleAnimation;
    public SoundDefinition fallHoleSound;

    public List<Character> startFallCharacters => startFallCharactersList;
    public List<Character> endFallCharacters => endFallCharactersList;

    internal float distanceMultiplier = 1;
    
    readonly List<Character> startFallCharactersList = new List<Character>();
    readonly List<Character> endFallCharactersList = new List<Character>();
    
    SpriteAnimationPlayer animationPlayer;

    void Awake()
    {
        // Searches inactive children too, and Awake runs before the first OnEnable, so the player
        // is set when OnEnable uses it.
        animationPlayer = GetComponentInChildren<SpriteAnimationPlayer>(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SpriteAnimationPlayerUtils.ClearAndPlay(animationPlayer, idleAnimation, null);
    }
}
