using System.Text;

using UnityEngine;
using QUALARA;
using FUI;

namespace FENRATRA
{
	/// <summary>
	/// Reads a texture atlas (TexturePacker-like) into an FUI_Map:
	/// &lt;atlas w="texture width" h="texture height"&gt;
	///   &lt;frame name="area" x="" y="" w="" h="" l="" r="" t="" b=""/&gt; ...
	/// &lt;/atlas&gt;
	/// x, y, w, h: the pixel rect, top-left origin. l, r, t, b (optional): the widths of the end
	/// pieces that the UI's 3-piece widgets keep unstretched.
	/// </summary>
	public static class TA_BCS
	{
		public static void Load(string p_path, FUI_Map p_map)
		{
			var v_sb = new StringBuilder();
			if (!String_QUALARA.Load_FromResources(p_path, v_sb))
			{
				Debug_BCS.LogError("atlas not found: " + p_path);
				return;
			}

			var v_root = new XmlReader_QUALARA().Parse(v_sb);
			int.TryParse(v_root.attr("w"), out p_map.TexX);
			int.TryParse(v_root.attr("h"), out p_map.TexY);

			var v_frames = v_root.children("frame");
			for (int i = 0; i < v_frames.length(); i++)
			{
				var v_xn = v_frames.eq(i);
				var v_area = new FUI_Area();

				v_area.UV = (Rect_QUALARA)new Rect(P_int(v_xn, "x"), P_int(v_xn, "y"), P_int(v_xn, "w"), P_int(v_xn, "h"));
				v_area.Margin.xMin = P_int(v_xn, "l");
				v_area.Margin.xMax = P_int(v_xn, "r");
				v_area.Margin.yMin = P_int(v_xn, "t");
				v_area.Margin.yMax = P_int(v_xn, "b");

				p_map.Dict[v_xn.attr("name")] = v_area;
			}
		}

		private static int P_int(iXmlNode_QUALARA p_xn, string p_key)
		{
			int v_val;
			int.TryParse(p_xn.attr(p_key), out v_val);
			return v_val;
		}
	}
}
