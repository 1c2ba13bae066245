using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System;

using UnityEngine;
using QUALARA;

namespace FUI
{
	/// <summary>
	/// Clones of one widget: Count copies, each Index+1 steps of (DX, DY) away from the original.
	/// </summary>
	public class FUI_CloneData
	{
		public int Count;
		public int Index;
		public int DX;
		public int DY;
	}

	/// <summary>
	/// A widget of a page, read from one XML element:
	/// &lt;name&gt;btn31_buy&lt;/name&gt; (the text before "_" is the type), &lt;host&gt; (the widget it sits on),
	/// &lt;texture&gt; (the area in the atlas), &lt;tdex&gt; (texture "name.000x" with its shader format),
	/// &lt;mtrl&gt; (MtrlType), &lt;shader&gt;, &lt;uvmir_h&gt;, &lt;uvmir_v&gt; (non-zero mirrors the UVs),
	/// &lt;bound&gt;x,y,w,h&lt;/bound&gt; (canvas pixels, top-left origin), &lt;clone&gt;count,dx,dy&lt;/clone&gt;.
	/// </summary>
	public class FUI_Base : MonoBehaviour
	{
		public enum MtrlType { Share, Indiv, RT, Flash, Shelter_RT }

		public string XNT_Host;
		public string XNT_Texture;
		public string XNT_TD;
		public string XNT_TDEX;
		public string XNT_UVmir_H;
		public string XNT_UVmir_V;
		public int XNT_Shader;
		public MtrlType XNT_Mtrl;

		// Mesh cache, enough to rebuild the mesh through CreateMesh.
		public Rect CQ_Geo;
		public Rect CQ_UV;
		public Vector2 CQ_TD;
		public Vector3 CQ_Pos;
		public string CQ_Quad;

		protected string m_Name;
		protected Rect_QUALARA m_Bound = new Rect_QUALARA();
		protected FUI_Base m_Host;
		protected FUI_Map m_Map;
		protected FUI_Mgr m_Mgr;
		protected Renderer m_Rend;
		protected FUI_CloneData m_CloneData;

		public FUI_Base() { }

		public string Name { get { return m_Name; } }
		public FUI_Page Page { get; set; }
		public Rect_QUALARA Bound { get { return m_Bound; } }
		public FUI_Base Host { get { return m_Host; } set { m_Host = value; } }
		public FUI_CloneData CloneData { get { return m_CloneData; } }
		virtual public float DefaultZ { get { return 0f; } }

		public bool Disp
		{
			set
			{
				if (null != m_Rend) m_Rend.enabled = value;
			}
		}

		public void Show() { gameObject.SetActive(true); }
		public void Hide() { gameObject.SetActive(false); }

		public static FUI_Base Create(Type p_type, iXmlNode_QUALARA p_xn, Transform p_parent, FUI_Mgr p_mgr)
		{
			var v_tf = GO_QUALARA.New(null == p_xn ? string.Empty : p_xn.children("name").text(), p_parent);
			var v_com = (FUI_Base)v_tf.gameObject.AddComponent(p_type);

			v_com.m_Mgr = p_mgr;
			v_tf.gameObject.layer = p_mgr.Layer;

			return v_com;
		}

		public virtual void parseInfo(iXmlNode_QUALARA p_xn)
		{
			m_Name = p_xn.children("name").text();
			name = m_Name;

			XNT_Host = p_xn.children("host").text();
			XNT_Texture = p_xn.children("texture").text();
			XNT_TDEX = p_xn.children("tdex").text();
			XNT_UVmir_H = p_xn.children("uvmir_h").text();
			XNT_UVmir_V = p_xn.children("uvmir_v").text();
			int.TryParse(p_xn.children("shader").text(), out XNT_Shader);
			Enum.TryParse(p_xn.children("mtrl").text(), true, out XNT_Mtrl);

			var v_ary = String_QUALARA.toArray_Int(p_xn.children("bound").text());
			if (4 <= v_ary.Length)
			{
				m_Bound = (Rect_QUALARA)new Rect(v_ary[0], v_ary[1], v_ary[2], v_ary[3]);
			}

			v_ary = String_QUALARA.toArray_Int(p_xn.children("clone").text());
			if (3 <= v_ary.Length && 0 < v_ary[0])
			{
				m_CloneData = new FUI_CloneData() { Count = v_ary[0], DX = v_ary[1], DY = v_ary[2] };
			}
		}

		/// <summary>
		/// Makes clone number p_data.Index of this widget, named Name_1, Name_2 ..., with the same art
		/// and host, moved by (Index+1) steps. Clones have no clones.
		/// </summary>
		public FUI_Base Clone(Type p_type, FUI_CloneData p_data, Transform p_parent, FUI_Mgr p_mgr)
		{
			var v_new = Create(p_type, null, p_parent, p_mgr);
			int v_step = p_data.Index + 1;

			v_new.m_Name = m_Name + "_" + v_step;
			v_new.name = v_new.m_Name;
			v_new.XNT_Host = XNT_Host;
			v_new.XNT_Texture = XNT_Texture;
			v_new.XNT_TDEX = XNT_TDEX;
			v_new.XNT_UVmir_H = XNT_UVmir_H;
			v_new.XNT_UVmir_V = XNT_UVmir_V;
			v_new.XNT_Shader = XNT_Shader;
			v_new.XNT_Mtrl = XNT_Mtrl;
			v_new.m_Host = m_Host;

			Rect v_r = m_Bound.Raw;
			v_new.m_Bound = (Rect_QUALARA)new Rect(v_r.x + v_step * p_data.DX, v_r.y + v_step * p_data.DY, v_r.width, v_r.height);

			return v_new;
		}

		/// <summary>
		/// The plain quad of the bound, placed from the canvas centre (or the host's centre). A
		/// widget without art only takes its place.
		/// </summary>
		public virtual void CreateQuad(float p_z)
		{
			FUI_Map v_map;
			Rect_QUALARA[][] v_aa = null;
			Material v_mtrl = null;

			var v_rc = P_getArea(XNT_Texture, out XNT_TD, out v_map);
			if (null != v_rc)
			{
				int v_i;
				int.TryParse(XNT_UVmir_H, out v_i);
				if (0 != v_i) v_rc.flipH();
				int.TryParse(XNT_UVmir_V, out v_i);
				if (0 != v_i) v_rc.flipV();

				v_aa = new Rect_QUALARA[][] { new Rect_QUALARA[] { v_rc } };
				v_mtrl = P_mtrl();
			}

			var v_mc = new MeshCreation()
			{
				GO = gameObject,
				Canvas_W = 0 == Page.Canvas_W ? UI_Cfg.Canvas_W : Page.Canvas_W,
				Canvas_H = 0 == Page.Canvas_H ? UI_Cfg.Canvas_H : Page.Canvas_H,
				Map = v_map,
				Z = p_z,
				Bound = m_Bound,
				Bound_Host = (null == m_Host ? null : m_Host.Bound),
				Mtrl = v_mtrl,
				AA_Quad = v_aa
			};

			int v_x, v_y, v_w, v_h;
			var v_pos = P_createQuad_Multi(v_mc, out v_x, out v_y, out v_w, out v_h);

			if (null != v_aa)
			{
				CQ_Geo = m_Bound.Raw;
				CQ_UV = new Rect(v_x, v_y, v_map.TexX, v_map.TexY);
				CQ_TD = new Vector2(v_w, v_h);
				CQ_Pos = v_pos;
				CQ_Quad = P_RectAA2String(v_aa);
			}

			if (null != m_Host)
			{
				transform.parent = m_Host.transform;
				transform.localPosition = v_pos;
			}

			gameObject.layer = m_Mgr.Layer;

			m_Rend = GetComponent<Renderer>();
			if (null != m_Rend) m_Rend.enabled = false;
		}

		/// <summary>Rebuilds the plain quad from the CQ_* cache.</summary>
		public virtual void CreateMesh()
		{
			if (null == CQ_Quad || 0 == CQ_Quad.Length) return;

			var v_mtrl = P_takeMtrl();
			var v_mesh = Geometry_QUALARA.creatQuad(
				(Rect_QUALARA)CQ_Geo,
				(int)CQ_UV.x, (int)CQ_UV.y, (int)CQ_UV.width, (int)CQ_UV.height,
				(int)CQ_TD.x, (int)CQ_TD.y,
				P_String2RectAA(CQ_Quad)
			);

			m_Rend = Geometry_QUALARA.Generate(v_mesh, gameObject, v_mtrl, CQ_Pos);

			P_Attach(null);

			CreateMesh_Sub();
		}

		/// <summary>Frees what the widget built: its textures, an own material, its mesh.</summary>
		public void Destroy()
		{
			Cleanup();

			var v_mesh = GO_QUALARA.getMesh(transform);
			if (null != v_mesh) GO_QUALARA.Destroy(v_mesh);

			m_Host = null;
			m_Rend = null;
		}

		public void Attach(FUI_Mgr p_mgr)
		{
			if (null == m_Name || 0 == m_Name.Length) m_Name = name;

			P_Attach(p_mgr);
		}

		/// <summary>Adds an empty child named p_name at the widget's centre, for content put on it later.</summary>
		public void makeSub(string p_name)
		{
			foreach (Transform v_tf in transform)
			{
				if (p_name == v_tf.name) return;
			}

			GO_QUALARA.New(p_name, transform);
		}

		/// <summary>Takes the texture off the material; a material of its own (Indiv) is destroyed.</summary>
		public void Cleanup()
		{
			if (null == m_Rend) m_Rend = GetComponent<Renderer>();
			if (null == m_Rend) return;

			var v_mtrl = m_Rend.sharedMaterial;
			if (null == v_mtrl) return;

			v_mtrl.mainTexture = null;

			if (MtrlType.Indiv == XNT_Mtrl)
			{
				m_Rend.sharedMaterial = null;
				GO_QUALARA.Destroy(v_mtrl);
			}
		}

		/// <summary>
		/// Puts the texture on the material: from the game package in game, from Resources in the
		/// menus. Textures already in p_dict are shared by key.
		/// </summary>
		public void loadT2D(bool p_game, Dictionary<string, Texture2D> p_dict)
		{
			if (null == m_Rend) m_Rend = GetComponent<Renderer>();
			if (null == m_Rend || null == m_Rend.sharedMaterial) return;

			string v_path = m_Mgr.TexDir + P_TD();
			Texture2D v_t2d;

			if (!p_dict.TryGetValue(v_path, out v_t2d))
			{
				v_t2d = p_game ? T2D_QUALARA.Load_fromResources_inPkg(v_path) : Resources.Load<Texture2D>(v_path);
				p_dict.Add(v_path, v_t2d);
			}

			m_Rend.sharedMaterial.mainTexture = v_t2d;
		}

		// -------------------------------------------------------------------
		// Atlas pieces: the area is cut by its margins (l, r for 31, t, b for 13, all four for 33).

		protected Rect_QUALARA[][] getBound_13(string p_tex, out string p_td, out FUI_Map p_map)
		{
			var v_a = P_find(p_tex, out p_td, out p_map);
			if (null == v_a) return null;

			Rect v_r = v_a.UV.Raw;
			Rect v_m = v_a.Margin.Raw;
			float v_t = v_m.yMin, v_b = v_m.yMax;

			return new Rect_QUALARA[][]
			{
				new Rect_QUALARA[] { (Rect_QUALARA)new Rect(v_r.x, v_r.y, v_r.width, v_t) },
				new Rect_QUALARA[] { (Rect_QUALARA)new Rect(v_r.x, v_r.y + v_t, v_r.width, v_r.height - v_t - v_b) },
				new Rect_QUALARA[] { (Rect_QUALARA)new Rect(v_r.x, v_r.yMax - v_b, v_r.width, v_b) }
			};
		}

		/// <summary>The area is the left half; the right half is the left one mirrored.</summary>
		protected Rect_QUALARA[][] getBound_21(string p_tex, out string p_td, out FUI_Map p_map)
		{
			var v_a = P_find(p_tex, out p_td, out p_map);
			if (null == v_a) return null;

			return new Rect_QUALARA[][]
			{
				new Rect_QUALARA[] { (Rect_QUALARA)v_a.UV.Raw, (Rect_QUALARA)v_a.UV.Raw }
			};
		}

		protected Rect_QUALARA[][] getBound_31(string p_tex, out string p_td, out FUI_Map p_map)
		{
			var v_a = P_find(p_tex, out p_td, out p_map);
			if (null == v_a) return null;

			Rect v_r = v_a.UV.Raw;
			Rect v_m = v_a.Margin.Raw;
			float v_l = v_m.xMin, v_rt = v_m.xMax;

			return new Rect_QUALARA[][]
			{
				new Rect_QUALARA[]
				{
					(Rect_QUALARA)new Rect(v_r.x, v_r.y, v_l, v_r.height),
					(Rect_QUALARA)new Rect(v_r.x + v_l, v_r.y, v_r.width - v_l - v_rt, v_r.height),
					(Rect_QUALARA)new Rect(v_r.xMax - v_rt, v_r.y, v_rt, v_r.height)
				}
			};
		}

		/// <summary>The columns of the 31 cut crossed with the rows of the 13 cut: three rows of three.</summary>
		protected Rect_QUALARA[][] getBound_33(string p_tex, out string p_td, out FUI_Map p_map)
		{
			var v_cols = getBound_31(p_tex, out p_td, out p_map);
			if (null == v_cols) return null;

			var v_rows = getBound_13(p_tex, out p_td, out p_map);
			var v_aa = new Rect_QUALARA[3][];

			for (int i = 0; i < 3; i++)
			{
				v_aa[i] = new Rect_QUALARA[3];
				for (int j = 0; j < 3; j++)
				{
					v_aa[i][j] = (Rect_QUALARA)new Rect(v_cols[0][j].xMin, v_rows[i][0].yMin, v_cols[0][j].width, v_rows[i][0].height);
				}
			}

			return v_aa;
		}

		/// <summary>
		/// Places the widget and builds its mesh from the piece table (see P_creatQuad; none: no
		/// mesh). The position is the bound's centre measured from the canvas centre, or from the
		/// host's centre when there is a host, y up.
		/// x, y: the atlas origin in the texture; w, h: texels per piece unit (TexturePacker frames
		/// are texels from the corner, so 0, 0 and 1, 1).
		/// </summary>
		protected static Vector3 P_createQuad_Multi(MeshCreation p_mc, out int p_x, out int p_y, out int p_w, out int p_h)
		{
			Rect v_b = p_mc.Bound.Raw;
			Vector3 v_pos;

			if (null == p_mc.Bound_Host)
			{
				v_pos = new Vector3(v_b.x + v_b.width / 2f - p_mc.Canvas_W / 2f, p_mc.Canvas_H / 2f - v_b.y - v_b.height / 2f, p_mc.Z);
			}
			else
			{
				Rect v_h = p_mc.Bound_Host.Raw;
				v_pos = new Vector3(v_b.x + v_b.width / 2f - v_h.x - v_h.width / 2f, v_h.y + v_h.height / 2f - v_b.y - v_b.height / 2f, p_mc.Z);
			}

			p_x = 0;
			p_y = 0;
			p_w = 1;
			p_h = 1;

			var v_aa = p_mc.AA_Quad;
			if (null == v_aa)
			{
				p_mc.GO.transform.localPosition = v_pos;
				return v_pos;
			}

			var v_mesh = P_creatQuad(p_mc.Bound, p_x, p_y, p_mc.Map.TexX, p_mc.Map.TexY, p_w, p_h, v_aa);

			Geometry_QUALARA.Generate(v_mesh, p_mc.GO, p_mc.Mtrl, v_pos);

			return v_pos;
		}

		/// <summary>The mesh of a piece table by its shape (3x3: 33, 3x1: 13, 1x2: 21, 1x3: 31, 1x1: plain).</summary>
		protected static Mesh P_creatQuad(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			if (3 == p_aa.Length && 3 == p_aa[0].Length) return Geometry_QUALARA.creatQuad_33(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa);
			if (3 == p_aa.Length) return Geometry_QUALARA.creatQuad_13(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa);
			if (2 == p_aa[0].Length) return Geometry_QUALARA.creatQuad_21(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa);
			if (3 == p_aa[0].Length) return Geometry_QUALARA.creatQuad_31(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa);

			return Geometry_QUALARA.creatQuad(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa);
		}

		/// <summary>"x,y,w,h" per piece, pieces split by ";", rows by "|".</summary>
		protected static string P_RectAA2String(Rect_QUALARA[][] p_aa)
		{
			var v_sb = new StringBuilder();

			for (int i = 0; i < p_aa.Length; i++)
			{
				if (0 < i) v_sb.Append('|');
				for (int j = 0; j < p_aa[i].Length; j++)
				{
					if (0 < j) v_sb.Append(';');
					Rect v_r = p_aa[i][j].Raw;
					v_sb.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", v_r.x, v_r.y, v_r.width, v_r.height));
				}
			}

			return v_sb.ToString();
		}

		protected static Rect_QUALARA[][] P_String2RectAA(string p_str)
		{
			var v_rows = p_str.Split('|');
			var v_aa = new Rect_QUALARA[v_rows.Length][];

			for (int i = 0; i < v_rows.Length; i++)
			{
				var v_items = v_rows[i].Split(';');
				v_aa[i] = new Rect_QUALARA[v_items.Length];

				for (int j = 0; j < v_items.Length; j++)
				{
					var v_v = v_items[j].Split(',');
					v_aa[i][j] = (Rect_QUALARA)new Rect(
						float.Parse(v_v[0], CultureInfo.InvariantCulture), float.Parse(v_v[1], CultureInfo.InvariantCulture),
						float.Parse(v_v[2], CultureInfo.InvariantCulture), float.Parse(v_v[3], CultureInfo.InvariantCulture));
				}
			}

			return v_aa;
		}

		/// <summary>
		/// The atlas material of p_td, shared through the manager; a widget of type Indiv gets one
		/// of its own. p_shader is the widget's shader format (0 when not given).
		/// </summary>
		protected Material P_getMtrl(string p_td, out int p_shader)
		{
			p_shader = XNT_Shader;

			return P_getMtrl(p_td, p_shader);
		}

		/// <summary>The material of XNT_TDEX, "name.000x": texture name and shader format x.</summary>
		protected Material P_getMtrl2(out int p_shader)
		{
			int v_pos = XNT_TDEX.LastIndexOf('.');
			int.TryParse(XNT_TDEX.Substring(v_pos + 1), out p_shader);

			return P_getMtrl(P_TD(), p_shader);
		}

		/// <summary>The material on the renderer, or the atlas material when there is none yet.</summary>
		protected Material P_takeMtrl()
		{
			if (null == m_Rend) m_Rend = GetComponent<Renderer>();
			if (null != m_Rend && null != m_Rend.sharedMaterial) return m_Rend.sharedMaterial;

			return P_mtrl();
		}

		protected void P_Attach(FUI_Mgr p_mgr)
		{
			if (null != p_mgr) m_Mgr = p_mgr;

			m_Rend = GetComponent<Renderer>();
			if (null != m_Mgr) gameObject.layer = m_Mgr.Layer;
		}

		/// <summary>After a rebuild from the cache: the flash UVs again, and hidden like a new quad.</summary>
		protected void CreateMesh_Sub()
		{
			P_applyFlash();

			if (null != m_Rend) m_Rend.enabled = false;
		}

		virtual protected void P_applyFlash() { }

		/// <summary>A copy of the area's rect, or null (logged) when no atlas of the manager has it.</summary>
		protected Rect_QUALARA P_getArea(string p_tex, out string p_td, out FUI_Map p_map)
		{
			p_td = null;
			p_map = null;
			if (null == p_tex || 0 == p_tex.Length) return null;

			var v_a = P_find(p_tex, out p_td, out p_map);

			return null == v_a ? null : (Rect_QUALARA)v_a.UV.Raw;
		}

		private FUI_Area P_find(string p_tex, out string p_td, out FUI_Map p_map)
		{
			foreach (var v_kv in m_Mgr.Maps)
			{
				FUI_Area v_a;
				if (v_kv.Value.Dict.TryGetValue(p_tex, out v_a))
				{
					p_td = v_kv.Key;
					p_map = v_kv.Value;
					m_Map = p_map;
					return v_a;
				}
			}

			Debug.LogError("texture area not found: " + p_tex + " (" + m_Name + ")");
			p_td = null;
			p_map = null;
			return null;
		}

		private string P_TD()
		{
			if (null == XNT_TDEX || 0 == XNT_TDEX.Length) return XNT_TD;

			int v_pos = XNT_TDEX.LastIndexOf('.');
			return -1 == v_pos ? XNT_TDEX : XNT_TDEX.Substring(0, v_pos);
		}

		private Material P_mtrl()
		{
			int v_shader;
			var v_mtrl = (null == XNT_TDEX || 0 == XNT_TDEX.Length) ? P_getMtrl(XNT_TD, out v_shader) : P_getMtrl2(out v_shader);

			if (0 == v_shader) v_shader = 1;
			XNT_Shader = v_shader;

			return v_mtrl;
		}

		private Material P_getMtrl(string p_td, int p_shader)
		{
			var v_shader = Shader.Find("QUALARA/UI_" + (0 == p_shader ? 1 : p_shader));
			if (MtrlType.Indiv == XNT_Mtrl) return new Material(v_shader);

			string v_key = p_td + "." + p_shader;
			Material v_mtrl;
			if (!m_Mgr.Mtrls.TryGetValue(v_key, out v_mtrl))
			{
				v_mtrl = new Material(v_shader);
				m_Mgr.Mtrls.Add(v_key, v_mtrl);
			}

			return v_mtrl;
		}
	}
}
