/*
 * Builds 2D positions from the generator components on one GameObject, then reshapes them.
 * Generate runs each present generator (grid, random fill, transform) on the same list in that
 * order. Then, if the list is created, it filters, sorts, scales, offsets and shifts the nearest
 * point to the origin. Each of these steps changes the list only when its component is present.
 */
using System;
using System.Linq;
using Unity.Collections;
using UnityEngine;

public static class Position2DGeneratorUtils
{
    /// <summary>
    /// These comparers are shared across calls, and their fields are set right before each sort
    /// that uses them.
    /// </summary>
    private static CompareDistanceToReferencePoint comparerToPoint = new CompareDistanceToReferencePoint();
    private static CompareAlongDirection comparerDir = new CompareAlongDirection();

    /// <summary>
    /// Repeats the positions upward: id wraps into the array and each full pass adds height to y,
    /// so 4 positions, height 10 and id 9 give entry 1 raised by 20. The array must not be empty.
    /// </summary>
    public static Vector2 GetPositionInfiniteY(NativeArray<Vector2> positions, float height, int id)
    {
        var pos = positions[id % positions.Length];
        pos.y += height * Mathf.Floor((float)id / positions.Length);
        return pos;
    }

    public static void Generate(GameObject positionGenerator, NativeList<Vector2> positions)
    {
        var gridGen = positionGenerator.GetComponent<GridPositionsGenerator>();
        if (gridGen)
            GridPositionsGeneratorUtils.Generate(gridGen, positions);
        
        var rnd = positionGenerator.GetComponent<FillRandomPositionsGenerator>();
        if (rnd)
            FillRandomPositionsGeneratorUtils.Generate(rnd, positions);
        
        var transform = positionGenerator.GetComponent<TransformPositionsGenerator>();
        if (transform)
            TransformPositionsGeneratorUtils.Generate(transform, positions);

        // Filtering comes first so the rect and circle tests see raw generated coordinates.
        // Scaling before the offset gives p*scale+offset, and the zero reset sees the final
        // values.
        if (positions.IsCreated)
        {
            FilterPositions(positionGenerator, positions);
            SortPositions(positionGenerator, positions);
            ScalePositions(positionGenerator, positions);
            OffsetPositions(positionGenerator, positions);
            ResetAtZero(positionGenerator, positions);
        }
    }

    private static void ResetAtZero(GameObject positionGenerator, NativeList<Vector2> positions)
    {
        // This return is needed because an empty list would leave smallestId at -1.
        if (positions.Length == 0)
            return;
        
        if (positionGenerator.GetComponent<PositionGeneratorResetClosestAtZero>())
        {
            int smallestId = -1;
            float smallestLenSq = float.MaxValue;
            for (int i = 0; i < positions.Length; i++)
            {
                var lenSq = positions[i].sqrMagnitude;
                // Strict less-than keeps the first of equally close points. For example, with
                // (3,4) and (1,1), (1,1) wins and every point shifts by (-1,-1), giving (2,3) and
                // (0,0).
                if (lenSq < smallestLenSq)
                {
                    smallestId = i;
                    smallestLenSq = lenSq;
                }
            }

            var offset = -positions[smallestId];
            for (int i = 0; i < positions.Length; i++)
                positions[i] += offset;
        }
    }

    private static void ScalePositions(GameObject positionGenerator, NativeList<Vector2> positions)
    {
        var scale = positionGenerator.GetComponent<PositionGeneratorOutputScale>();
        if (scale)
        {
            for (var i = 0; i < positions.Length; i++)
            {
                // The indexer returns a copy, so the scaled value must be written back. Scale
                // multiplies each axis separately.
                var position = positions[i];
                position.Scale(scale.scale);
                positions[i] = position;
            }
        }
    }
    
    private static void OffsetPositions(GameObject positionGenerator, NativeList<Vector2> positions)
    {
        var offset = positionGenerator.GetComponent<PositionGeneratorOutputOffset>();
        if (offset)
        {
            for (var i = 0; i < positions.Length; i++)
                positions[i] += offset.offset;
        }    
    }

    private static void SortPositions(GameObject positionGenerator, NativeList<Vector2> positions)
    {
        var sortPositions = positionGenerator.GetComponent<SortPositions>();
        if (sortPositions)
        {
            //sort by distance to reference point
            var referencePoint = positionGenerator.GetComponent<Position2D>();
            if (referencePoint)
            {
                comparerToPoint.referencePoint = referencePoint.position;
                positions.AsArray().Sort(comparerToPoint);
            }
            
            //sort along direction
            var direction = positionGenerator.GetComponent<Direction2D>();
            // This sort runs after any distance sort, so when both components exist the direction
            // order is the one that remains.
            if (direction)
            {
                comparerDir.direction = direction.direction;
                positions.AsArray().Sort(comparerDir);
            }
        }
    }

    private static void FilterPositions(GameObject filter, NativeList<Vector2> positions)
    {
        if (!positions.IsCreated)
            return;
        
        //check filter mode
        var filterMode = PositionFilter_Mode.Mode.DiscardOutside;
        var mode = filter.GetComponent<PositionFilter_Mode>();
        if (mode)
            filterMode = mode.mode;
        
        //filter via rectangle
        var rect = filter.GetComponent<PositionFilter_VisualRect>();
        if (rect)
        {
            var backgroundRect = rect.rectangleObject.GetComponent<WorldRectangle>().rect;
            
            // The loop walks backwards because RemoveAtSwapBack moves the last element into slot
            // i, and that element has already been checked, so none is skipped. The list's order
            // is not kept.
            for (var i = positions.Length - 1; i >= 0; i--)
            {
                var insideRect = backgroundRect.Contains(positions[i]);
                var filterOut = (filterMode == PositionFilter_Mode.Mode.DiscardOutside)
                    ? !insideRect
                    : insideRect;
                
                if (filterOut)
                    positions.RemoveAtSwapBack(i);
            }
        }

        // The circle filter uses the same mode after the rect filter, so a point must pass both to
        // stay.
        var circle = filter.GetComponent<PositionFilter_WorldCircle>();
        if (circle)
        {
            for (var i = positions.Length - 1; i >= 0; i--)
            {
                var inCircle = CircleUtils.IsInside(positions[i], circle.circle);
                var filterOut = (filterMode == PositionFilter_Mode.Mode.DiscardOutside)
                    ? !inCircle
                    : inCircle;

                if (filterOut)
                    positions.RemoveAtSwapBack(i);
            }
        }
    }
}
