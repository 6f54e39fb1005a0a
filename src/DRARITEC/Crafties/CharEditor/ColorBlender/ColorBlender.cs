/*
 * Blend converts both colours to RYB, averages them, converts the result back and averages alpha
 * on its own. ToRyb and ToRgb mirror each other. Each removes the white (the smallest channel) and
 * moves the shared part between channels. It then rescales so the strongest channel keeps its old
 * strength, and adds the white back.
 */
using UnityEngine;

namespace DRARITEC.Crafties.CharEditor.ColorBlender
{
    /// <summary>
    /// Mixes colours as paints mix: half of each in the red-yellow-blue model, so blue and
    /// yellow give green.
    /// </summary>
    public static class ColorBlender
    {
        public static Color Blend(Color first, Color second)
        {
            var a = ToRyb(first);
            var b = ToRyb(second);
            // Blue (0,0,1) stays (0,0,1) in RYB and yellow (1,1,0) becomes (0,1,0); their mean
            // (0,0.5,0.5) converts back to green (0,0.5,0).
            var mixed = ToRgb((a + b) * 0.5f);
            return new Color(mixed.x, mixed.y, mixed.z, (first.a + second.a) * 0.5f);
        }

        private static Vector3 ToRyb(Color color)
        {
            var white = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
            var r = color.r - white;
            var g = color.g - white;
            var b = color.b - white;
            var maxRgb = Mathf.Max(r, Mathf.Max(g, b));

            var y = Mathf.Min(r, g);
            r -= y;
            g -= y;
            // Green left over beside blue is halved, so half of it goes to yellow and the blue
            // keeps the rest; cyan (0,1,1) becomes RYB (0,0.5,1).
            if (b > 0f && g > 0f)
            {
                b /= 2f;
                g /= 2f;
            }
            y += g;
            b += g;

            var maxRyb = Mathf.Max(r, Mathf.Max(y, b));
            // For a grey input every channel is zero once the white is removed, so there is
            // nothing to rescale.
            if (maxRyb > 0f)
            {
                var n = maxRgb / maxRyb;
                r *= n;
                y *= n;
                b *= n;
            }
            return new Vector3(r + white, y + white, b + white);
        }

        private static Vector3 ToRgb(Vector3 ryb)
        {
            var white = Mathf.Min(ryb.x, Mathf.Min(ryb.y, ryb.z));
            var r = ryb.x - white;
            var y = ryb.y - white;
            var b = ryb.z - white;
            var maxRyb = Mathf.Max(r, Mathf.Max(y, b));

            var g = Mathf.Min(y, b);
            y -= g;
            b -= g;
            if (b > 0f && g > 0f)
            {
                b *= 2f;
                g *= 2f;
            }
            r += y;
            g += y;

            var maxRgb = Mathf.Max(r, Mathf.Max(g, b));
            if (maxRgb > 0f)
            {
                var n = maxRyb / maxRgb;
                r *= n;
                g *= n;
                b *= n;
            }
            return new Vector3(r + white, g + white, b + white);
        }
    }
}
