/*
 * Draws this object's box collider in green in the editor at all times, not only when the object
 * is selected.
 */
using UnityEngine;

public class VisibleCollider : MonoBehaviour
{	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;

		BoxCollider c = GetComponent ("BoxCollider") as BoxCollider;
		Vector3 localCorner = c.center - c.size / 2f;
		
		Vector3 corner = c.transform.TransformPoint (localCorner);
		Vector3 center = c.transform.TransformPoint (c.center);
		// Twice the centre-to-corner vector gives the scaled size. DrawWireCube is axis-aligned,
		// so the collider's rotation is not shown.
		Gizmos.DrawWireCube (center, (center - corner) * 2f);
	}
}
