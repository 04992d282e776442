/*
 * Each frame updates UpdateSystems through SystemsPool.active, which Game must already have set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameUpdate : MonoBehaviour
{
    void Update()
    {
        SystemsPool.active.GetOrCreateSystem<UpdateSystems>().OnUpdate();
    }
    
}
