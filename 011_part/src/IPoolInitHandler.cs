/*
 * Called on a pooled object as it is handed out, before activation.
 */
using UnityEngine;

public interface IPoolInitHandler {

    void InitFromPoolBeforeEnable();
}
