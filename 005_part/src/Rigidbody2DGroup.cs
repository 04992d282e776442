/*
 * Shared list of Rigidbody2D bodies, filled each update by the FromChildren, FromCharacterGroup
 * and FromCharacterReference systems.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rigidbody2DGroup : AutoSystemData<Rigidbody2DGroup>
{
    public List<Rigidbody2D> bodies = new List<Rigidbody2D>();

}
