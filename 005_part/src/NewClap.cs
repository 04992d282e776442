/*
 * Runs a clapping character's sprite animations as a three-state machine: Standing, Ready and
 * Clapping. Callers steer it with clapCount, requestedClapPosition and clapEndMode. Whenever the
 * animation player has no current animation, the update picks the next state and then queues a
 * transition animation followed by that state's loop animation. The pool handlers reset the state
 * and switch the renderer on or off, so a reused instance starts standing at Mid.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class NewClap : AutoSystemData<NewClap>, IPoolInitHandler, IPoolReturnHandler
{
    /// <summary>
    /// Most lists are indexed by (int)ClapPosition; standAnims is indexed by standAnimId.
    /// </summary>
    public NewClapResources clapResources;
    /// <summary>
    /// Decides where the character rests once clapCount is zero. From Standing or Ready, Stand
    /// leads to Standing and any other mode to Ready; from Clapping, Ready leads to Ready and any
    /// other mode to Standing.
    /// </summary>
    public ClapEndMode clapEndMode;
    public ClapPosition requestedClapPosition;
    /// <summary>
    /// A positive count drops by one for each clap decided. A negative count is never decremented,
    /// so clapping repeats for as long as it stays nonzero, and zero means no more claps.
    /// </summary>
    public int clapCount;


    /// <summary>
    /// The position that the queued animations are drawn for. It takes the requested value only
    /// when deciding from Standing or when going from Ready to Clapping.
    /// </summary>
    internal ClapPosition currentClapPosition;
    internal State currentState { get { return _currentState; } set { _currentState = value; } }
    State _currentState;
    /// <summary>
    /// newState and requestStateChange carry a decision from the first half of the update into the
    /// queuing half.
    /// </summary>
    State newState;
    bool requestStateChange;

    /// <summary>
    /// Restores the standing, Mid and no-claps defaults. It sets standAnimId to -1 so a stand
    /// animation is picked again, and mirrors the sprite with roughly even odds.
    /// </summary>
    public void InitFromPoolBeforeEnable()
    {
        clapEndMode = ClapEndMode.Stand;
        requestedClapPosition = ClapPosition.Mid;
        this.currentClapPosition = ClapPosition.Mid;
        clapCount = 0;
        currentState = State.Standing;
        newState = State.Standing;
        requestStateChange = false;
        this.standAnimId = -1;

        var spriteRendering = GetComponent<SpriteAnimationRendering>();
        spriteRendering.enabled = true;
        spriteRendering.preferMirrored = Random.value > 0.5f;
    }

    /// <summary>
    /// Hides the renderer, removes the mirroring and clears the animation player before the
    /// instance goes back to the pool.
    /// </summary>
    public void ResetForPooling()
    {
        var spriteRendering = GetComponent<SpriteAnimationRendering>();
        spriteRendering.enabled = false;
        spriteRendering.preferMirrored = false;
        SpriteAnimationPlayerUtils.Clear(GetComponent<SpriteAnimationPlayer>());
    }

    /// <summary>
    /// -1 means no stand animation has been chosen yet.
    /// </summary>
    int standAnimId = -1;

    internal enum State
    {
        Standing,
        Ready,
        Clapping
    }

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<NewClap, SpriteAnimationPlayer>((obj, spriteAnimationPlayer) =>
            {
                if (obj.standAnimId == -1)
                {
                    // The int overload of Random.Range excludes its maximum, so the index falls in
                    // 0..Count-1 and stays fixed until the next pool init.
                    obj.standAnimId = Random.Range(0, obj.clapResources.standAnims.Count);
                }
                // Determine new state

                if (spriteAnimationPlayer.currentAnim == null)
                {
                    // Example: with clapCount 2 and mode Stand starting from Standing, the states
                    // go Standing to Clapping (count 1), then Clapping to Clapping (count 0), then
                    // back to Standing.
                    switch (obj.currentState)
                    {
                        case State.Standing:
                            // The requested position is latched here, so the Standing-to-Clapping
                            // and Standing-to-Ready animations use the new position.
                            obj.currentClapPosition = obj.requestedClapPosition;
                            if (obj.clapCount != 0)
                            {
                                if (obj.clapCount > 0)
                                {
                                    obj.clapCount--;
                                }
                                obj.newState = State.Clapping;
                            }
                            else
                            {
                                if (obj.clapEndMode != ClapEndMode.Stand)
                                {
                                    obj.newState = State.Ready;
                                }
                                else
                                {
                                    obj.newState = State.Standing;
                                }
                            }
                            break;
                        case State.Ready:
                            if (obj.clapCount != 0)
                            {
                                if (obj.clapCount > 0)
                                {
                                    obj.clapCount--;
                                }
                                obj.newState = State.Clapping;
                            }
                            else if (obj.clapEndMode == ClapEndMode.Stand)
                            {
                                obj.newState = State.Standing;
                            }
                            else
                            {
                                obj.newState = State.Ready;
                            }
                            break;
                        case State.Clapping:
                            if (obj.clapCount != 0)
                            {
                                // A change of position while clapping first goes through Ready
                                // without using up a clap; the later Ready-to-Clapping step then
                                // moves the position.
                                if (obj.currentClapPosition != obj.requestedClapPosition)
                                {
                                    obj.newState = State.Ready;
                                }
                                else
                                {
                                    if (obj.clapCount > 0)
                                    {
                                        obj.clapCount--;
                                    }
                                    obj.newState = State.Clapping;
                                }
                            }
                            else if (obj.clapEndMode == ClapEndMode.Ready)
                            {
                                obj.newState = State.Ready;
                            }
                            else
                            {
                                obj.newState = State.Standing;
                            }
                            break;
                    }
                    // This is set even when the state stays the same, so each decision re-queues
                    // the loop animation for the state.
                    obj.requestStateChange = true;
                }

                // Add new anims if requested
                if (obj.requestStateChange)
                {
                    switch (obj.newState)
                    {
                        case State.Standing:
                            switch (obj.currentState)
                            {
                                case State.Standing:
                                    // Staying in Standing only replays the stand animation chosen
                                    // earlier.
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.standAnims[obj.standAnimId], 0);
                                    break;
                                case State.Ready:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.readyToStandAnims[(int)obj.currentClapPosition], 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.standAnims[obj.standAnimId], 0);
                                    break;
                                case State.Clapping:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.clapToStandAnims[(int)obj.currentClapPosition], 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.standAnims[obj.standAnimId], 0);
                                    break;
                            }
                            break;
                        case State.Ready:
                            switch (obj.currentState)
                            {
                                case State.Standing:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.standToReadyAnims[(int)obj.currentClapPosition], 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.readyAnims[(int)obj.currentClapPosition], 0);
                                    break;
                                case State.Ready:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.readyAnims[(int)obj.currentClapPosition], 0);
                                    break;
                                case State.Clapping:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.clapToReadyAnims[(int)obj.currentClapPosition], 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.readyAnims[(int)obj.currentClapPosition], 0);
                                    break;
                            }
                            break;
                        case State.Clapping:
                            switch (obj.currentState)
                            {
                                case State.Standing:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.standToClapAnims[(int)obj.currentClapPosition], 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.clapAnims[(int)obj.currentClapPosition], 0);
                                    break;
                                case State.Ready:
                                    // Example: going from Mid to High plays
                                    // readyToClapHighAnims[(int)Mid] and then
                                    // clapAnims[(int)High].
                                    var oldPosition = obj.currentClapPosition;
                                    // Move position
                                    obj.currentClapPosition = obj.requestedClapPosition;
                                    SpriteAnimation prepareAnim = null;
                                    // The list is chosen by the new position and indexed by the
                                    // old position.
                                    switch (obj.currentClapPosition)
                                    {
                                        case ClapPosition.Low:
                                            prepareAnim = obj.clapResources.readyToClapLowAnims[(int)oldPosition];
                                            break;
                                        case ClapPosition.Mid:
                                            prepareAnim = obj.clapResources.readyToClapMidAnims[(int)oldPosition];
                                            break;
                                        case ClapPosition.High:
                                            prepareAnim = obj.clapResources.readyToClapHighAnims[(int)oldPosition];
                                            break;
                                    }
                                    spriteAnimationPlayer.AddToQueue(prepareAnim, 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.clapAnims[(int)obj.currentClapPosition], 0);
                                    break;
                                case State.Clapping:
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.clapToClapAnims[(int)obj.currentClapPosition], 0);
                                    spriteAnimationPlayer.AddToQueue(obj.clapResources.clapAnims[(int)obj.currentClapPosition], 0);
                                    break;
                            }
                            break;
                        default:
                            // Thrown for a value outside the three defined states.
                            throw new ArgumentOutOfRangeException();
                    }

                    // The state is committed only after its animations are queued, because the
                    // inner switches read the previous currentState.
                    obj.currentState = obj.newState;
                    obj.requestStateChange = false;
                }
            });
        }
    }
}
