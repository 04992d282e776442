using UnityEngine;

public static class GetComponentExtensions
{
    /// <summary>
    /// Gets several components of one object; true only when all of them are there.
    /// </summary>
    public static bool GetMultiComponents<T1, T2>(this GameObject gameObject, out T1 component1, out T2 component2)
    {
        component1 = gameObject.GetComponent<T1>();
        component2 = gameObject.GetComponent<T2>();
        return component1 != null && component2 != null;
    }

    public static bool GetMultiComponents<T1, T2, T3>(this GameObject gameObject, out T1 component1, out T2 component2, out T3 component3)
    {
        component3 = gameObject.GetComponent<T3>();
        return GetMultiComponents(gameObject, out component1, out component2) && component3 != null;
    }
}
