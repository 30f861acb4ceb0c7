// Stand-in for DOTween (DG.Tweening): the ease formulas and the interpolation of engine values,
// written on the fields so they need no helper of the engine stand-in.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenMath
    {
        private const float BackOvershoot = 1.70158f;

        /// <summary>Eased value of f (0 to 1); exactly 0 and 1 at the ends.</summary>
        internal static float Ease(Ease ease, float f)
        {
            if (f <= 0f || f >= 1f)
            {
                return f <= 0f ? 0f : 1f;
            }
            switch (ease)
            {
                case DG.Tweening.Ease.Linear:
                    return f;
                case DG.Tweening.Ease.InCubic:
                    return f * f * f;
                case DG.Tweening.Ease.OutCubic:
                    f -= 1f;
                    return f * f * f + 1f;
                case DG.Tweening.Ease.InBack:
                    return f * f * ((BackOvershoot + 1f) * f - BackOvershoot);
                default:    // OutQuad, also the default
                    return f * (2f - f);
            }
        }

        // Written so that f = 0 gives a and f = 1 gives b exactly.
        internal static float Lerp(float a, float b, float f)
        {
            return a * (1f - f) + b * f;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float f)
        {
            return new Vector2(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
        }

        internal static Color Lerp(Color a, Color b, float f)
        {
            return new Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f));
        }

        internal static Color WithAlpha(Color c, float alpha)
        {
            return new Color(c.r, c.g, c.b, alpha);
        }

        internal static Vector3 Round(Vector3 v)
        {
            return new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z));
        }

        internal static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
            return MathF.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>
        /// Start angles for a rotation to end: FastBeyond360 turns the full difference, past
        /// 360 degrees if it is; Fast takes the shortest way on each axis, so its start is
        /// moved by whole turns (the same orientation) to lie within 180 degrees of the end.
        /// </summary>
        internal static Vector3 RotationStart(Vector3 start, Vector3 end, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return start;
            }
            return new Vector3(end.x - Shortest(end.x - start.x), end.y - Shortest(end.y - start.y),
                end.z - Shortest(end.z - start.z));
        }

        // The same angle turned into (-180, 180].
        private static float Shortest(float degrees)
        {
            float d = degrees % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
