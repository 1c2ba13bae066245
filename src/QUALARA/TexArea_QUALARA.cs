namespace QUALARA {

/// <summary>
/// One named area of a texture; a null Filename or rectangle is left out of the saved file.
/// </summary>
public class TexArea_QUALARA {
	public string			Name;
	public string			Filename;
	public Rect_QUALARA		Rect_Content;			// position and dimension
	public Rect_QUALARA		Rect_Margin;			// margin_h and margin_v
	public Rect_QUALARA		Rect_Texture;			// tex-ofs and tex-dim
}
}
