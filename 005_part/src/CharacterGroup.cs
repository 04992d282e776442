/*
 * Holds the characters that belong to one group object.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGroup : AutoSystemData<CharacterGroup>
{
    internal List<Character> groupObjects = new List<Character>();
}
