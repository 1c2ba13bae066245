/*
 * Builds a UI page from an XML node and keeps its child components in a dictionary keyed by name.
 * FUI_Page.Create makes an empty GameObject under the manager and then calls P_Load. P_Load reads
 * the page attributes and turns each child element into an FUI_Base subtype, chosen by the prefix
 * of that child's name. It adds the clones that a component's CloneData asks for, and links each
 * component to its host component, making a second pass for hosts declared later. Callers then run
 * the page-wide passes (CreateQuad, CreateMesh, loadT2D, Cleanup and so on), which forward to
 * every component in the dictionary or under the transform. The FUI__Puzzle classes build split
 * meshes: their sliced rectangles are mirrored and copied before the quad is built, and the result
 * is stored in the CQ_* fields so that CreateMesh can rebuild it later.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
using QUALARA;

using D_Node_TF = QUALARA.GO_QUALARA.Delegate.D_Node_TF;

namespace FUI
{
	/// <summary>
	/// A MonoBehaviour page whose components are registered in m_Dict by their Name; every
	/// page-wide operation below iterates that dictionary or the transform hierarchy.
	/// </summary>
	public class FUI_Page : MonoBehaviour	// 對應廣義的 Page：Normal - Cell - Single
	{
		/// <summary>
		/// XML tag name for a page node.
		/// </summary>
		public const string XnTag = "page";

		protected string m_Name;
		protected int m_Queue;

		/// <summary>
		/// Design canvas size read from the "w" and "h" attributes; 0 means "not set", and Adapt
		/// and P_CreateQuad then fall back to another size.
		/// </summary>
		public int Canvas_W;
		public int Canvas_H;

		public string Name { get { return m_Name; } }
		public int Queue { get { return m_Queue; } }
		/// <summary>
		/// GameObject name prefix; P_Load names the object GOName + m_Name, so a page named "menu"
		/// becomes "pag_menu".
		/// </summary>
		public string GOName { get { return "pag_"; } }

		protected Dictionary<string, FUI_Base> m_Dict = new Dictionary<string, FUI_Base>();
		public Dictionary<string, FUI_Base> Dict { get { return m_Dict; } }

		/// <summary>
		/// Write-only property: setting it pushes the same visibility value to every registered
		/// component.
		/// </summary>
		public bool Disp
		{
			set
			{
				foreach (var v_kv in m_Dict)
				{
					v_kv.Value.Disp = value;
				}
			}
		}

		/// <summary>
		/// Creates the page object under the manager's transform with an empty name (P_Load renames
		/// it), adds this component and loads it with no parent component.
		/// </summary>
		public static FUI_Page Create(iXmlNode_QUALARA p_xn, FUI_Mgr p_root)
		{
			var v_tf = GO_QUALARA.New(string.Empty, p_root.transform);
			var v_com = v_tf.gameObject.AddComponent<FUI_Page>();

			v_com.P_Load(p_xn, null, p_root);

			return v_com;
		}

		/// <summary>
		/// Scales the page so its design canvas fills the screen; the page's own Canvas_W/H win
		/// over p_w/p_h unless they are 0.
		/// </summary>
		public void Adapt(int p_w, int p_h)
		{
			var v_scale = Vector3.one;

			int v_w = (0 == Canvas_W ? p_w : Canvas_W);
			int v_h = (0 == Canvas_H ? p_h : Canvas_H);

			// Worked case: a 1920x1080 design on a 1280x720 screen gives a scale of (0.667, 0.667,
			// 1); each axis is scaled on its own, so aspect ratio is not preserved.
			v_scale.x = (float)Screen.width / (float)v_w;	// 1920
			v_scale.y = (float)Screen.height / (float)v_h;	// 1080
			v_scale.z = 1;

			transform.localScale = v_scale;
		}

		/// <summary>
		/// Reads the page attributes, then creates each child component in document order; host
		/// links that cannot be resolved yet are collected and resolved after all children exist.
		/// </summary>
		protected void P_Load(iXmlNode_QUALARA p_xn, FUI_Base p_parent, FUI_Mgr p_mgr)
		{
			iXmlNode_QUALARA v_ch;
			// Components whose host was not yet registered when they were created; resolved in the
			// loop after all children.
			var v_ary_child = new List<FUI_Base>();

			// p_parent : 表示 p_xn 的父控制組件

			// 對 Page 而言，應是 null

			// ATT: Page 自己

			m_Name = p_xn.attr("name");
			name = GOName + m_Name;
			// TryParse leaves 0 when the attribute is missing or not an integer, so queue, w and h
			// default to 0.
			int.TryParse(p_xn.attr("queue"), out m_Queue);
			int.TryParse(p_xn.attr("w"), out Canvas_W);
			int.TryParse(p_xn.attr("h"), out Canvas_H);

			// ATT: 所有 Child

			iXmlNode_QUALARA[] v_children;
			// Returns one type key per child element, index-aligned with v_children.
			var v_ary_type = P_Load(p_xn, out v_children);

			for (int i = 0; i < v_children.Length; i++)
			{
				v_ch = v_children[i];
				Type v_type;

				// 這裡設定的是: 子組件；子組件有自己的方式設定它的子組件
				switch (v_ary_type[i])
				{
					// Maps the name prefix to the component class; each prefix matches that
					// class's XnTag.
					case "bg": v_type = typeof(FUI_BG); break;
					case "bg2": v_type = typeof(FUI_BG2); break;
					case "btn": v_type = typeof(FUI_Button); break;
					case "btn21": v_type = typeof(FUI_Button21); break;
					case "btn21v": v_type = typeof(FUI_Button21V); break;
					case "btn31": v_type = typeof(FUI_Button31); break;
					case "btn31h": v_type = typeof(FUI_Button31H); break;
					case "btn31hv": v_type = typeof(FUI_Button31HV); break;
					case "btn33": v_type = typeof(FUI_Button33); break;
					case "btnfx": v_type = typeof(FUI_BtnFx); break;
					case "btnfx21": v_type = typeof(FUI_BtnFx21); break;
					case "dha31": v_type = typeof(FUI_DHA31); break;
					case "dha31h": v_type = typeof(FUI_DHA31H); break;
					case "dlg13v": v_type = typeof(FUI_Dialog13V); break;
					case "dlg33": v_type = typeof(FUI_Dialog33); break;
					case "dlg33h": v_type = typeof(FUI_Dialog33H); break;
					case "dlg33hv": v_type = typeof(FUI_Dialog33HV); break;
					case "dlg33sub": v_type = typeof(FUI_Dialog33Sub); break;
					case "dlg2": v_type = typeof(FUI_Dialog2); break;
					case "dlg77": v_type = typeof(FUI_Dialog77); break;
					case "dlgb7": v_type = typeof(FUI_DialogB7); break;
					case "da": v_type = typeof(FUI_DialogAcs); break;
					case "dsa13v": v_type = typeof(FUI_DSA13V); break;
					case "flash": v_type = typeof(FUI_Flash); break;
					case "flash31": v_type = typeof(FUI_Flash31); break;
					case "flash31h": v_type = typeof(FUI_Flash31H); break;
					case "font": v_type = typeof(FUI_Font); break;
					case "fbg": v_type = typeof(FUI_FontBG); break;
					case "fbg2": v_type = typeof(FUI_FontBG2); break;
					case "fbg21": v_type = typeof(FUI_FontBG21); break;
					case "fbg21v": v_type = typeof(FUI_FontBG21V); break;
					case "fbg31": v_type = typeof(FUI_FontBG31); break;
					case "fbg31h": v_type = typeof(FUI_FontBG31H); break;
					case "fbg31hv": v_type = typeof(FUI_FontBG31HV); break;
					case "fbg31sub": v_type = typeof(FUI_FontBG31Sub); break;
					case "fbg33": v_type = typeof(FUI_FontBG33); break;
					case "fbg33sub": v_type = typeof(FUI_FontBG33Sub); break;
					case "icon": v_type = typeof(FUI_Icon); break;
					case "icon21": v_type = typeof(FUI_Icon21); break;
					case "icon31": v_type = typeof(FUI_Icon31); break;
					case "iconsub": v_type = typeof(FUI_IconSub); break;
					case "img": v_type = typeof(FUI_Img); break;
					case "img21": v_type = typeof(FUI_Image21); break;
					case "img31": v_type = typeof(FUI_Image31); break;
					case "img31h": v_type = typeof(FUI_Image31H); break;
					case "img31hv": v_type = typeof(FUI_Image31HV); break;
					case "img33": v_type = typeof(FUI_Image33); break;
					case "mask": v_type = typeof(FUI_Mask); break;
					case "number": v_type = typeof(FUI_Number); break;
					case "shelter": v_type = typeof(FUI_Shelter); break;
					case "shelter13v": v_type = typeof(FUI_Shelter13V); break;
					case "sw": v_type = typeof(FUI_Switch); break;
					case "text": v_type = typeof(FUI_Text); break;
					case "title": v_type = typeof(FUI_Title); break;
					case "title2": v_type = typeof(FUI_Title2); break;
					case "ta": v_type = typeof(FUI_TitleAcs); break;
					case "ufrm": v_type = typeof(FUI_Uframe); break;
					case "ufrm2": v_type = typeof(FUI_Uframe2); break;
					case "ufa": v_type = typeof(FUI_UframeAcs); break;

					// "dummy" elements are skipped on purpose and create nothing.
					case "dummy":
						continue;

					// An unknown prefix is logged and that element is skipped; loading goes on
					// with the rest.
					default:
						Debug.LogError("Unknown XmlNode: " + v_ary_type[i]);
						continue;
				}

				// 組件的 p_parent 是 null
				var v_fui = FUI_Base.Create(v_type, v_ch, transform, p_mgr);
				// The component parses its own node after creation, which fills fields such as
				// XNT_Host and CloneData that are read just below.
				v_fui.parseInfo(v_ch);
				P_addChild(v_fui);

				// A host is only linked when XNT_Host is a non-empty name; a host already
				// registered is linked at once, otherwise the lookup is deferred.
				if (null != v_fui.XNT_Host && 0 != v_fui.XNT_Host.Length)
				{
					if (m_Dict.ContainsKey(v_fui.XNT_Host))
					{
						v_fui.Host = m_Dict[v_fui.XNT_Host];
					}
					else
					{
						v_ary_child.Add(v_fui);
					}
				}

				// 這裡一定會生出後代嗎? 如果沒有資料，就不該產生後代
				if (null != v_fui.CloneData)
				{
					// One clone is made per CloneData entry, with Index set first so Clone reads
					// the matching entry; each clone is registered like any other child.
					int i_clone = 0;
					while (i_clone < v_fui.CloneData.Count)
					{
						v_fui.CloneData.Index = i_clone;

						var v_new = v_fui.Clone(v_type, v_fui.CloneData, transform, p_mgr);
						P_addChild(v_new);
						i_clone++;
					}
				}


			}

			// Second pass: all children now exist, so a host still missing is reported as an error
			// and that component keeps no host.
			for (int i = 0; i < v_ary_child.Count; i++)
			{
				var v_item = v_ary_child[i];

				if (m_Dict.ContainsKey(v_item.XNT_Host))
				{
					v_item.Host = m_Dict[v_item.XNT_Host];
				}
				else
				{
					Debug.LogError("parent not found: " + v_item.XNT_Host);
				}
			}
		}

		/// <summary>
		/// Registers a component and sets its Page; a duplicate Name is logged and dropped, so the
		/// first component with that name wins and the later one is not linked to this page.
		/// </summary>
		private void P_addChild(FUI_Base p_val)
		{
			if (true == m_Dict.ContainsKey(p_val.Name))
			{
				Debug.Log(p_val.Name + " already exist: " + name);
				return;
			}

			p_val.Page = this;
			m_Dict.Add(p_val.Name, p_val);
		}

		/// <summary>
		/// Collects the child elements into p_ary and returns each one's type key, taken from the
		/// text of its "name" child.
		/// </summary>
		private string[] P_Load(iXmlNode_QUALARA p_xn, out iXmlNode_QUALARA[] p_ary)
		{
			string v_name;
			int v_pos;

			// ATT: 所有的 Xml element

			var v_queue = p_xn.children();

			var v_count = v_queue.length();

			iXmlNode_QUALARA v_xn, v_child;

			// Both arrays share the child count, so index i in one matches index i in the other.
			string[] v_ret = new string[v_count];
			p_ary = new iXmlNode_QUALARA[v_count];

			for (int i = 0; i < v_count; i++)
			{
				// ATT: 挑選出 Xml element
				v_xn = v_queue.eq(i);
				p_ary[i] = v_xn;

				// ATT: 找出名稱
				v_child = v_xn.children("name");
				// 傳進來時，v_name = "btn33_3"
				v_name = v_child.text();
				// black_3 ... v_name = black (cut by "_")
				v_pos = v_name.IndexOf("_");
				// Only the text before the first underscore is kept; "a_b_c" gives "a", and a name
				// with no underscore is used whole.
				if (-1 != v_pos)
				{
					v_name = v_name.Substring(0, v_pos);
				}
				v_ret[i] = v_name;
			}

			return v_ret;
		}

		/// <summary>
		/// Calls each component's Destroy and then destroys its GameObject; each step has its own
		/// try/catch, so one failure is logged without stopping the rest.
		/// </summary>
		public void Destroy()
		{
			foreach (var v_kv in m_Dict)
			{
				try
				{
					v_kv.Value.Destroy();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}

				try
				{
					GO_QUALARA.Destroy(v_kv.Value.gameObject);
				}
				catch (Exception e)
				{
					Debug.LogError("Destroy error: " + v_kv.Key);
					Debug.LogException(e);
				}

			}

			// The dictionary is cleared only after every entry has been visited.
			m_Dict.Clear();
		}

		/// <summary>
		/// Rebuilds the registry from components already in the hierarchy. It visits direct child
		/// transforms only, keys them by GameObject name rather than Name, and skips names already
		/// present.
		/// </summary>
		public void Attach(FUI_Mgr p_mgr)
		{
			FUI_Base v_com;

			foreach (Transform v_iter in transform)
			{
				v_com = v_iter.GetComponent<FUI_Base>();

				if (true == m_Dict.ContainsKey(v_com.name))
				{
					continue;
				}
				else
				{
					m_Dict.Add(v_com.name, v_com);
					v_com.Attach(p_mgr);
				}
			}
		}

		/// <summary>
		/// Forwards makeSub to every registered component.
		/// </summary>
		public void makeSub(string p_name)
		{
			foreach (var v_kv in m_Dict)
			{
				v_kv.Value.makeSub(p_name);
			}
		}

		/// <summary>
		/// Builds each component's quad at that component type's DefaultZ, so the depth comes from
		/// the type (for example -21 for shelters, -1 for ufrm).
		/// </summary>
		public void CreateQuad()
		{
			foreach (var v_kv in m_Dict)
			{
				v_kv.Value.CreateQuad(v_kv.Value.DefaultZ);
			}
		}

		/// <summary>
		/// Page is set here when it is missing, because components added through Attach, unlike
		/// P_addChild, do not get it; CreateMesh may need it.
		/// </summary>
		public void CreateMesh()
		{
			foreach (var v_kv in m_Dict)
			{
				if (null == v_kv.Value.Page)
				{
					v_kv.Value.Page = this;
				}
				v_kv.Value.CreateMesh();
			}
		}

		/// <summary>
		/// Unlike the dictionary-based passes, this walks every transform under the page, nested
		/// ones included, and cleans each FUI_Base it finds.
		/// </summary>
		public void Cleanup()
		{
			// The callback returns true for every node; a failing GetComponent leaves v_com null
			// and that node is skipped.
			GO_QUALARA.Traversal_TF(transform, delegate (Transform p_tf)
			{
				FUI_Base v_com = null;

				try
				{
					v_com = p_tf.GetComponent<FUI_Base>();
				}
				catch (Exception) { }

				if (null != v_com)
				{
					v_com.Cleanup();
				}

				return true;
			});
		}

		/// <summary>
		/// Same walk as Cleanup, but only cleans components whose material type is Indiv.
		/// </summary>
		public void FreeIndividual()
		{
			GO_QUALARA.Traversal_TF(transform, delegate (Transform p_tf)
			{
				FUI_Base v_com = null;

				try
				{
					v_com = p_tf.GetComponent<FUI_Base>();
				}
				catch (Exception) { }

				if (null != v_com)
				{
					if (v_com.XNT_Mtrl == FUI_Base.MtrlType.Indiv)
					{
						v_com.Cleanup();
					}
				}

				return true;
			});
		}

		public void loadT2D(bool p_game)
		{
			// One dictionary is shared by every component visited in this call, so entries stored
			// by one component are visible to the components visited after it.
			Dictionary<string, Texture2D> v_dict = new Dictionary<string, Texture2D>();

			GO_QUALARA.Traversal_TF(transform, delegate (Transform p_tf)
			{
				FUI_Base v_com = null;

				try
				{
					v_com = p_tf.GetComponent<FUI_Base>();
				}
				catch (Exception)
				{
					// Unlike Cleanup, a GetComponent failure returns early from the callback for
					// that node.
					return true;
				}

				if (null != v_com)
				{
					v_com.loadT2D(p_game, v_dict);
				}

				return true;
			});
		}
	}

	/// <summary>
	/// Shelter component built as a plain quad with two marker children at its corners.
	/// </summary>
	public class FUI_Shelter : FUI_Base // 擬真玻璃，用在 Puzzle 前景
	{
		public const string XnTag = "shelter";

		public FUI_Shelter() { }

		override public float DefaultZ { get { return -21f; } }

		/// <summary>
		/// LT and RB are empty child transforms at the quad's top-left and bottom-right corners,
		/// relative to its centre.
		/// </summary>
		override public void CreateQuad(float p_z)
		{
			base.CreateQuad(p_z);

			// - CreateQuad 的座標設定，設定在 Canvas 的中央
			float v_w = m_Bound.width / 2f;
			// For a 200x100 bound, LT lands at (-100, 50) and RB at (200-100, 50-100) = (100,
			// -50).
			float v_h = m_Bound.height / 2f;

			Transform v_tf;

			v_tf = GO_QUALARA.New("LT", transform);
			v_tf.localPosition = new Vector3(-v_w, v_h, 0);

			v_tf = GO_QUALARA.New("RB", transform);
			v_tf.localPosition = new Vector3(m_Bound.width - v_w, v_h - m_Bound.height, 0);
		}
	}
	/// <summary>
	/// Three-part shelter that mirrors its first piece vertically into the third.
	/// </summary>
	public class FUI_Shelter13V : FUI__Puzzle_13
	{
		public const string XnTag = "shelter13v";

		/// <summary>
		/// Static, so one material is created once, lazily, and shared by every instance.
		/// </summary>
		public static Material Mtrl_Shelter_RT;

		public FUI_Shelter13V() { }

		/// <summary>
		/// Makes FUI__Puzzle_13 copy piece 0, flipped vertically, into piece 2.
		/// </summary>
		override protected bool Flip13_V { get { return true; } }
		override public float DefaultZ { get { return -21f; } }

		override public void CreateQuad(float p_z)
		{
			if (null == Mtrl_Shelter_RT)
			{
				Mtrl_Shelter_RT = new Material(Shader.Find("QUALARA/Shelter"));
			}

			base.CreateQuad(p_z);

			// - CreateQuad 的座標設定，設定在 Canvas 的中央
			float v_w = m_Bound.width / 2f;
			float v_h = m_Bound.height / 2f;

			Transform v_tf;

			v_tf = GO_QUALARA.New("LT", transform);
			v_tf.localPosition = new Vector3(-v_w, v_h, 0);

			v_tf = GO_QUALARA.New("RB", transform);
			v_tf.localPosition = new Vector3(m_Bound.width - v_w, v_h - m_Bound.height, 0);

			// Set after base.CreateQuad because P_CreateQuad sets XNT_Mtrl to RT; this replaces
			// it.
			XNT_Mtrl = FUI_Base.MtrlType.Shelter_RT;
		}
	}
	/// <summary>
	/// Switch component: a plain quad at depth -8 with LT/RB corner markers.
	/// </summary>
	public class FUI_Switch : FUI_Base
	{
		public const string XnTag = "sw";

		public FUI_Switch() { }

		/// <summary>
		/// Each component type returns a fixed depth that the page's CreateQuad pass passes in as
		/// p_z.
		/// </summary>
		override public float DefaultZ { get { return -8f; } }

		override public void CreateQuad(float p_z)
		{
			base.CreateQuad(p_z);

			// - CreateQuad 的座標設定，設定在 Canvas 的中央
			float v_w = m_Bound.width / 2f;
			float v_h = m_Bound.height / 2f;

			Transform v_tf;

			v_tf = GO_QUALARA.New("LT", transform);
			v_tf.localPosition = new Vector3(-v_w, v_h, 0);

			v_tf = GO_QUALARA.New("RB", transform);
			v_tf.localPosition = new Vector3(m_Bound.width - v_w, v_h - m_Bound.height, 0);
		}
	}
	/// <summary>
	/// Editable text component; it only overrides the depth.
	/// </summary>
	public class FUI_Text : FUI_Base	// 可編輯文字組件
	{
		public const string XnTag = "text";

		public FUI_Text() { }

		override public float DefaultZ { get { return -16f; } }
	}
	public class FUI_Title : FUI_Base
	{
		public const string XnTag = "title";

		public FUI_Title() { }

		override public float DefaultZ { get { return -9f; } }
	}
	public class FUI_Title2 : FUI_Base
	{
		public const string XnTag = "title2";

		public FUI_Title2() { }

		override public float DefaultZ { get { return -10f; } }
	}
	public class FUI_TitleAcs : FUI_Base
	{
		public const string XnTag = "ta";

		public FUI_TitleAcs() { }

		override public float DefaultZ { get { return -11f; } }
	}
	/// <summary>
	/// Frame whose CreateQuad does nothing, so it builds no quad and no LT/RB markers.
	/// </summary>
	public class FUI_Uframe : FUI__Puzzle
	{
		public const string XnTag = "ufrm";

		public FUI_Uframe() { }

		override public float DefaultZ { get { return -1f; } }

		override public void CreateQuad(float p_z) { }
	}
	public class FUI_Uframe2 : FUI_Base
	{
		public const string XnTag = "ufrm2";

		public FUI_Uframe2() { }

		override public float DefaultZ { get { return -3f; } }
	}
	public class FUI_UframeAcs : FUI_Base
	{
		public const string XnTag = "ufa";

		public FUI_UframeAcs() { }

		override public float DefaultZ { get { return -4f; } }
	}
	/// <summary>
	/// Base for sliced components: it chooses the material and fills the mesh request
	/// (P_CreateQuad), and places the result (P_postCreate).
	/// </summary>
	public class FUI__Puzzle : FUI_Base
	{
		public FUI__Puzzle() { }

		/// <summary>
		/// p_aa holds the sliced source rectangles as rows of pieces; the returned request bundles
		/// them with the bound, the host bound, the map and the canvas size.
		/// </summary>
		protected MeshCreation P_CreateQuad(float p_z, Rect_QUALARA[][] p_aa)
		{
			int v_shader;

			Material v_mtrl;

			// ATT: 依據 Shader 格式下材質 (.000x)
			if (null == XNT_TDEX || 0 == XNT_TDEX.Length)
			{
				// With no XNT_TDEX the material is looked up from XNT_TD; otherwise the alternate
				// lookup is used.
				v_mtrl = P_getMtrl(XNT_TD, out v_shader);
			}
			else
			{
				v_mtrl = P_getMtrl2(out v_shader);
			}

			// A shader index of 0 is stored as 1.
			if (0 == v_shader) v_shader = 1;
			XNT_Shader = v_shader;

			// Subclasses may replace this after calling P_CreateQuad, as FUI_Shelter13V does.
			XNT_Mtrl = MtrlType.RT;

			// A page canvas size of 0 falls back to the UI_Cfg size; Page must already be set,
			// which P_addChild does during loading.
			return new MeshCreation()
			{
				GO = transform.gameObject,
				Canvas_W = 0 == Page.Canvas_W ? UI_Cfg.Canvas_W : Page.Canvas_W,
				Canvas_H = 0 == Page.Canvas_H ? UI_Cfg.Canvas_H : Page.Canvas_H,

				Map = m_Map,
				Z = p_z,
				Bound = m_Bound,
				Bound_Host = (null == m_Host ? null : m_Host.Bound),
				Mtrl = v_mtrl,
				AA_Quad = p_aa
			};
		}

		/// <summary>
		/// Same as the overload below with p_loc true.
		/// </summary>
		protected void P_postCreate(Vector3 p_pos)
		{
			P_postCreate(p_pos, true);
		}
		protected void P_postCreate(Vector3 p_pos, bool p_loc)
		{
			// Flash UVs are applied before reparenting and before the marker children are added.
			P_applyFlash();

			// With a host, this object is moved under the host and p_pos becomes its local
			// position; without one, the position is left unchanged.
			if (null != m_Host)
			{
				transform.parent = m_Host.transform;
				transform.localPosition = p_pos;
			}

			transform.gameObject.layer = m_Mgr.Layer;

			// ATT: 除錯後，將 m_rend 關閉
			m_Rend = transform.GetComponent<Renderer>();
			// The renderer is turned off here; it may be missing, which is checked.
			if (null != m_Rend) m_Rend.enabled = false;

			Transform v_tf;

			// LT/RB markers at (-w/2, h/2) and (w/2, -h/2); for a 200x100 bound these are (-100,
			// 50) and (100, -50).
			v_tf = GO_QUALARA.New("LT", transform);
			v_tf.localPosition = new Vector3(-m_Bound.width / 2f, m_Bound.height / 2f, 0);

			v_tf = GO_QUALARA.New("RB", transform);
			v_tf.localPosition = new Vector3(m_Bound.width / 2f, -m_Bound.height / 2f, 0);
		}
	}

	/// <summary>
	/// Three pieces, one per row (v_ary[i][0]), stretched along the vertical axis.
	/// </summary>
	public class FUI__Puzzle_13 : FUI__Puzzle
	{
		public FUI__Puzzle_13() { }

		/// <summary>
		/// Subclasses turn these on to make piece 2 a flipped copy of piece 0.
		/// </summary>
		virtual protected bool Flip13_U { get { return false; } }
		virtual protected bool Flip13_V { get { return false; } }

		override public void CreateQuad(float p_z)
		{
			FUI_Map v_map;

			// Also writes XNT_TD through the out parameter, which material selection in
			// P_CreateQuad reads next.
			var v_ary = getBound_13(XNT_Texture, out XNT_TD, out v_map);

			int v_i;

			///////////////////////////////////

			// Tweak, Upside
			int.TryParse(XNT_UVmir_H, out v_i);
			// A missing or non-numeric XNT_UVmir_H parses to 0, so nothing is mirrored; any other
			// integer flips all three pieces horizontally.
			if (0 != v_i)
			{
				for (int i = 0; i < 3; i++)
				{
					Rect_QUALARA v_rc = (Rect_QUALARA)v_ary[i][0].Raw;
					v_rc.flipH();
					v_ary[i][0] = v_rc;
				}
			}

			// Runs after the horizontal mirror, so the copy into piece 2 carries that mirror plus
			// its own flips.
			if (Flip13_U || Flip13_V)
			{
				Rect_QUALARA v_rc = (Rect_QUALARA)v_ary[0][0].Raw;
				if (Flip13_U) v_rc.flipH();
				if (Flip13_V) v_rc.flipV();
				v_ary[2][0] = v_rc;
			}

			// Tweak, Upside
			int.TryParse(XNT_UVmir_V, out v_i);
			// The vertical mirror runs last and flips every piece, the copied piece 2 included.
			if (0 != v_i)
			{
				for (int i = 0; i < 3; i++)
				{
					Rect_QUALARA v_rc = (Rect_QUALARA)v_ary[i][0].Raw;
					v_rc.flipV();
					v_ary[i][0] = v_rc;
				}
			}

			/////////////////////////////////

			var v_mc = P_CreateQuad(p_z, v_ary);

			// The map from getBound_13 replaces the one P_CreateQuad copied from m_Map.
			v_mc.Map = v_map;
			var v_pos = P_createQuad_13(v_mc);

			// p_loc false; the position from the multi-quad build becomes the local position under
			// a host.
			P_postCreate(v_pos, false);
		}

		/// <summary>
		/// Builds the quad, then stores everything CreateMesh needs in the CQ_* fields of the
		/// component on p_mc.GO.
		/// </summary>
		static private Vector3 P_createQuad_13(MeshCreation p_mc)
		{
			int v_x, v_y, v_w, v_h;
			var v_pos = P_createQuad_Multi(p_mc, out v_x, out v_y, out v_w, out v_h);

			var v_base = p_mc.GO.GetComponent<FUI_Base>();
			// CQ_UV keeps the UV origin with the map's texture size, CQ_TD the size values from
			// the build, and CQ_Quad the pieces as a string that P_String2RectAA reads back.
			v_base.CQ_Geo = p_mc.Bound.Raw;
			v_base.CQ_UV = new Rect(v_x, v_y, p_mc.Map.TexX, p_mc.Map.TexY);
			v_base.CQ_TD = new Vector2(v_w, v_h);
			v_base.CQ_Pos = v_pos;
			v_base.CQ_Quad = P_RectAA2String(p_mc.AA_Quad);

			return v_pos;
		}

		/// <summary>
		/// Rebuilds the mesh from the stored CQ_* values alone, so CreateQuad must have run on this
		/// component before this.
		/// </summary>
		public override void CreateMesh()
		{
			var v_mtrl = P_takeMtrl();
			// The stored Rect and Vector2 floats are cast to int here, so any fractional part is
			// dropped.
			var v_mesh = Geometry_QUALARA.creatQuad_13(
				(Rect_QUALARA)CQ_Geo,
				(int)CQ_UV.x, (int)CQ_UV.y, (int)CQ_UV.width, (int)CQ_UV.height,
				(int)CQ_TD.x, (int)CQ_TD.y,
				P_String2RectAA(CQ_Quad)
			);

			// The renderer is replaced by the result of Generate, and it may be null, which is
			// checked.
			m_Rend = Geometry_QUALARA.Generate(v_mesh, gameObject, v_mtrl, CQ_Pos);

			if (null != m_Rend)
			{
				m_Rend.sharedMaterial = v_mtrl;
			}

			// P_Attach(null) and CreateMesh_Sub run even when no renderer was produced.
			P_Attach(null);

			CreateMesh_Sub();
		}
	}
	/// <summary>
	/// Two pieces side by side in row 0; the right piece is always a mirrored copy of the left.
	/// </summary>
	public class FUI__Puzzle_21 : FUI__Puzzle
	{
		public FUI__Puzzle_21() { }

		virtual protected bool Flip21_V { get { return false; } }

		override public void CreateQuad(float p_z)
		{
			FUI_Map v_map;

			// XNT_TD is filled through the out parameter before P_CreateQuad chooses the material.
			var v_ary = getBound_21(XNT_Texture, out XNT_TD, out v_map);

			int v_i;

			///////////////////////////////////

			// Tweak, Upside
			int.TryParse(XNT_UVmir_V, out v_i);
			// A non-zero XNT_UVmir_V flips both pieces vertically.
			if (0 != v_i)
			{
				for (int i = 0; i < 2; i++)
				{
					Rect_QUALARA v_item = (Rect_QUALARA)v_ary[0][i].Raw;
					v_item.flipV();
					v_ary[0][i] = v_item;
				}
			}

			// Piece 1 is always replaced by piece 0 flipped horizontally (and vertically too with
			// Flip21_V); since this runs after the mirror, a V-mirrored left piece yields a
			// V-mirrored copy.
			Rect_QUALARA v_rc = (Rect_QUALARA)v_ary[0][0].Raw;
			v_rc.flipH();
			if (Flip21_V) v_rc.flipV();
			v_ary[0][1] = v_rc;

			/////////////////////////////////

			var v_mc = P_CreateQuad(p_z, v_ary);

			v_mc.Map = v_map;
			var v_pos = P_createQuad_21(v_mc);

			P_postCreate(v_pos, false);
		}

		static private Vector3 P_createQuad_21(MeshCreation p_mc)
		{
			int v_x, v_y, v_w, v_h;
			var v_pos = P_createQuad_Multi(p_mc, out v_x, out v_y, out v_w, out v_h);

			var v_base = p_mc.GO.GetComponent<FUI_Base>();
			v_base.CQ_Geo = p_mc.Bound.Raw;
			v_base.CQ_UV = new Rect(v_x, v_y, p_mc.Map.TexX, p_mc.Map.TexY);
			v_base.CQ_TD = new Vector2(v_w, v_h);
			v_base.CQ_Pos = v_pos;
			v_base.CQ_Quad = P_RectAA2String(p_mc.AA_Quad);

			return v_pos;
		}

		public override void CreateMesh()
		{
			var v_mtrl = P_takeMtrl();
			var v_mesh = Geometry_QUALARA.creatQuad_21(
				(Rect_QUALARA)CQ_Geo,
				(int)CQ_UV.x, (int)CQ_UV.y, (int)CQ_UV.width, (int)CQ_UV.height,
				(int)CQ_TD.x, (int)CQ_TD.y,
				P_String2RectAA(CQ_Quad)
			);

			m_Rend = Geometry_QUALARA.Generate(v_mesh, gameObject, v_mtrl, CQ_Pos);

			if (null != m_Rend)
			{
				m_Rend.sharedMaterial = v_mtrl;
			}

			P_Attach(null);

			CreateMesh_Sub();
		}
	}
	/// <summary>
	/// Three pieces in one row (left, centre, right), stretched along the horizontal axis; also the
	/// base of the 3x3 variant.
	/// </summary>
	public class FUI__Puzzle_31 : FUI__Puzzle
	{
		public FUI__Puzzle_31() { }

		/// <summary>
		/// With Flip31_H or Flip31_V set, the right piece becomes a flipped copy of the left.
		/// </summary>
		virtual protected bool Flip31_H { get { return false; } }
		virtual protected bool Flip31_V { get { return false; } }

		override public void CreateQuad(float p_z)
		{
			FUI_Map v_map;

			// The slicing goes through the virtual P_getBound, so FUI__Puzzle_33 can supply three
			// rows.
			var v_ary = P_getBound(out v_map);

			var v_mc = P_CreateQuad(p_z, v_ary);

			v_mc.Map = v_map;
			var v_pos = P_createQuad_31(v_mc);

			P_postCreate(v_pos, false);
		}

		/// <summary>
		/// Returns the sliced rectangles with the mirror and copy rules applied; P_applyFlash calls
		/// it too, and both calls also write XNT_TD.
		/// </summary>
		virtual protected Rect_QUALARA[][] P_getBound(out FUI_Map p_map)
		{
			Rect_QUALARA[][] v_aa = getBound_31(XNT_Texture, out XNT_TD, out p_map);
			int v_i;

			// Tweak, Switch
			int.TryParse(XNT_UVmir_H, out v_i);
			if (0 != v_i)
			{
				// A horizontal mirror first swaps the outer pieces, so [L, C, R] becomes [R, C,
				// L], and then flips all three.
				var v_swapRect = v_aa[0][0];
				v_aa[0][0] = v_aa[0][2];
				v_aa[0][2] = v_swapRect;

				for (int i = 0; i < 3; i++)
				{
					Rect_QUALARA v_rc = (Rect_QUALARA)v_aa[0][i].Raw;
					v_rc.flipH();
					v_aa[0][i] = v_rc;
				}
			}

			// The copy into the right piece comes after the mirror, so it is built from the
			// already mirrored left piece.
			if (Flip31_H || Flip31_V)
			{
				Rect_QUALARA v_rc = (Rect_QUALARA)v_aa[0][0].Raw;
				if (Flip31_H) v_rc.flipH();
				if (Flip31_V) v_rc.flipV();
				v_aa[0][2] = v_rc;
			}

			// Tweak, Upside
			int.TryParse(XNT_UVmir_V, out v_i);
			// The vertical mirror runs last and so also flips the copied right piece.
			if (0 != v_i)
			{
				for (int i = 0; i < 3; i++)
				{
					Rect_QUALARA v_rc = (Rect_QUALARA)v_aa[0][i].Raw;
					v_rc.flipV();
					v_aa[0][i] = v_rc;
				}
			}

			return v_aa;
		}

		/// <summary>
		/// Lays the pieces across the 0..1 range of the mesh's second UV channel, in proportion to
		/// their widths; only exact FUI_Flash31 and FUI_Flash31H instances do this, since the type
		/// test excludes subclasses.
		/// </summary>
		override protected void P_applyFlash()
		{
			int v_qty = 0;
			if (typeof(FUI_Flash31) == GetType()) v_qty = 3;
			if (typeof(FUI_Flash31H) == GetType()) v_qty = 3;
			if (0 == v_qty) return;

			// Slot i+1 holds the width fraction of piece i.
			float[] v_widthRatio = new float[v_qty + 1];

			///////////////////////////////

			var v_aa = P_getBound(out FUI_Map v_map);

			// Widths are taken as absolute values because a flipped rectangle can have a negative
			// width.
			for (int i = 0; i < v_qty; i++)
			{
				v_widthRatio[i + 1] = Mathf.Abs(v_aa[0][i].width) / m_Bound.width;
			}

			// The centre fraction is replaced by what remains of the bound after both ends; with a
			// bound of 100 and ends of 20, the fractions become 0.2, 0.6 and 0.2.
			var v_center = m_Bound.width - Mathf.Abs(v_aa[0][0].width) - Mathf.Abs(v_aa[0][2].width);
			v_widthRatio[2] = v_center / m_Bound.width;

			///////////////////////////////////

			XNT_Mtrl = MtrlType.Flash;

			// Each piece gets four corners, and v_total moves its start along; with 0.2/0.6/0.2
			// the x ranges are 0-0.2, 0.2-0.8 and 0.8-1.0, with v running from 1 down to 0.
			var v_total = 0f;
			var v_rects = new Vector2[v_qty * 4];
			for (int i = 0; i < v_qty; i++)
			{
				var v_rect = new Rect(v_total, 0f, v_widthRatio[i + 1], 1f);
				v_total += v_widthRatio[i + 1];

				var v_xMin = v_rect.xMin;
				var v_xMax = v_rect.xMax;

				v_rects[i * 4] = new Vector2(v_xMin, 1f - v_rect.yMin);
				v_rects[i * 4 + 1] = new Vector2(v_xMin, 1f - v_rect.yMax);
				v_rects[i * 4 + 2] = new Vector2(v_xMax, 1f - v_rect.yMax);
				v_rects[i * 4 + 3] = new Vector2(v_xMax, 1f - v_rect.yMin);
			}

			// XNT_Mtrl is already Flash at this point; with no mesh on this transform yet, the UVs
			// are left unchanged.
			var v_mesh = GO_QUALARA.getMesh(transform);
			if (null == v_mesh) return;

			// ATT: 更改 Texture UV
			v_mesh.uv1 = v_rects;
		}

		/// <summary>
		/// Stretches the mesh to width p_w by moving the right piece's vertices and keeping its
		/// width; it needs an existing mesh on this transform and reads vertices by fixed index in
		/// groups of four per piece.
		/// </summary>
		public void Resize(int p_w)
		{
			var v_mesh = GO_QUALARA.getMesh(transform);
			// The array is changed as a copy and written back in one assignment at the end.
			var v_vts = (Vector3[])v_mesh.vertices.Clone();

			// ATT: 左 + 中
			int v_base = (int)(v_vts[3].x - v_vts[0].x);

			// ATT: 右
			int v_rightWidth = (int)(v_vts[11].x - v_vts[8].x);

			// Worked case: vertex 0 at -50, vertex 3 at 30 (v_base 80), right width 20 and p_w 200
			// give v_pad 100, so x = 130.
			int v_pad = p_w - v_base - v_rightWidth;

			int x = (int)v_vts[3].x + v_pad;

			// Vertices 6 to 9 move to x, and 10 and 11 to x + the right width (150 in the worked
			// case).
			v_vts[6].x = x;
			v_vts[7].x = x;
			v_vts[8].x = x;
			v_vts[9].x = x;

			v_vts[10].x = x + v_rightWidth;
			v_vts[11].x = x + v_rightWidth;

			// The rows below (a 33 has three) follow the first.
			for (int i = 12; i < v_vts.Length; i++) v_vts[i].x = v_vts[i % 12].x;

			// Assigning the copy back makes the mesh take the new positions.
			v_mesh.vertices = v_vts;
		}

		/// <summary>
		/// Returns the horizontal extent of the mesh (largest x minus smallest, each truncated to
		/// int); a null argument means this transform's own mesh.
		/// </summary>
		public int getGeometryWidth(Mesh p_mesh)
		{
			// ATT: 邊框長度 = mesh 最長 - mesh 最短

			int v_min = int.MaxValue;
			int v_max = int.MinValue;

			Mesh v_mesh;

			if (null == p_mesh)
			{
				v_mesh = GO_QUALARA.getMesh(transform);
			}
			else
			{
				v_mesh = p_mesh;
			}

			var v_verts = v_mesh.vertices;
			for (int i = 0; i < v_verts.Length; i++)
			{
				v_max = Mathf.Max(v_max, (int)v_verts[i].x);
				v_min = Mathf.Min(v_min, (int)v_verts[i].x);
			}

			return v_max - v_min;
		}

		/// <summary>
		/// Same bookkeeping as the 13 and 21 variants: the build result is stored in the CQ_*
		/// fields for CreateMesh.
		/// </summary>
		static private Vector3 P_createQuad_31(MeshCreation p_mc)
		{
			int v_x, v_y, v_w, v_h;
			var v_pos = P_createQuad_Multi(p_mc, out v_x, out v_y, out v_w, out v_h);

			var v_base = p_mc.GO.GetComponent<FUI_Base>();
			v_base.CQ_Geo = p_mc.Bound.Raw;
			v_base.CQ_UV = new Rect(v_x, v_y, p_mc.Map.TexX, p_mc.Map.TexY);
			v_base.CQ_TD = new Vector2(v_w, v_h);
			v_base.CQ_Pos = v_pos;
			v_base.CQ_Quad = P_RectAA2String(p_mc.AA_Quad);

			return v_pos;
		}

		/// <summary>
		/// Rebuilds from the stored CQ_* values through P_creatQuad rather than the fixed 13/21
		/// geometry builders.
		/// </summary>
		public override void CreateMesh()
		{
			var v_mtrl = P_takeMtrl();
			var v_mesh = P_creatQuad(
				(Rect_QUALARA)CQ_Geo,
				(int)CQ_UV.x, (int)CQ_UV.y, (int)CQ_UV.width, (int)CQ_UV.height,
				(int)CQ_TD.x, (int)CQ_TD.y,
				P_String2RectAA(CQ_Quad)
			);

			m_Rend = Geometry_QUALARA.Generate(v_mesh, gameObject, v_mtrl, CQ_Pos);

			if (null != m_Rend)
			{
				m_Rend.sharedMaterial = v_mtrl;
			}

			P_Attach(null);

			CreateMesh_Sub();
		}
	}
	/// <summary>
	/// The area cut by all four margins into three rows of three: the corners keep their size, the
	/// edges stretch along one axis and the centre along both. It is built, rebuilt and resized as
	/// a 31 in three rows; the mirrors and the flips of 31H and 31HV apply to every row.
	/// </summary>
	public class FUI__Puzzle_33 : FUI__Puzzle_31
	{
		public FUI__Puzzle_33() { }

		/// <summary>
		/// Applies the 31 rules to each of the three rows instead of to row 0 only.
		/// </summary>
		override protected Rect_QUALARA[][] P_getBound(out FUI_Map p_map)
		{
			Rect_QUALARA[][] v_aa = getBound_33(XNT_Texture, out XNT_TD, out p_map);
			int v_i;

			// Tweak, Switch
			int.TryParse(XNT_UVmir_H, out v_i);
			// Each row has its outer pieces swapped and then all of its pieces flipped
			// horizontally.
			if (0 != v_i)
			{
				foreach (var v_row in v_aa)
				{
					var v_swapRect = v_row[0];
					v_row[0] = v_row[2];
					v_row[2] = v_swapRect;

					foreach (var v_rc in v_row) v_rc.flipH();
				}
			}

			// Flip31_V is applied only inside this branch, so here it takes effect together with
			// Flip31_H.
			if (Flip31_H)
			{
				foreach (var v_row in v_aa)
				{
					v_row[2] = (Rect_QUALARA)v_row[0].Raw;
					v_row[2].flipH();
					if (Flip31_V) v_row[2].flipV();
				}
			}

			// Tweak, Upside
			int.TryParse(XNT_UVmir_V, out v_i);
			// A non-zero XNT_UVmir_V flips every piece of every row vertically, after all the
			// other steps.
			if (0 != v_i)
			{
				foreach (var v_row in v_aa) foreach (var v_rc in v_row) v_rc.flipV();
			}

			return v_aa;
		}
	}
}
