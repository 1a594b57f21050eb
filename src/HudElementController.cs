/*
 * Places a HUD object in world space in front of a GUI camera. The object is either anchored to a
 * screen corner or edge midpoint, or pinned beside another object. The per-frame hooks are empty,
 * so nothing moves on its own: callers must run UpdateElement after changing the alignment or
 * offsets. ExecuteInEditMode lets Start fall back to the main camera in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Utilities/HudElementController")]
public class HudElementController : MonoBehaviour
{
	public Camera guiCamera;
	
	public Transform ParentObject;
	public Vector3 ObjectRelativeOffset = Vector3.zero;

	public Vector3 ScreenPositionOffset = Vector3.zero;

	public bool IsHeightRelative = false;
	public bool IsWidthRelative = false;
	public float WidthScale = 1.0f;
	public float HeightScale = 1.0f;

	public bool IsScreenAligned = false;

	public enum BorderPart
	{
		LeftBottom,
		LeftMiddle,
		LeftTop,
		TopMiddle,
		RightTop,
		RightMiddle,
		RightBottom,
		BottomMiddle
	}
	public BorderPart AlignPosition;

	public float Zdistance = 0.8f;
	public float ZdistanceOffset = 0;
	
	public bool Updated = false;

	// Use this for initialization
	void Start() 
	{
		if(guiCamera == null) 
		{
			guiCamera = Camera.main;
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
	}

	void LateUpdate()
	{
	}

	public void UpdateElement()
	{
		if(guiCamera == null) 
		{
			guiCamera = Camera.main;
		}
		// The element sits ZdistanceOffset beyond the near clip plane. Any Zdistance set in the
		// Inspector is overwritten here.
		Zdistance = guiCamera.nearClipPlane + ZdistanceOffset;

		if(IsScreenAligned == true) 
		{
			transform.position = AlignToScreen();
		}
		else
		{
			// When the element is neither screen-aligned nor given a parent, its position is left
			// unchanged.
			if(ParentObject != null) 
			{
				transform.position = PinToObject();
			}
		}
	}

	Vector3 AlignToScreen()
	{
		Vector3 newPosition = Vector3.zero;
		// Anchors are viewport coordinates, where (0,0) is the bottom left and (1,1) is the top
		// right. ScreenPositionOffset is added in the same units, so RightBottom with an offset of
		// (-0.1, 0.05, 0) gives (0.9, 0.05).
		switch(AlignPosition) 
		{
		case BorderPart.LeftBottom:
			newPosition = new Vector3(0, 0, Zdistance);
			break;
		case BorderPart.LeftMiddle:
			newPosition = new Vector3(0, 0.5f, Zdistance);
			break;
		case BorderPart.LeftTop:
			newPosition = new Vector3(0, 1.0f, Zdistance);
			break;
		case BorderPart.TopMiddle:
			newPosition = new Vector3(0.5f, 1.0f, Zdistance);
			break;
		case BorderPart.RightTop:
			newPosition = new Vector3(1.0f, 1.0f, Zdistance);
			break;
		case BorderPart.RightMiddle:
			newPosition = new Vector3(1.0f, 0.5f, Zdistance);
			break;
		case BorderPart.RightBottom:
			newPosition = new Vector3(1.0f, 0, Zdistance);
			break;
		case BorderPart.BottomMiddle:
			newPosition = new Vector3(0.5f, 0, Zdistance);
			break;
		}
		return guiCamera.ViewportToWorldPoint(newPosition + ScreenPositionOffset);
	}

	Vector3 PinToObject()
	{
		Vector3 newPosition = Vector3.zero;
		
		// Without a renderer on the parent, newPosition stays at the world origin, and the result
		// is the offset alone.
		if(ParentObject.renderer != null) 
		{
			Bounds renderBounds = ParentObject.renderer.bounds;
			float size_x = renderBounds.size.x;
			float size_y = renderBounds.size.y;
		
			newPosition = ParentObject.position;
			if(IsWidthRelative) 
			{
				// Shifts follow the parent's local axes and are scaled by its rendered bounds. For
				// example, bounds 2 wide with a WidthScale of 0.5 move the element one unit along
				// the parent's right.
				newPosition += ParentObject.right * size_x * WidthScale;
			}
			if(IsHeightRelative) 
			{
				newPosition += ParentObject.up * size_y * HeightScale;
			}		
		}
		// The offset is rotated and scaled by this element's own transform, not the parent's.
		// MultiplyVector ignores translation.
		return newPosition + transform.localToWorldMatrix.MultiplyVector(ObjectRelativeOffset);
	}
}
