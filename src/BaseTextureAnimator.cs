/*
 * Scrolls the renderer's main texture offset every frame by OffsetSpeed per second.
 */
using UnityEngine;

public class BaseTextureAnimator : MonoBehaviour 
{
	public Vector2 OffsetSpeed;
	
	private void Update () 
	{
		gameObject.GetComponent<Renderer>().material.mainTextureOffset += OffsetSpeed * Time.deltaTime;
	}
}
