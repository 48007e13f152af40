/*
 * Static helpers for Unity immediate-mode GUI drawing: Awake publishes the component as a shared
 * instance, one method sets the global GUI tint, and two draw textures centred on a point.
 */
using UnityEngine;

[AddComponentMenu ("Black Bird/Systems/BB_GUI")]
public class BB_GUI : MonoBehaviour {
	public static BB_GUI instance;

	public void Awake()
	{
		instance=this;
	}

	/// <summary>
	/// Overwrites all four channels, with alpha opaque by default; the tint stays on GUI.color for
	/// every later GUI draw until changed.
	/// </summary>
	public Color SetCustomColor (float r, float g, float b, float a=1)
	{
		Color oldColor=GUI.color;
		oldColor.r=r;
		oldColor.g=g;
		oldColor.b=b;
		oldColor.a=a;
		GUI.color=oldColor;
		return GUI.color;
	}

	public void DrawElement (Texture el, int x, int y,float aspect=1) {
		// The rect keeps the texture's native size, centred on (x, y) with integer halving: a
		// 65-wide texture starts at x - 32.
		GUI.DrawTexture(new Rect( x - el.width/2,  y - el.height/2, el.width, el.height), el, ScaleMode.ScaleToFit, true, aspect);
	}

	public void DrawElementCenter (Texture el, int x, int y,float aspect=1) {
		GUI.DrawTexture(new Rect( x - el.width/2, y- el.height/2, el.width, el.height), el, ScaleMode.ScaleAndCrop, true, aspect);
	}
}
