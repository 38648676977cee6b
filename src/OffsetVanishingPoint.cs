/*
 * Moves a camera's vanishing point off center while keeping its field of view and clip planes.
 * SetVanishingPoint recovers the near-plane window size from the current projection matrix, slides
 * the window by the offset, and rebuilds the matrix with PerspectiveOffCenter, an OpenGL-style
 * off-center frustum.
 */
using UnityEngine;

public class OffsetVanishingPoint : Object
{

	public static void SetVanishingPoint(Camera cam, Vector2 perspectiveOffset)
	{
		Matrix4x4 m = cam.projectionMatrix;
		
		// m00 equals 2·near/width, so this gives the window width: near 0.3 and m00 1.2 give 0.5.
		// An offset.x of 0.1 then gives left -0.35 and right 0.15.
		float vertExtent = 2f * cam.nearClipPlane / m.m00;
		float horzExtent = 2f * cam.nearClipPlane / m.m11;
		
		float left = -vertExtent / 2f - perspectiveOffset.x;
		float right = left + vertExtent;
		
		float top = -horzExtent / 2f - perspectiveOffset.y;
		float bottom = top + horzExtent;

		// The value named top fills the bottom parameter, giving a window from -h/2-offset.y to
		// h/2-offset.y.
		cam.projectionMatrix = PerspectiveOffCenter(left, right, top, bottom, cam.nearClipPlane, cam.farClipPlane);
	}
	
	public static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
	{
		float x = 2.0f * near / (right - left);
		float y = 2.0f * near / (top - bottom);
		// For left -0.35 and right 0.15, a = -0.2/0.5 = -0.4, which skews the projected x.
		float a = (right + left) / (right - left);
		float b = (top + bottom) / (top - bottom);
		float c = -(far + near) / (far - near);
		float d = -(2.0f * far * near) / (far - near);
		float e = -1.0f;
		
		Matrix4x4 m = Matrix4x4.zero;
		
		m[0,0] = x;
		m[0,1] = 0;
		m[0,2] = a;
		m[0,3] = 0;
		
		m[1,0] = 0;
		m[1,1] = y;
		m[1,2] = b;
		m[1,3] = 0;
		
		m[2,0] = 0;
		m[2,1] = 0;
		m[2,2] = c;
		m[2,3] = d;
		
		m[3,0] = 0;
		m[3,1] = 0;
		// This -1 makes w equal -z, so the perspective divide happens by distance in front of the
		// camera.
		m[3,2] = e;
		m[3,3] = 0;
		
		return m;
	}
}
