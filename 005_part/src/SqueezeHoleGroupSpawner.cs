/*
 * Spawns squeeze characters into a hole group while a SpawnCount is pending. For each unit of
 * count, FindHole picks an open, unqueued, not-stuck hole by random or in-order selection. The new
 * character is created in the group's falling group at the hole, linked to the hole and its
 * animation id, put on the character group's physics layer when one is given, and queued as the
 * hole's nextCharacter. Spawning stops early when no hole qualifies, leaving the rest of the count
 * for later updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SqueezeHoleGroupSpawner : AutoSystemData<SqueezeHoleGroupSpawner>
{
    public GameObject holeGroup;
    public SelectMode mode;

    /// <summary>
    /// Limit on the number of holes counted as busy; -1 turns the limit off.
    /// </summary>
    public int maxConcurrent = -1;
    /// <summary>
    /// Last hole filled, used to avoid repeats in Random mode and as the cursor in InOrder mode.
    /// </summary>
    internal SqueezeHole lastHole;

    public enum SelectMode
    {
        Random,
        InOrder,
    }
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((SqueezeHoleGroupSpawner obj, SpawnCount spawnCount, SpawnGroupTarget groupTarget) =>
            {
                GameObject characterGroup = groupTarget.targetGroupObject;
                SqueezeHoleGroup holeGroup = obj.holeGroup.GetComponent<SqueezeHoleGroup>();
                // Each pass queues a character, which removes that hole from FindHole's
                // candidates, so the loop ends once count reaches 0 or no hole qualifies.
                while (spawnCount.count > 0)
                {
                    SqueezeHole hole = FindHole(holeGroup, obj);
                    if (hole == null)
                    {
                        break;
                    }
                        
                    CharacterWrapper newChar = CharacterWrapperUtils.CreateWrapper(CharacterRepresentationType.SqueezeCharacter, 
                        hole.group.fallingGroup.transform, 
                        hole.transform.position);

                    newChar.representation.GetComponent<SqueezeAnimationId>().id = hole.GetComponent<SqueezeAnimationId>().id;
                    newChar.representation.GetComponent<SqueezeCharacter>().holeObject = hole.gameObject;
                        
                    CharacterPhysicsLayerComponent layer = characterGroup.gameObject.GetComponent<CharacterPhysicsLayerComponent>();
                    if (layer)
                    {
                        newChar.representation.GetComponent<SqueezeInput>().physicsColliderObject.layer = FirstInstance<LayerManager>.Object.GetUnityLayer(layer.physicsLayer);
                    }

                    Slot slot = hole.GetComponent<Slot>();
                    // When the slot is already occupied, the queued character's body is placed 3.3
                    // units along the hole's up direction from the occupant's body, with zero
                    // velocity.
                    if (slot.content != null)
                    {
                        GameObject otherPhysics = slot.content.GetComponent<CharacterWrapper>().representation.GetComponent<SqueezeInput>().physicsSourceObject;

                        newChar.transform.rotation = hole.transform.rotation * Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(-0f, 0f));
                        GameObject myPhysics = newChar.representation.GetComponent<SqueezeInput>().physicsSourceObject;
                        myPhysics.transform.position = otherPhysics.transform.position + hole.transform.up * 3.3f;
                        myPhysics.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    }

                    hole.nextCharacter = newChar.gameObject;
                        
                    obj.lastHole = hole;
                        
                    spawnCount.count--;
                }
            });
        }

        /// <summary>
        /// Scratch lists reused by FindHole and shared by all spawner instances.
        /// </summary>
        private static List<SqueezeHole> tempEmptyHoles = new List<SqueezeHole>();
        private static List<SqueezeHole> tempFullHoles = new List<SqueezeHole>();
        
        /// <summary>
        /// Splits holes into free ones (open slot, nothing queued, not stuck) and busy ones, then
        /// picks a free hole according to mode.
        /// </summary>
        private static SqueezeHole FindHole(SqueezeHoleGroup group, SqueezeHoleGroupSpawner source)
        {
            tempEmptyHoles.Clear();
            tempFullHoles.Clear();
            for (int i = 0; i < group.holes.Count; i++)
            {
                if (group.holes[i].GetComponent<Slot>().isOpen &&
                    group.holes[i].nextCharacter == null && 
                    !group.holes[i].characterIsStuck)
                {
                    tempEmptyHoles.Add(group.holes[i]);
                }
                else
                {
                    tempFullHoles.Add(group.holes[i]);
                }
            }

            // For example, with maxConcurrent 2 and two holes that are closed, queued or stuck,
            // this returns null even if other holes are free.
            if (tempEmptyHoles.Count == 0 ||
                (source.maxConcurrent > -1 && 
                 tempFullHoles.Count >= source.maxConcurrent))
            {
                return null;
            }
            
            SqueezeHole next = null;
            
            switch (source.mode)
            {
                case SelectMode.Random:
                    // Tries to avoid repeating lastHole; when that returns null, any free hole may
                    // be picked.
                    next = tempEmptyHoles.GetRandomItemExclude(source.lastHole);
                    if (next == null)
                    {
                        next = tempEmptyHoles.GetRandomItem();
                    }

                    break;
                case SelectMode.InOrder:
                {
                    if (tempEmptyHoles.Count > 0)
                    {
                        // Starts after lastHole's position in the free list and wraps around: with
                        // 4 free holes and lastHole at index 2, index 3 is chosen, and lastHole at
                        // index 3 wraps to 0. When lastHole is not in the list, IndexOf gives -1,
                        // so index 0 is chosen.
                        int index = tempEmptyHoles.IndexOf(source.lastHole);
                        int startIndex = index;
                        do
                        {
                            index = index + 1;
                            if (index > tempEmptyHoles.Count - 1) index = 0;
                            if (tempEmptyHoles[index].GetComponent<Slot>().isOpen)
                            {
                                next = tempEmptyHoles[index];
                                break;
                            }
                        } while (index != startIndex);
                    }
                    break;
                }
            }

            return next;
        }
    }
}
