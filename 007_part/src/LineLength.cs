/*
 * Tracks the distance from the first point to each line point, plus the total line length.
 * InitCountFromLineSys resizes the list to match the LinePositions count. UpdateLineLengthSystem
 * refills the list only while requiresLengthUpdate is set, so the resize must run first because
 * the refill indexes every point. LineLengthUtils turns a distance into a segment index pair and a
 * fraction over this cumulative list.
 */
using Playables.SystemFramework;
using Unity.Collections;
using UnityEngine;

public class LineLength : AutoSystemData<LineLength>
{
    public NativeList<float> lengthsAlongLine;
    public float length;

    /// <summary>
    /// Callers set this after the positions change; the update system does nothing while it is
    /// false and sets it back to false once it has recomputed.
    /// </summary>
    public bool requiresLengthUpdate = false;
    
    void Awake()
    {
        lengthsAlongLine = new NativeList<float>(Allocator.Persistent);
    }

    void OnDestroy()
    {
        lengthsAlongLine.Dispose();
    }

    public class InitCountFromLineSys : SimpleSystem<LineLength>
    {
        protected override void OnUpdateInstance(LineLength obj)
        {
            var positions = obj.GetComponent<LinePositions>().positions;
            NativeListUtils.Resize(obj.lengthsAlongLine, positions.Length);
        }
    }
    
    public class UpdateLineLengthSystem : SimpleSystem<LineLength>
    {
        protected override void OnUpdateInstance(LineLength obj)
        {
            if (!obj.requiresLengthUpdate)
            {
                return;
            }
            
            var positions = obj.GetComponent<LinePositions>();
            float totalDist = 0;
            for (int i = 0; i < positions.positions.Length; i++)
            {
                if (i > 0)
                {
                    totalDist += Unity.Mathematics.math.distance(positions.positions[i], positions.positions[i - 1]);   
                }
                // The values are cumulative: points (0,0,0), (3,0,0) and (3,4,0) give 0, 3 and 7,
                // and length ends at 7.
                obj.lengthsAlongLine[i] = totalDist;
            }
            obj.length = totalDist;
            obj.requiresLengthUpdate = false;
        }
    }
}


public static class LineLengthUtils
{
    public static LineSegmentInfo GetSegmentInfoAtLength(NativeArray<float> lengthAlongLine, float searchPos)
    {
        if (lengthAlongLine.Length == 0)
        {
            // Return invalid.
            return new LineSegmentInfo(-1, -1, 0);
        }
        if (lengthAlongLine.Length == 1)
        {
            return new LineSegmentInfo(0, 0, 0);
        }
        
        int id1 = -1;
        int id2 = -1;
        float lerp = 0;

        if (searchPos <= lengthAlongLine[0])
        {
            // Clamp to 0.
            id1 = 0;
            id2 = 1;
            float length = lengthAlongLine[id2] - lengthAlongLine[id1];
            lerp = searchPos / length;
        }
        else if (searchPos >= lengthAlongLine[lengthAlongLine.Length - 1])
        {
            // Clamp to last.
            id1 = lengthAlongLine.Length - 2;
            id2 = lengthAlongLine.Length - 1;
            float length = lengthAlongLine[id2] - lengthAlongLine[id1];
            float diff = (searchPos - lengthAlongLine[lengthAlongLine.Length - 1]);
            // This extrapolates past the end: with lengths 0, 2, 5 and searchPos 6, the last
            // segment is 3 long, diff is 1, and lerp is 4/3.
            lerp = (length + diff) / length;
        }
        else
        {
            // Search.
            for (int i = lengthAlongLine.Length - 1; i >= 0; i--)
            {
                if (searchPos >= lengthAlongLine[i])
                {
                    id1 = i;
                    break;
                }
            }

            id2 = id1 + 1;

            float diff = searchPos - lengthAlongLine[id1];
            float segmentLen = lengthAlongLine[id2] - lengthAlongLine[id1];
            lerp = diff / segmentLen;
        }
        
        return new LineSegmentInfo(id1, id2, lerp);
    }

    public static RangeInt GetCellRange(float length, int cellCount, int id1, int id2, float maxDist)
    {
        float cellLength = length / cellCount;
        // Widens the segment by maxDist counted in cells. With length 10 over 20 cells, each cell
        // is 0.5 long, so maxDist 1 is 2 cells. Ids 5 and 6 then give cells 3 to 8, clamped to
        // valid cell indices.
        int range = Mathf.RoundToInt(maxDist / cellLength);

        int startId = Mathf.Clamp(id1 - range, 0, cellCount - 1);
        int endId = Mathf.Clamp(id2 + range, 0, cellCount - 1);

        return new RangeInt(startId, endId - startId);
    }
}
