/*
 * Screen-to-world picking helpers for Unity cameras: raycasts from a screen point to the
 * SceneObject owning the hit collider, a sweep of a movable object's rigidbody along the camera
 * ray to find drop targets, a clamp that keeps an object above the bottom screen edge, and a point
 * overlap lookup. Most resolve colliders through GetComponentInParent and can yield null for
 * colliders without a SceneObject ancestor; FindClosest skips those.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.Assertions;

namespace DRARITEC.Crafties.Manipulation
{
    static class CameraUtils
    { 
        /// <summary>
        /// Overload that discards the hit point.
        /// </summary>
        public static SceneObject FindGameObjectUnder(this Camera camera, Vector2 position, int mask)
        {
            Vector3 collisionPos;
            return camera.FindGameObjectUnder(position, mask, out collisionPos);
        }

        /// <summary>
        /// On a miss it returns null and sets collisionPos to Vector3.zero, so callers must check
        /// the return value, not the position.
        /// </summary>
        public static SceneObject FindGameObjectUnder(this Camera camera, Vector2 position, int mask, out Vector3 collisionPos)
        {
            Ray ray = camera.ScreenPointToRay(position);

            RaycastHit raycastHit;
            bool isHit = Physics.Raycast(ray, out raycastHit, Mathf.Infinity, mask);
            if (!isHit)
            {
                collisionPos = Vector3.zero;
                return null;
            }

            collisionPos = raycastHit.point;

            return raycastHit.collider.GetComponentInParent<SceneObject>(); 
        }
        
        public static SceneObject[] FindGameObjectsUnder(this Camera camera, Vector2 position, int mask, MovableObject movableObject)
        {
            Ray ray = camera.ScreenPointToRay(position);

            // RaycastAll does not sort hits by distance, so the result is not ordered front to
            // back.
            RaycastHit[] raycastHits = Physics.RaycastAll(ray, Mathf.Infinity, mask);
            var sceneObjects = new SceneObject[raycastHits.Length];

            for (var i = 0; i < raycastHits.Length; i++)
            {
                sceneObjects[i] = raycastHits[i].collider.GetComponentInParent<SceneObject>();
            }
            
            var childSceneObjects = movableObject.GetComponentsInChildren<SceneObject>();

            // Except removes the dragged object's own SceneObjects and also collapses duplicates
            // from several colliders of one object.
            var objectsExceptChild = sceneObjects.Except(childSceneObjects);
            return objectsExceptChild.ToArray();
        }

        public static List<SceneObject> FindGameObjectUnderSweep(this Camera camera, Vector2 position,
            MovableObject mo)
        {
            var result = new List<SceneObject>();

            var dir = camera.ScreenPointToRay(position).direction;

            var rigidbody = mo.GetComponent<Rigidbody>();
            var pos = rigidbody.transform.position;
            var camPos = camera.transform.position;

            // The rigidbody is moved to the camera so the sweep starts at the eye point; its
            // position is put back after the test.
            rigidbody.transform.position = camPos;

            // Collision with the Drop layer is switched on only for the sweep; afterwards this
            // layer pair is left ignored whatever its earlier setting.
            Physics.IgnoreLayerCollision(rigidbody.gameObject.layer, Layers.Drop.LayerIndex, false);

            Debug.DrawRay(rigidbody.transform.position, dir * 100, Color.cyan, 3f);

            // The sweep covers 50 units along the ray direction.
            var casts = rigidbody.SweepTestAll(dir, 50);

            Physics.IgnoreLayerCollision(rigidbody.gameObject.layer, Layers.Drop.LayerIndex, true);
            rigidbody.transform.position = pos;

            foreach (var sweepTestColl in casts)
            {
                if (sweepTestColl.collider.gameObject.layer == Layers.Drop.LayerIndex)
                {
                    result.Add(sweepTestColl.collider.GetComponentInParent<SceneObject>());
                }
            }

            // Distinct removes repeats when several drop colliders belong to one SceneObject.
            return result.Distinct().ToList();
        }

        public static void BoundToLowerEdgeOfCamera(this Camera camera, MovableObject movableObject)
        {
            var bounds = movableObject.Collision.GetBounds();

            var centerLowBounds = new Vector3(bounds.center.x, bounds.center.y - bounds.extents.y, bounds.center.z);
            var centerUpBounds = new Vector3(bounds.center.x, bounds.center.y + bounds.extents.y, bounds.center.z);


            var centerLowBoundsInScreenPoint = camera.WorldToScreenPoint(centerLowBounds);
            var centerUpBoundsInScreenPoint = camera.WorldToScreenPoint(centerUpBounds);

            // Only pushes upward; objects already inside the screen are left alone.
            if (centerLowBoundsInScreenPoint.y < 0)
            {
                float heightOfObjectInScreenSpace = centerUpBoundsInScreenPoint.y - centerLowBoundsInScreenPoint.y;
                float heightOfObjectInWorldSpace = centerUpBounds.y - centerLowBounds.y;

                // World units per screen pixel, taken from the object's own projected height.
                // Example: 2 world units spanning 100 pixels gives 0.02, so a bottom edge at -30
                // pixels moves the object up by 0.6.
                float heightRatio = heightOfObjectInWorldSpace / heightOfObjectInScreenSpace;

                movableObject.transform.position += new Vector3(0, -centerLowBoundsInScreenPoint.y * heightRatio);
            }
        }

        public static SceneObject FindClosest(Vector3 position, int mask)
        {
            // Radius zero checks only colliders containing the point; the first one with a
            // SceneObject ancestor, in the order Physics returns them, wins, with no distance
            // comparison.
            Collider[] hitColliders = Physics.OverlapSphere(position, 0f, mask);
            foreach (var hitCollider in hitColliders)
            {
                SceneObject sceneObject = hitCollider.GetComponentInParent<SceneObject>();
                if (sceneObject != null)
                {
                    return sceneObject;
                }
            }

            return null;
        }
    }
}
