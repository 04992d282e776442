/*
 * On each instance update, rebuilds the sibling CircleComponent's circle. The center is this
 * object's position and the radius is the value of the Radius component on sourceObject. Both
 * components must exist for the lookups to succeed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class CircleComponentFromTransformAndRadius : AutoSystemData<CircleComponentFromTransformAndRadius> { 
  public class Sys : SimpleSystem<CircleComponentFromTransformAndRadius> {
    protected override void OnUpdateInstance(CircleComponentFromTransformAndRadius obj) {
      var circleComponent = obj.GetComponent<CircleComponent>();
      var radius = obj.sourceObject.GetComponent<Radius>();

      circleComponent.circle = new Circle { radius = radius.value, center = obj.transform.position };
    }
  }
  public GameObject sourceObject;
}
