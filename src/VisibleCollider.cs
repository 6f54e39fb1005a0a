using UnityEngine;

public class VisibleCollider : MonoBehaviour
{	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;

		BoxCollider c = GetComponent ("BoxCollider") as BoxCollider;
		Vector3 cp = c.center - c.size / 2f;
		
		Vector3 a = c.transform.TransformPoint (cp);
		Vector3 center = c.transform.TransformPoint (c.center);
		Gizmos.DrawWireCube (center, (center - a) * 2f);
	}
}
