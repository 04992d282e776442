/*
 * Marks an object as grabbable and records which handles hold it. UpdateGrabbableSystem derives
 * isGrabbed from that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grabbable : AutoSystemData<Grabbable> {
    private bool _isGrabbed;

    public bool isGrabbed {
        get => _isGrabbed;
        set => _isGrabbed = value;
    }

    public List<GameObject> grabbingHandles = new List<GameObject>();
    /// <summary>
    /// When false, IsGrabbable rejects the object, so no handle can start a grab on it.
    /// </summary>
    public bool         grabEnabled      = true;
    /// <summary>
    /// When false, a grab starts only on the press frame and not on an object reached while the
    /// pointer is already held.
    /// </summary>
    public bool         grabOnPressed    = true;
}
