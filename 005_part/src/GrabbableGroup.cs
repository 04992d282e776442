/*
 * Lists grabbables and caches whether any of them is currently grabbed.
 */
using System.Collections.Generic;

public class GrabbableGroup : AutoSystemData<GrabbableGroup>
{
    public bool isAnyGrabbed { get; internal set; }
    
    public List<Grabbable> grabbables;
}
