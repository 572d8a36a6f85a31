/*
 * Scrolls this object's renderer texture every frame by setting its offset to elapsed time times
 * each axis speed.
 */
using UnityEngine;


[System.Serializable]
public class ScrollUV : MonoBehaviour
{
	public float scrollSpeed_X = 0.5f;
	public float scrollSpeed_Y = 0.5f;
	



		
		
	// Update is called once per frame
	public virtual void Update()
	{
		// Offset is computed from total elapsed time rather than accumulated: at 4 seconds, speed
		// 0.5 gives 2.
		float offset_x = Time.time * scrollSpeed_X;
		float offset_y = Time.time * scrollSpeed_Y;
		
	
		((Renderer)GetComponent(typeof(Renderer))).material.mainTextureOffset = new Vector2(offset_x, offset_y);
	}
	
	public virtual void Main()
	{
	}
}
