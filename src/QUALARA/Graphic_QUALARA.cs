namespace QUALARA {
using UnityEngine;

public static class Graphic_QUALARA {
	/// <summary>
	/// Copies a render texture into a new Texture2D of its size in the given format. p_apply
	/// uploads the copied pixels; p_mipmap gives the texture mipmaps.
	/// </summary>
	public static Texture2D RT_2_Texture2D( RenderTexture p_rt, bool p_apply, TextureFormat p_fmt, bool p_mipmap ){
		Texture2D		t2d		= new Texture2D( p_rt.width, p_rt.height, p_fmt, p_mipmap );
		RenderTexture	prev	= RenderTexture.active;
		RenderTexture.active	= p_rt;
		t2d.ReadPixels( new Rect( 0, 0, p_rt.width, p_rt.height ), 0, 0 );
		RenderTexture.active	= prev;
		if( p_apply ){
			t2d.Apply();
		}
		return t2d;
	}
}
}
