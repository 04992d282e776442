using UnityEngine;

/// <summary>
/// Pool of copies of prefab, kept inactive under this object. Get places a copy and enables it
/// after its IPoolInitHandlers ran; Return calls its IPoolReturnHandlers and disables it again.
/// The pool grows by one copy whenever it is empty.
/// </summary>
public class PhysicsRigidbodyPool : AutoSystemData<PhysicsRigidbodyPool>
{
    public GameObject prefab;

    private GameObjectPoolInstantiator pool;

    private GameObjectPoolInstantiator GetPool()
    {
        if (pool == null)
        {
            pool = new GameObjectPoolInstantiator();
            pool.prefab = prefab;
            pool.containerTransform = transform;
            pool.objectName = prefab.name;
        }

        return pool;
    }

    public T Get<T>(Vector3 position) where T : Component
    {
        return GetPool().Create(transform, position, Quaternion.identity).GetComponent<T>();
    }

    public void Return<T>(T obj) where T : Component
    {
        GetPool().Destroy(obj.gameObject);
    }
}
