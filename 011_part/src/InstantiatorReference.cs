/*
 * Links an instance back to the instantiator that created it.
 */
using UnityEngine;

public class InstantiatorReference : MonoBehaviour {

    public IInstantiator instantiator;
}
