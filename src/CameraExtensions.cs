/*
 * Extension methods giving an orthographic camera's world-space half-size and the corners it sees
 * around its position.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static Vector2 BoundsMin(this Camera camera)
	{
		return new Vector2(camera.transform.position.x, camera.transform.position.y) - camera.Extents();
	}
	
	public static Vector2 BoundsMax(this Camera camera)
	{
		return new Vector2(camera.transform.position.x, camera.transform.position.y) + camera.Extents();
	}
	
	public static Vector2 Extents(this Camera camera)
	{
		if(camera.orthographic)
		{
			// Half height is orthographicSize; half width scales it by the viewport's pixel
			// aspect, e.g. size 5 on full 1920x1080 gives about 8.89.
			return new Vector2((camera.orthographicSize*(Screen.width*camera.rect.width))/(Screen.height*camera.rect.height), camera.orthographicSize);
		}
		Debug.LogError("Camera is not orthographic!", camera);
		return new Vector2();
	}
}
