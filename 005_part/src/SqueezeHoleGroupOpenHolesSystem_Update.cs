/*
 * Closes every hole whose character is stuck. When openOtherHoles is set, it also opens one
 * randomly chosen, already closed hole for each stuck hole.
 */
using System.Collections.Generic;
using UnityEngine;

public class SqueezeHoleGroupOpenHolesSystem_Update : SimpleSystem<SqueezeHoleCloseWhenStuck>
{
    List<SqueezeHole> closedHoles = new List<SqueezeHole>();
    List<SqueezeHole> openHoles = new List<SqueezeHole>();
    
    protected override void OnUpdateInstance(SqueezeHoleCloseWhenStuck obj)
    {
        var source = obj.GetComponent<SqueezeHoleGroup>();
        // Open and closed holes are recorded before any closing, so a hole that was open here and
        // closes in this update is not a candidate for reopening.
        closedHoles.Clear();
        openHoles.Clear();
        for (int holeIndex = 0; holeIndex < source.holes.Count; holeIndex++)
        {
            var hole = source.holes[holeIndex];
            if (hole.GetComponent<Slot>().isOpen)
            {
                openHoles.Add(hole);
            }
            else
            {
                closedHoles.Add(hole);
            }
        }
        
        var scheduledOpens = 0;
        for (int holeIndex = 0; holeIndex < source.holes.Count; holeIndex++)
        {
            SqueezeHole hole = source.holes[holeIndex];
            Slot slot = hole.GetComponent<Slot>();
            if (hole.characterIsStuck)
            {
                scheduledOpens++;
                slot.isOpen = false;
            }
        }

        if (obj.openOtherHoles)
        {
            // Example: holes A and B are open, C and D are closed, and A is stuck, so A closes and
            // one of C or D opens. Having fewer closed holes than stuck ones limits the openings.
            while (closedHoles.Count > 0 && scheduledOpens > 0)
            {
                var randomHole = closedHoles.GetRandomItem();
                randomHole.GetComponent<Slot>().isOpen = true;
                scheduledOpens--;
                closedHoles.Remove(randomHole);
            }
        }
    }
    
}
