/*
 * Each Update adds the frame's share of a loop to a progress value in [0, 1) and passes it to
 * GetPoint, which gives each pair of neighbouring points an equal slice of that range.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Animation
{
    /// <summary>
    /// Moves its object round a closed Catmull-Rom spline through the points, once every
    /// duration seconds at Speed 1, facing the way it goes. Speed 0 stops it.
    /// </summary>
    public class SplineWalker : MonoBehaviour
    {
        [SerializeField]
        private Transform[] _points = new Transform[0];

        [SerializeField]
        private float _duration = 10f;

        [SerializeField]
        private float _progress;

        public float Speed { get; set; }

        public void Update()
        {
            // With fewer than two points there is no loop to walk.
            if (Speed == 0f || _points.Length < 2)
            {
                return;
            }

            // Mathf.Repeat wraps both ways, so a negative Speed walks the loop backwards; progress
            // 0.95 plus 0.1 becomes 0.05.
            _progress = Mathf.Repeat(_progress + Time.deltaTime * Speed / _duration, 1f);
            var position = GetPoint(_progress);
            // The heading comes from the old position. A zero step keeps the last rotation,
            // because LookRotation needs a nonzero vector.
            var direction = position - transform.position;
            transform.position = position;
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
        }

        private Vector3 GetPoint(float t)
        {
            var count = _points.Length;
            // With 4 points and t = 0.6, scaled is 2.4: the curve runs from point 2 to point 3 at
            // f = 0.4, with point 1 and point 0 (wrapped) as the neighbours.
            var scaled = t * count;
            var i = Mathf.FloorToInt(scaled);
            var f = scaled - i;
            var p0 = _points[(i + count - 1) % count].position;
            var p1 = _points[i % count].position;
            var p2 = _points[(i + 1) % count].position;
            var p3 = _points[(i + 2) % count].position;
            // Uniform Catmull-Rom gives p1 at f = 0 and p2 at f = 1, so neighbouring segments meet
            // exactly at the points.
            return 0.5f * (2f * p1 + (p2 - p0) * f + (2f * p0 - 5f * p1 + 4f * p2 - p3) * f * f +
                           (3f * p1 - p0 - 3f * p2 + p3) * f * f * f);
        }
    }
}
