/*
 * Condition and counter components that read state from a referenced object or group and write it
 * into a BoolValue or IntValue on their own object. The counters overwrite their IntValue on each
 * update. Every Condition_ system instead ANDs its test into the BoolValue with &=, so it can only
 * clear the flag and never set it. Several conditions on one object therefore combine into a
 * logical AND, which only works if something sets the flag true first, as
 * GameplayConditionResetSystem does. Group checks read either the direct transform children with
 * their BoundsState or CharacterGroup.groupObjects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mirrors one of the two counters of the ActionState on actionStateObject into this object's
/// IntValue, with mode choosing which one.
/// </summary>
public class ActionStartCountToInt : AutoSystemData<ActionStartCountToInt>
{
    public enum Mode
    {
        Start,
        Finish
    }

    public GameObject actionStateObject;
    public Mode mode;

    public class Sys : SimpleSystem<ActionStartCountToInt>
    {
        protected override void OnUpdateInstance(ActionStartCountToInt obj)
        {
            IntValue result = obj.GetComponent<IntValue>();
            ActionState actionState = obj.actionStateObject.GetComponent<ActionState>();
            // Every mode other than Finish reads startCount.
            if (obj.mode == Mode.Finish)
            {
                result.value = actionState.finishCount;
            }
            else
            {
                result.value = actionState.startCount;
            }
        }
    }
}

/// <summary>
/// Counts how many direct children of groupObject are not out of bounds and writes that count into
/// the IntValue handed to the ForEach callback along with the instance.
/// </summary>
public class CharacterGroupCountOnScreenToInt : AutoSystemData<CharacterGroupCountOnScreenToInt>
{
    public GameObject groupObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<CharacterGroupCountOnScreenToInt, IntValue>(
                (CharacterGroupCountOnScreenToInt obj, IntValue intValue) =>
                {
                    int count = 0;
                    // Only direct children are visited, and each is expected to carry a
                    // BoundsState. For example, three children with one marked out gives a count
                    // of 2.
                    int childCount = obj.groupObject.transform.childCount;
                    for (int j = 0; j < childCount; j++)
                    {
                        GameObject child = obj.groupObject.transform.GetChild(j).gameObject;
                        BoundsState boundsState = child.GetComponent<BoundsState>();
                        if (!boundsState.state.isOut)
                        {
                            count++;
                        }
                    }

                    intValue.value = count;
                }
            );
        }
    }
}

/// <summary>
/// Writes the raw number of direct children of groupObject, whether they are on screen or not.
/// </summary>
public class CharacterGroupCountToInt : AutoSystemData<CharacterGroupCountToInt>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<CharacterGroupCountToInt>
    {
        protected override void OnUpdateInstance(CharacterGroupCountToInt obj)
        {
            IntValue result = obj.GetComponent<IntValue>();
            result.value = obj.groupObject.transform.childCount;
        }
    }
}

/// <summary>
/// Passes only when the action has finished at least once and is Idle again. A finished action that
/// has been started again fails until it returns to Idle.
/// </summary>
public class Condition_ActionIsFinished : AutoSystemData<Condition_ActionIsFinished>
{
    public GameObject finishedObject;

    public class Sys : SimpleSystem<Condition_ActionIsFinished>
    {
        protected override void OnUpdateInstance(Condition_ActionIsFinished obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            var actionState = obj.finishedObject.GetComponent<ActionState>();
            boolValue.isTrue &=
                (actionState.finishCount > 0 && actionState.state == ActionState.State.Idle);
        }
    }
}

/// <summary>
/// Passes when every character in the CharacterGroup reports stateManager.isIdle.
/// </summary>
public class Condition_AllCharactersAreIdle : AutoSystemData<Condition_AllCharactersAreIdle>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_AllCharactersAreIdle>
    {
        protected override void OnUpdateInstance(Condition_AllCharactersAreIdle obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            var characterGroup = obj.groupObject.GetComponent<CharacterGroup>();
            int idleCount = 0;
            for (int i = 0; i < characterGroup.groupObjects.Count; i++)
            {
                var character = characterGroup.groupObjects[i];
                if (character.stateManager.isIdle)
                {
                    idleCount++;
                }
            }

            // Because the idle count is compared with the full count, an empty group passes (0 ==
            // 0).
            boolValue.isTrue &= idleCount == characterGroup.groupObjects.Count;
        }
    }
}

/// <summary>
/// Passes when every character's current animation FSM state is the class matching the chosen State
/// value. This is a type check, not a flag check.
/// </summary>
public class
    Condition_AllCharactersAreInState : AutoSystemData<Condition_AllCharactersAreInState>
{
    public enum State
    {
        Idle,
        Lie,
        Sit,
        FallFromSky
    }

    public GameObject groupObject;
    public Condition_AllCharactersAreInState.State state;

    public class Sys : SimpleSystem<Condition_AllCharactersAreInState>
    {
        protected override void OnUpdateInstance(Condition_AllCharactersAreInState obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            var characterGroup = obj.groupObject.GetComponent<CharacterGroup>();
            // Starting at true means an empty group passes. The first character that does not
            // match ends the loop early.
            bool allMatched = true;
            for (int i = 0; i < characterGroup.groupObjects.Count; i++)
            {
                var character = characterGroup.groupObjects[i];
                bool characterMatch = false;
                // A State value outside the four cases leaves characterMatch false, so the
                // condition fails.
                switch (obj.state)
                {
                    case State.Idle:
                        characterMatch = character.animationFsm.currentState is CharacterStateIdle;
                        break;
                    case State.Lie:
                        characterMatch = character.animationFsm.currentState is CharacterStateLie;
                        break;
                    case State.Sit:
                        characterMatch = character.animationFsm.currentState
                            is CharacterStateSitting;
                        break;
                    case State.FallFromSky:
                        characterMatch = character.animationFsm.currentState
                            is CharacterStateFallFromSky;
                        break;
                }

                if (!characterMatch)
                {
                    allMatched = false;
                    break;
                }
            }

            boolValue.isTrue &= allMatched;
        }
    }
}

/// <summary>
/// Fails as soon as any character in the group has a non-null currentIntent. An empty group passes.
/// </summary>
public class Condition_AllCharactersHaveNoIntent : AutoSystemData<Condition_AllCharactersHaveNoIntent>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_AllCharactersHaveNoIntent>
    {
        protected override void OnUpdateInstance(Condition_AllCharactersHaveNoIntent obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            var characterGroup = obj.groupObject.GetComponent<CharacterGroup>();
            bool matched = true;
            for (int i = 0; i < characterGroup.groupObjects.Count; i++)
            {
                var character = characterGroup.groupObjects[i];
                if (character.intentReceiver.currentIntent != null)
                {
                    matched = false;
                    break;
                }
            }

            boolValue.isTrue &= matched;
        }
    }
}

/// <summary>
/// Passes when no direct child of groupObject has its BoundsState marked out. Counting the
/// on-screen children and comparing with childCount means a group with no children passes.
/// </summary>
public class Condition_AllCharactersOnScreen : AutoSystemData<Condition_AllCharactersOnScreen>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_AllCharactersOnScreen>
    {
        protected override void OnUpdateInstance(Condition_AllCharactersOnScreen obj)
        {
            BoolValue result = obj.GetComponent<BoolValue>();
            GameObject group = obj.groupObject;
            int count = 0;
            for (int i = 0; i < group.transform.childCount; i++)
            {
                GameObject child = group.transform.GetChild(i).gameObject;
                BoundsState boundsState = child.GetComponent<BoundsState>();
                if (!boundsState.state.isOut)
                {
                    count++;
                }
            }

            result.isTrue &= count == group.transform.childCount;
        }
    }
}

/// <summary>
/// Passes when at least one direct child is not out of bounds. A group with no children fails,
/// because foundAny stays false.
/// </summary>
public class Condition_AnyCharactersOnScreen : AutoSystemData<Condition_AnyCharactersOnScreen>
{
    public GameObject groupObject;

    public class Sys : SimpleSystem<Condition_AnyCharactersOnScreen>
    {
        protected override void OnUpdateInstance(Condition_AnyCharactersOnScreen obj)
        {
            BoolValue result = obj.GetComponent<BoolValue>();
            GameObject group = obj.groupObject;
            bool foundAny = false;
            for (int i = 0; i < group.transform.childCount; i++)
            {
                GameObject child = group.transform.GetChild(i).gameObject;
                BoundsState boundsState = child.GetComponent<BoundsState>();
                if (!boundsState.state.isOut)
                {
                    // The loop keeps scanning after the first hit, but the result is the same as
                    // it would be with an early exit.
                    foundAny = true;
                }
            }

            result.isTrue &= foundAny;
        }
    }
}

/// <summary>
/// Both the input and the output side of the channel must be open to pass.
/// </summary>
public class Condition_ChannelIsOpen : AutoSystemData<Condition_ChannelIsOpen>
{
    public GameObject channelObject;

    public class Sys : SimpleSystem<Condition_ChannelIsOpen>
    {
        protected override void OnUpdateInstance(Condition_ChannelIsOpen obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            var channelOpenState = obj.channelObject.GetComponent<ChannelOpenState>();
            boolValue.isTrue &=
                (channelOpenState.isOutputOpen && channelOpenState.isInputOpen);
        }
    }
}

/// <summary>
/// Counts characters that are either out of screen or have no current intent, and passes when that
/// count reaches threshold times the group size.
/// </summary>
public class
    Condition_CharactersOnScreenHaveNoIntent : AutoSystemData<Condition_CharactersOnScreenHaveNoIntent>
{
    public GameObject groupObject;
    public float threshold = 1.0f;

    public class Sys : SimpleSystem<Condition_CharactersOnScreenHaveNoIntent>
    {
        protected override void OnUpdateInstance(Condition_CharactersOnScreenHaveNoIntent obj)
        {
            BoolValue boolValue = obj.GetComponent<BoolValue>();
            CharacterGroup characterGroup = obj.groupObject.GetComponent<CharacterGroup>();
            int matchCount = 0;
            for (int i = 0; i < characterGroup.groupObjects.Count; i++)
            {
                var character = characterGroup.groupObjects[i];
                if (character.outOfScreen.state.isOut || character.intentReceiver.currentIntent == null)
                {
                    matchCount++;
                }
            }

            // Example: 4 characters with threshold 0.75 need at least 3 matches. With the default
            // 1.0 all must match. An empty group passes, since 0 >= 0.
            boolValue.isTrue &= matchCount >= characterGroup.groupObjects.Count * obj.threshold;
        }
    }
}

/// <summary>
/// Compares two float operands. Each one comes from its source object when one is assigned, and
/// otherwise from the value stored in the field.
/// </summary>
public class Condition_CompareFloatValue : AutoSystemData<Condition_CompareFloatValue>
{
    public enum CompareType
    {
        Greater,
        GreaterOrEqual,
        ApproximatelyEqual,
        LessOrEqual,
        Less,
        NotApproximatelyEqual
    }

    public GameObject value1Source;
    public float value1;

    public GameObject value2Source;
    public float value2;

    public CompareType compareType;

    public class Sys : SimpleSystem<Condition_CompareFloatValue>
    {
        protected override void OnUpdateInstance(Condition_CompareFloatValue obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            // A source read is written back into value1 or value2, so the last value read stays in
            // the field. Without a source, the fixed field value is used.
            if (obj.value1Source)
            {
                obj.value1 =
                    FloatIntValueUtils.GetValue(obj.value1Source);
            }

            if (obj.value2Source)
            {
                obj.value2 =
                    FloatIntValueUtils.GetValue(obj.value2Source);
            }

            bool result;
            switch (obj.compareType)
            {
                case CompareType.Greater:
                    result = (obj.value1 > obj.value2);
                    break;
                case CompareType.GreaterOrEqual:
                    result = (obj.value1 >= obj.value2);
                    break;
                case CompareType.ApproximatelyEqual:
                    // The two approximate cases use Mathf.Approximately to tolerate float
                    // rounding. All the ordering cases compare exactly.
                    result = (Mathf.Approximately(obj.value1, obj.value2));
                    break;
                case CompareType.LessOrEqual:
                    result = (obj.value1 <= obj.value2);
                    break;
                case CompareType.Less:
                    result = (obj.value1 < obj.value2);
                    break;
                case CompareType.NotApproximatelyEqual:
                    result = (!Mathf.Approximately(obj.value1, obj.value2));
                    break;
                default:
                    // An enum value outside the defined set throws rather than leaving the flag
                    // untouched.
                    throw new System.ArgumentOutOfRangeException();
            }

            boolValue.isTrue &= result;
        }
    }
}

/// <summary>
/// Same comparison scheme as the float version, but with exact equality. The operands are still
/// stored and compared as floats, and GetValue converts the source value.
/// </summary>
public class Condition_CompareIntValue : AutoSystemData<Condition_CompareIntValue>
{
    public enum CompareType
    {
        Greater,
        GreaterOrEqual,
        Equal,
        LessOrEqual,
        Less,
        NotEqual
    }

    public GameObject value1Source;
    public float value1;

    public GameObject value2Source;
    public float value2;

    public CompareType compareType;

    public class Sys : SimpleSystem<Condition_CompareIntValue>
    {
        protected override void OnUpdateInstance(Condition_CompareIntValue obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            if (obj.value1Source)
            {
                obj.value1 = GetValue(obj.value1Source);
            }

            if (obj.value2Source)
            {
                obj.value2 = GetValue(obj.value2Source);
            }

            bool result;
            switch (obj.compareType)
            {
                case CompareType.Greater:
                    result = (obj.value1 > obj.value2);
                    break;
                case CompareType.GreaterOrEqual:
                    result = (obj.value1 >= obj.value2);
                    break;
                case CompareType.Equal:
                    result = (obj.value1 == obj.value2);
                    break;
                case CompareType.LessOrEqual:
                    result = (obj.value1 <= obj.value2);
                    break;
                case CompareType.Less:
                    result = (obj.value1 < obj.value2);
                    break;
                case CompareType.NotEqual:
                    result = (obj.value1 != obj.value2);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            boolValue.isTrue &= result;
        }

        /// <summary>
        /// Prefers a FloatValue, logging a warning when it uses one, then falls back to an
        /// IntValue. An object with neither throws UnityException.
        /// </summary>
        private static float GetValue(GameObject obj)
        {
            FloatValue floatVal = obj.GetComponent<FloatValue>();
            if (floatVal)
            {
                Debug.LogWarning("use compare float value instead");
                return floatVal.value;
            }

            IntValue intVal = obj.GetComponent<IntValue>();
            if (intVal)
            {
                return intVal.value;
            }

            throw new UnityException(string.Format("No int value found on object {0}", obj));
        }
    }
}

/// <summary>
/// Passes when the FinishedState on finishedObject reports isFinished.
/// </summary>
public class Condition_FinishedState : AutoSystemData<Condition_FinishedState>
{
    public GameObject finishedObject;

    public class Sys : SimpleSystem<Condition_FinishedState>
    {
        protected override void OnUpdateInstance(Condition_FinishedState obj)
        {
            var boolValue = obj.GetComponent<BoolValue>();
            var finishedState = obj.finishedObject.GetComponent<FinishedState>();
            boolValue.isTrue &= finishedState.isFinished;
        }
    }
}

/// <summary>
/// Passes when the Slot on slotObject has no content.
/// </summary>
public class Condition_FromSlotEmpty : AutoSystemData<Condition_FromSlotEmpty>
{
    public GameObject slotObject;

    public class Sys : SimpleSystem<Condition_FromSlotEmpty>
    {
        protected override void OnUpdateInstance(Condition_FromSlotEmpty obj)
        {
            BoolValue result = obj.GetComponent<BoolValue>();
            Slot slot = obj.slotObject.GetComponent<Slot>();
            result.isTrue &= slot.content == null;
        }
    }
}

/// <summary>
/// Passes when every slot in spawnSlots has null content. All returns true for an empty collection,
/// so a group with no slots passes.
/// </summary>
public class Condition_FromSlotsEmpty : AutoSystemData<Condition_FromSlotsEmpty>
{
    public GameObject slotGroup;

    public class Sys : SimpleSystem<Condition_FromSlotsEmpty>
    {
        protected override void OnUpdateInstance(Condition_FromSlotsEmpty obj)
        {
            BoolValue result = obj.GetComponent<BoolValue>();
            SlotGroup slotGroup = obj.slotGroup.GetComponent<SlotGroup>();
            result.isTrue &= (slotGroup.spawnSlots.All(slot => slot.content == null));
        }
    }
}

/// <summary>
/// Checks the SwimCharacterState components found under group. There must be at least minCount of
/// them, and when requireAll is set every one must be in the chosen state.
/// </summary>
public class Condition_FromSwimState : AutoSystemData<Condition_FromSwimState>
{
    public GameObject group;
    public SwimCharacterState.State state = SwimCharacterState.State.Diving;
    public bool requireAll = true;
    public int minCount = 1;

    public class Sys : SimpleSystem<Condition_FromSwimState>
    {
        /// <summary>
        /// A single list is reused across instances and updates to avoid allocating on every call.
        /// It is refilled from each instance's group before it is read.
        /// </summary>
        private List<SwimCharacterState> tempCharacters = new List<SwimCharacterState>();

        protected override void OnUpdateInstance(Condition_FromSwimState obj)
        {
            obj.group.GetComponentsInChildren(this.tempCharacters);
            var result = obj.GetComponent<BoolValue>();
            // The minCount test applies in both modes. With requireAll off, the characters' states
            // are ignored and only the count matters.
            bool match = this.tempCharacters.Count >= obj.minCount;
            if (obj.requireAll)
            {
                int matchCount = 0;
                for (int i = 0; i < this.tempCharacters.Count; i++)
                {
                    if (this.tempCharacters[i].currentState == obj.state)
                    {
                        matchCount++;
                    }
                }

                // Example: minCount 1, requireAll on, and 3 characters with 2 Diving gives 2 != 3,
                // so the condition fails.
                match &= (matchCount == this.tempCharacters.Count);
            }

            result.isTrue &= match;
        }
    }
}
