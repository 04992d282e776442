/*
 * Copies one edge of a WorldRectangle on a source object into a FloatValue each update. It runs
 * for every object that carries both this component and a FloatValue. The source is resolved
 * through GetObjectOrReference, and a missing source skips that object for the frame.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class RectToFloatValue : AutoSystemData<RectToFloatValue>
{
    public GameObject sourceObject;
    public RectValueSource valueSource;

    public enum RectValueSource
    {
        xMin,
        xMax,

        yMin,
        yMax
    }

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach((RectToFloatValue obj, FloatValue floatValue) =>
            {
                var targetObj = GameObjectReferenceUtils.GetObjectOrReference(obj.sourceObject);

                if (!targetObj)
                {
                    return;
                }

                // The resolved source must carry a WorldRectangle. xMin and xMax are the smallest
                // and largest x of its rect, and yMin and yMax the smallest and largest y.
                var worldRectangle = targetObj.GetComponent<WorldRectangle>();

                switch (obj.valueSource)
                {
                    case RectValueSource.xMin:
                        floatValue.value = worldRectangle.rect.xMin;
                        break;
                    case RectValueSource.xMax:
                        floatValue.value = worldRectangle.rect.xMax;
                        break;
                    case RectValueSource.yMin:
                        floatValue.value = worldRectangle.rect.yMin;
                        break;
                    case RectValueSource.yMax:
                        floatValue.value = worldRectangle.rect.yMax;
                        break;
                    default:
                        // Any value outside the four named edges throws.
                        throw new ArgumentOutOfRangeException();
                }
            });
        }
    }
}
