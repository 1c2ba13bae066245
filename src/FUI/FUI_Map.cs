using System.Collections.Generic;

using UnityEngine;
using QUALARA;

namespace FUI
{
	/// <summary>An atlas: its areas by name and the texture size (filled by TA_BCS.Load).</summary>
	public class FUI_Map
	{
		public Dictionary<string, FUI_Area> Dict = new Dictionary<string, FUI_Area>();
		public int TexX;
		public int TexY;

		public FUI_Map() { }
	}

	/// <summary>
	/// One atlas area: UV is its pixel rect (top-left origin); Margin holds the widths of the end
	/// pieces, left and right in xMin/xMax, top and bottom in yMin/yMax.
	/// </summary>
	public class FUI_Area
	{
		public Rect_QUALARA UV = new Rect_QUALARA();
		public Rect_QUALARA Margin = new Rect_QUALARA();
	}

	/// <summary>What a widget hands to the mesh code.</summary>
	public class MeshCreation
	{
		public GameObject GO;
		public int Canvas_W;
		public int Canvas_H;
		public FUI_Map Map;
		public float Z;
		public Rect_QUALARA Bound;
		public Rect_QUALARA Bound_Host;
		public Material Mtrl;
		public Rect_QUALARA[][] AA_Quad;
	}
}
