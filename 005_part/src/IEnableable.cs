/*
 * Read-only enabled flag; a Unity Behaviour's enabled property can implement it.
 */
using UnityEngine;

public interface IEnableable
{
    bool enabled { get; }
}
