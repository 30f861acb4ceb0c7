// Stand-in for DOTween (DG.Tweening): the path tween made by Transform.DOPath and the path
// itself: from the target's position through the waypoints (straight or Catmull-Rom), walked
// at an even speed along its length.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class PathTweener : Tweener
    {
        internal bool closePath;

        internal PathTweener(object target, float duration, Func<Action<float>> setup)
            : base(target, duration, setup)
        {
        }
    }

    internal sealed class TweenPath
    {
        private readonly List<Vector3> points = new List<Vector3>();    // the path, sampled
        private readonly List<float> lengths = new List<float>();       // length up to each point

        internal TweenPath(Vector3 start, Vector3[] waypoints, PathType type, bool close, int resolution)
        {
            // The corners: the start, then each waypoint that differs from the one before.
            List<Vector3> corners = new List<Vector3> { start };
            foreach (Vector3 w in waypoints)
            {
                if (TweenMath.Distance(corners[corners.Count - 1], w) > 0f)
                {
                    corners.Add(w);
                }
            }
            if (close && corners.Count > 1 && TweenMath.Distance(corners[corners.Count - 1], start) > 0f)
            {
                corners.Add(start);
            }
            int last = corners.Count - 1;
            bool loop = close && last > 1;
            int steps = type == PathType.CatmullRom ? Math.Max(resolution, 1) : 1;
            Add(corners[0]);
            for (int i = 0; i < last; i++)
            {
                // The points either side of the segment; at the ends of an open path, the ends.
                Vector3 before = i > 0 ? corners[i - 1] : corners[loop ? last - 1 : 0];
                Vector3 after = i + 2 <= last ? corners[i + 2] : corners[loop ? 1 : last];
                for (int s = 1; s <= steps; s++)
                {
                    Add(s == steps ? corners[i + 1]
                        : CatmullRom(before, corners[i], corners[i + 1], after, (float)s / steps));
                }
            }
        }

        private void Add(Vector3 point)
        {
            float length = points.Count == 0 ? 0f
                : lengths[lengths.Count - 1] + TweenMath.Distance(points[points.Count - 1], point);
            lengths.Add(length);
            points.Add(point);
        }

        // Uniform Catmull-Rom spline between p1 (t = 0) and p2 (t = 1).
        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            float a = -0.5f * t3 + t2 - 0.5f * t;
            float b = 1.5f * t3 - 2.5f * t2 + 1f;
            float c = -1.5f * t3 + 2f * t2 + 0.5f * t;
            float d = 0.5f * t3 - 0.5f * t2;
            return new Vector3(a * p0.x + b * p1.x + c * p2.x + d * p3.x,
                a * p0.y + b * p1.y + c * p2.y + d * p3.y,
                a * p0.z + b * p1.z + c * p2.z + d * p3.z);
        }

        /// <summary>The point at fraction f (0 to 1) of the path's length.</summary>
        internal Vector3 PointAt(float f)
        {
            float total = lengths[lengths.Count - 1];
            if (f >= 1f || total <= 0f)
            {
                return points[f >= 1f ? points.Count - 1 : 0];
            }
            float distance = Math.Max(f, 0f) * total;
            int i = lengths.BinarySearch(distance);
            if (i >= 0)
            {
                return points[i];
            }
            i = ~i;     // first point beyond distance; lengths[i - 1] < distance < lengths[i]
            float along = (distance - lengths[i - 1]) / (lengths[i] - lengths[i - 1]);
            return TweenMath.Lerp(points[i - 1], points[i], along);
        }
    }
}
