// ******************************************************************************
// Vector3.cs
// ******************************************************************************

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    /// <summary>
    /// Extension method for vector manipulation.
    /// </summary>
    public static class VectorExtensions
    {
        /// <summary>
        /// Projects xy->xz (y is set to zero)
        /// </summary>
        /// <param name="vector">the xy vector</param>
        /// <returns>the xz vector</returns>
        public static Vector3 XyToXz(this Vector2 vector)
        {
            // Maps a 2D point onto the ground plane: 2D y becomes z. Example: (2, 5) gives (2, 0,
            // 5).
            return new Vector3(vector.x, 0f, vector.y);
        }

        /// <summary>
        /// Projects xy->xz
        /// </summary>
        /// <param name="vector">the xy vector</param>
        /// <param name="y">the height of the xz vector</param>
        /// <returns>the xz vector</returns>
        public static Vector3 XyToXz(this Vector2 vector, float y)
        {
            // Example: (2, 5) with y 3 gives (2, 3, 5).
            return new Vector3(vector.x, y, vector.y);
        }

        /// <summary>
        /// projects xz->xy (ignores y) 
        /// </summary>
        /// <param name="vector">the xz vector</param>
        /// <returns> the xy vector</returns>
        public static Vector2 XzToXy(this Vector3 vector)
        {
            // Inverse of XyToXz: height is dropped and z becomes y. Example: (2, 3, 5) gives (2,
            // 5).
            return new Vector2(vector.x, vector.z);
        }

        /// <summary>
        /// Changes just the X value of a Vector3.
        /// </summary>
        /// <param name="vector">the vector you want to change</param>
        /// <param name="x">the value you want to change X to</param>
        /// <returns>The new Vector3 with the x changed.</returns>
        public static Vector3 SetX(this Vector3 vector, float x)
        {
            // Returns a new vector. The argument is a copy of a value type and is not changed, so
            // the result must be assigned back.
            return new Vector3(x, vector.y, vector.z);
        }

        /// <summary>
        /// Changes just the Y value of a Vector3.
        /// </summary>
        /// <param name="vector">the vector you want to change</param>
        /// <param name="y">the value you want to change Y to</param>
        /// <returns>The new Vector3 with the y changed.</returns>
        public static Vector3 SetY(this Vector3 vector, float y)
        {
            return new Vector3(vector.x, y, vector.z);
        }

        /// <summary>
        /// Changes just the Z value of a Vector3.
        /// </summary>
        /// <param name="vector">the vector you want to change</param>
        /// <param name="z">the value you want to change Z to</param>
        /// <returns>The new Vector3 with the z changed.</returns>
        public static Vector3 SetZ(this Vector3 vector, float z)
        {
            return new Vector3(vector.x, vector.y, z);
        }

        /// <summary>
        /// Converts a collection of Vector2s into Vector3s (z is set to zero).
        /// </summary>
        /// <param name="vectors">the collection of vectors to convert.</param>
        /// <returns>the collection of converted vectors.</returns>
        public static IEnumerable<Vector3> To3(this IEnumerable<Vector2> vectors)
        {
            foreach (Vector2 v in vectors)
            {
                // Unity's implicit Vector2 to Vector3 conversion sets z to 0. Items are produced
                // lazily, each time the result is enumerated.
                yield return v;
            }
        }

        /// <summary>
        /// Converts a collection of Vector3s into Vector2s (z is dropped).
        /// </summary>
        /// <param name="vectors">the collection of vectors to convert.</param>
        /// <returns>the collection of converted vectors.</returns>
        public static IEnumerable<Vector2> To2(this IEnumerable<Vector3> vectors)
        {
            foreach (Vector3 v in vectors)
            {
                // The implicit Vector3 to Vector2 conversion keeps x and y and drops z.
                yield return v;
            }
        }

        /// <summary>
        /// Translates a collection of Vector2s by some amount.
        /// </summary>
        /// <param name="vectors">the collection of vectors to translate.</param>
        /// <param name="translation">the amount to add to each vector.</param>
        /// <returns>the translated collection of vectors.</returns>
        public static IEnumerable<Vector2> Translate(this IEnumerable<Vector2> vectors, Vector2 translation)
        {
            foreach (Vector2 v in vectors)
            {
                // Lazy: the source is read again every time the result is enumerated.
                yield return v + translation;
            }
        }

        /// <summary>
        /// Translates a collection of Vector3s by some amount.
        /// </summary>
        /// <param name="vectors">the collection of vectors to translate.</param>
        /// <param name="translation">the amount to add to each vector.</param>
        /// <returns>the translated collection of vectors.</returns>
        public static IEnumerable<Vector3> Translate(this IEnumerable<Vector3> vectors, Vector3 translation)
        {
            foreach (Vector3 v in vectors)
            {
                yield return v + translation;
            }
        }

        /// <summary>
        /// Scales a collection of Vector2s by some amount.
        /// </summary>
        /// <param name="vectors">the collection of vectors to scale.</param>
        /// <param name="scale">the amount to multiply to each vector.</param>
        /// <returns>the scaled collection of vectors.</returns>
        public static IEnumerable<Vector2> Scale(this IEnumerable<Vector2> vectors, Vector2 scale)
        {
            foreach (Vector2 v in vectors)
            {
                // Component-wise product, not a uniform scale. Example: (2, 3) scaled by (10, 0.5)
                // gives (20, 1.5).
                yield return new Vector2(v.x * scale.x, v.y * scale.y);
            }
        }

        /// <summary>
        /// Scales a collection of Vector3s by some amount.
        /// </summary>
        /// <param name="vectors">the collection of vectors to scale.</param>
        /// <param name="scale">the amount to multiply to each vector.</param>
        /// <returns>the scaled collection of vectors.</returns>
        public static IEnumerable<Vector3> Scale(this IEnumerable<Vector3> vectors, Vector3 scale)
        {
            foreach (Vector3 v in vectors)
            {
                yield return new Vector3(v.x * scale.x, v.y * scale.y, v.z * scale.z);
            }
        }

        /// <summary>
        /// Rotates the vector 90 degrees CW.
        /// </summary>
        /// <param name="v">the vector to rotate</param>
        /// <returns>the rotated vector</returns>
        public static Vector2 Rotate90CW(this Vector2 v)
        {
            // Length is kept. Example: (1, 0) becomes (0, -1).
            return new Vector2(v.y, -v.x);
        }

        /// <summary>
        /// Rotates the vector 90 degrees CCW.
        /// </summary>
        /// <param name="v">the vector to rotate</param>
        /// <returns>the rotated vector</returns>
        public static Vector2 Rotate90CCW(this Vector2 v)
        {
            // Inverse of Rotate90CW. Example: (1, 0) becomes (0, 1).
            return new Vector2(-v.y, v.x);
        }
    }
}
