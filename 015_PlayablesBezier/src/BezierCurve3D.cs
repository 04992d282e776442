/*
 * Holds a curve's control points and closed flag, plus a change flag. BezierCurveLength reads that
 * flag to trigger a length recalculation, and the nested ResetHasChanged system clears it on each
 * instance it updates.
 */
namespace Playables.Bezier
{
    using System.Collections.Generic;
    using UnityEngine;

    [ExecuteInEditMode]
    public class BezierCurve3D: AutoSystemData<BezierCurve3D>
    {
        public class ResetHasChanged : SimpleSystem<BezierCurve3D>
        {
            protected override void OnUpdateInstance(BezierCurve3D obj)
            {
                obj.hasChanged = false;
            }
        }

        public bool          closed;

        public bool isTrue
        {
            get => m_isTrue;
            set => m_isTrue = value;
        }

        public bool hasChanged
        {
            get => m_hasChanged;
            set => m_hasChanged = value;
        }

        public List<BezierCurve3DPoint> points = new List<BezierCurve3DPoint>();

        bool m_isTrue;
        /// <summary>
        /// Starts true, so a newly created curve counts as changed the first time it is read.
        /// </summary>
        bool m_hasChanged = true;
    }
}
