/*
 * Keeps an object inside a shape owned by another GameObject each update, clamping its position to
 * a circle or shifting a padded box around it into a rectangle. Both systems visit every
 * ConstrainByShape, and each acts only when shapeObject carries its own shape component. A
 * ConstrainTarget, when present, names the object that is moved instead of this one.
 */
using UnityEngine;

public class ConstrainByShape : AutoSystemData<ConstrainByShape>
{
	public GameObject shapeObject;

	public class ConstrainByCircleSystem : UpdateSystem
	{
		public override void OnUpdate ()
		{
			ForEach<ConstrainByShape>((ConstrainByShape obj) => {
				
				if (!obj.shapeObject) return;
				CircleComponent circleComponentShape = obj.shapeObject.GetComponent<CircleComponent>();
				if (!circleComponentShape) return;
				
				ConstrainTarget target = obj.GetComponent<ConstrainTarget>();
				GameObject targetObj = target ? target.targetObject : obj.gameObject;
				targetObj.transform.position = (Vector3)CircleUtils.Clamp(targetObj.transform.position, circleComponentShape.circle);
			});
		}
	}
	
	public class ConstrainByRectangleSystem : UpdateSystem
	{
		public override void OnUpdate()
		{
			ForEach<ConstrainByShape>((ConstrainByShape obj) => {
				
				if (!obj.shapeObject) return;
				WorldRectangle shapeRect = obj.shapeObject.GetComponent<WorldRectangle>();
				if (!shapeRect) return;
				
				Rect allowedRect = shapeRect.rect;
				
				var settings = obj.GetComponent<ConstrainByShapeRectSettings>();
				if (settings)
				{
					// Each cleared flag widens that side to the float extreme, so the position is
					// never limited on it.
					if (!settings.constrainMinX) allowedRect.xMin = float.MinValue;
					if (!settings.constrainMaxX) allowedRect.xMax = float.MaxValue;
					if (!settings.constrainMinY) allowedRect.yMin = float.MinValue;
					if (!settings.constrainMaxY) allowedRect.yMax = float.MaxValue;
				}
				
				//Get target or use self if target is not available.
				ConstrainTarget target = obj.GetComponent<ConstrainTarget>();
				GameObject targetObj = target ? target.targetObject : obj.gameObject;

				//Get padding or create zero if not available.
				PaddingComponent padding = targetObj.GetComponent<PaddingComponent>();
				Rect rect = RectUtils.AroundPoint(targetObj.transform.position, padding ? padding.padding : Padding.zero);
				
				Rect rectKeepInside = RectUtils.KeepInside(rect, allowedRect);
				// Whatever shift KeepInside applied to the padded rectangle is applied to the
				// position, so the padding, not just the point, decides how far it moves.
				Vector2 posOffset = rectKeepInside.center - rect.center;
				targetObj.transform.position += (Vector3)posOffset;
			});
		}
	}
}
