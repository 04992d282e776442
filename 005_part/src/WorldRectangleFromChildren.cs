/*
 * Sets this object's WorldRectangle to the union of its direct children's rects plus any padding,
 * when enabled and on every update. A child with its own WorldRectangle contributes that rect, and
 * any other child contributes a zero-size rect at its position. An object with no children falls
 * back to its own transform in the same way.
 */
using UnityEngine;


[ExecuteAlways]
public class WorldRectangleFromChildren : AutoSystemData<WorldRectangleFromChildren>
{
    [RunInEditMode]
    public class ReactiveSys : ReactiveEnableSystem<WorldRectangleFromChildren>
    {
        protected override void OnEnable(WorldRectangleFromChildren obj)
        {
            Utils.GetRect(obj, obj.GetComponent<WorldRectangle>());
        }
    }
    
    [RunInEditMode]
    public class UpdateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((WorldRectangleFromChildren obj, WorldRectangle worldRect) =>
            {
                Utils.GetRect(obj, worldRect);
            });
        }
    }
    
    static class Utils
    {
        internal static void GetRect(WorldRectangleFromChildren obj, WorldRectangle worldRect)
        {
            var padding = obj.GetComponent<PaddingComponent>();
            
            var result = GetRectFromTransformChildren(obj.transform);
            // Padding is applied after the union, around the whole group.
            if (padding)
                result.Expand(padding.padding);
            worldRect.rect = result;
        }
        
        internal static Rect GetRectFromTransformChildren(Transform transform)
        {
            var childCnt = transform.childCount;
            if (childCnt == 0)
                return GetWorldRect(transform);

            var rect = GetWorldRect(transform.GetChild(0));
            // Starts from child 0 and grows to enclose each later child, so only direct children
            // count.
            for (int i = 1; i < childCnt; i++) 
                rect.EncapsulateRect(GetWorldRect(transform.GetChild(i)));
            return rect;

        }
        
        private static Rect GetWorldRect(Transform tf)
        {
            var result = tf.GetComponent<WorldRectangle>();
            if (result)
                return result.rect;
            //else return rect around the point
            return RectUtils.AroundPoint((Vector2)tf.position, 0);
        }
    }
}
