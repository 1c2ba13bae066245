using System.Collections.Generic;
using System.Text;

using UnityEngine;
using QUALARA;

namespace FUI
{
	/// <summary>
	/// The root of a UI: its pages, the atlases their widgets draw from (keyed by texture name),
	/// the shared materials, and the layer every widget goes on.
	/// </summary>
	public class FUI_Mgr : MonoBehaviour
	{
		public int Layer;
		/// <summary>The Resources folder of the atlas textures.</summary>
		public string TexDir = string.Empty;

		public Dictionary<string, FUI_Page> Pages = new Dictionary<string, FUI_Page>();
		public Dictionary<string, FUI_Map> Maps = new Dictionary<string, FUI_Map>();
		public Dictionary<string, Material> Mtrls = new Dictionary<string, Material>();

		/// <summary>
		/// Loads every &lt;page&gt; of the UI XML at p_path (Resources): the page, its widgets and
		/// their quads, scaled to the screen. The widgets stay hidden until shown.
		/// </summary>
		public void Load(string p_path)
		{
			var v_sb = new StringBuilder();
			if (!String_QUALARA.Load_FromResources(p_path, v_sb))
			{
				Debug.LogError("UI not found: " + p_path);
				return;
			}

			var v_xn = new XmlReader_QUALARA().Parse(v_sb).children(FUI_Page.XnTag);

			for (int i = 0; i < v_xn.length(); i++)
			{
				var v_page = FUI_Page.Create(v_xn.eq(i), this);
				v_page.Adapt(UI_Cfg.Canvas_W, UI_Cfg.Canvas_H);
				v_page.CreateQuad();
				Pages[v_page.Name] = v_page;
			}
		}
	}
}
