/*
 * Called on a pooled object after it is deactivated and returned to the pool.
 */
using UnityEngine;

public interface IPoolReturnHandler {
    void ResetForPooling();
}
