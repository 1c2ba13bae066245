/*
 * Declares the concrete widget kinds that page XML can name. Each class pairs an XnTag with a
 * base, FUI_Base or one of FUI__Puzzle_33, _13, _21 and _31, and fixes its default depth through
 * DefaultZ; the H and V kinds also set their flips through the base's Flip properties. Depth
 * follows the role, not the base: backgrounds 0 and -0.5, dialogs -2 to -2.5, mask -5, icons and
 * images -6, buttons -7, button effects -7.5, font backgrounds -12 to -12.5, flashes -13, fonts
 * -14 and numbers -15. FUI_Number alone adds behaviour: it turns a text into one mesh of glyph
 * quads.
 */
using UnityEngine;
using QUALARA;

namespace FUI
{
	// The widget types of the page XML that only differ in type, depth and flips.

	public class FUI_BG : FUI_Base
	{
		/// <summary>
		/// The only kind at depth 0; every other kind in this file returns a negative DefaultZ.
		/// </summary>
		public const string XnTag = "bg";
		public FUI_BG() { }
		override public float DefaultZ { get { return 0f; } }
	}
	public class FUI_BG2 : FUI_Base
	{
		/// <summary>
		/// Half a unit below bg. The same 0.5 step separates the Sub and fx kinds from their plain
		/// kinds: dlg33sub -2.5 against dlg33 -2, iconsub -6.5 against icon -6, btnfx -7.5 against
		/// btn -7.
		/// </summary>
		public const string XnTag = "bg2";
		public FUI_BG2() { }
		override public float DefaultZ { get { return -0.5f; } }
	}
	public class FUI_Button : FUI_Base
	{
		public const string XnTag = "btn";
		public FUI_Button() { }
		override public float DefaultZ { get { return -7f; } }
	}
	/// <summary>
	/// Keeps btn's depth of -7 though it builds on FUI__Puzzle_33; every button kind in this file,
	/// whatever its base, returns -7.
	/// </summary>
	public class FUI_Button33 : FUI__Puzzle_33
	{
		public const string XnTag = "btn33";
		public FUI_Button33() { }
		override public float DefaultZ { get { return -7f; } }
	}
	public class FUI_BtnFx : FUI_Base
	{
		public const string XnTag = "btnfx";
		public FUI_BtnFx() { }
		override public float DefaultZ { get { return -7.5f; } }
	}
	public class FUI_Dialog2 : FUI_Base
	{
		public const string XnTag = "dlg2";
		public FUI_Dialog2() { }
		override public float DefaultZ { get { return -2f; } }
	}
	public class FUI_Dialog33 : FUI__Puzzle_33
	{
		public const string XnTag = "dlg33";
		public FUI_Dialog33() { }
		override public float DefaultZ { get { return -2f; } }
	}
	public class FUI_Dialog33H : FUI__Puzzle_33
	{
		public const string XnTag = "dlg33h";
		public FUI_Dialog33H() { }
		override public float DefaultZ { get { return -2f; } }
		/// <summary>
		/// Sets Flip31_H, a flag this FUI__Puzzle_33 kind inherits. The 33 kinds in this file flip
		/// only through the Flip31 flags, and dlg33hv sets both of them.
		/// </summary>
		override protected bool Flip31_H { get { return true; } }
	}
	public class FUI_Dialog33HV : FUI__Puzzle_33
	{
		public const string XnTag = "dlg33hv";
		public FUI_Dialog33HV() { }
		override public float DefaultZ { get { return -2f; } }
		override protected bool Flip31_H { get { return true; } }
		override protected bool Flip31_V { get { return true; } }
	}
	public class FUI_Dialog33Sub : FUI__Puzzle_33
	{
		public const string XnTag = "dlg33sub";
		public FUI_Dialog33Sub() { }
		override public float DefaultZ { get { return -2.5f; } }
	}
	/// <summary>
	/// dlg77 and dlgb7 build on FUI_Base rather than a puzzle base, yet share the -2 of the other
	/// dialogs.
	/// </summary>
	public class FUI_Dialog77 : FUI_Base
	{
		public const string XnTag = "dlg77";
		public FUI_Dialog77() { }
		override public float DefaultZ { get { return -2f; } }
	}
	public class FUI_DialogB7 : FUI_Base
	{
		public const string XnTag = "dlgb7";
		public FUI_DialogB7() { }
		override public float DefaultZ { get { return -2f; } }
	}
	public class FUI_DialogAcs : FUI_Base
	{
		public const string XnTag = "da";
		public FUI_DialogAcs() { }
		override public float DefaultZ { get { return -2.5f; } }
	}
	public class FUI_Flash : FUI_Base
	{
		public const string XnTag = "flash";
		public FUI_Flash() { }
		/// <summary>
		/// Flash kinds, at -13, fall between the font backgrounds at -12 and the fonts at -14.
		/// </summary>
		override public float DefaultZ { get { return -13f; } }
	}
	public class FUI_Font : FUI_Base
	{
		public const string XnTag = "font";
		public FUI_Font() { }
		override public float DefaultZ { get { return -14f; } }
	}
	public class FUI_FontBG : FUI_Base
	{
		public const string XnTag = "fbg";
		public FUI_FontBG() { }
		override public float DefaultZ { get { return -12f; } }
	}
	public class FUI_FontBG2 : FUI_Base
	{
		public const string XnTag = "fbg2";
		public FUI_FontBG2() { }
		override public float DefaultZ { get { return -12f; } }
	}
	public class FUI_FontBG33 : FUI__Puzzle_33
	{
		public const string XnTag = "fbg33";
		public FUI_FontBG33() { }
		override public float DefaultZ { get { return -12f; } }
	}
	public class FUI_FontBG33Sub : FUI__Puzzle_33
	{
		public const string XnTag = "fbg33sub";
		public FUI_FontBG33Sub() { }
		override public float DefaultZ { get { return -12.5f; } }
	}
	public class FUI_Icon : FUI_Base
	{
		public const string XnTag = "icon";
		public FUI_Icon() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_IconSub : FUI_Base
	{
		public const string XnTag = "iconsub";
		public FUI_IconSub() { }
		override public float DefaultZ { get { return -6.5f; } }
	}
	public class FUI_Img : FUI_Base
	{
		public const string XnTag = "img";
		public FUI_Img() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Image33 : FUI__Puzzle_33
	{
		public const string XnTag = "img33";
		public FUI_Image33() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Mask : FUI_Base
	{
		public const string XnTag = "mask";
		public FUI_Mask() { }
		override public float DefaultZ { get { return -5f; } }
	}
	public class FUI_Dialog13V : FUI__Puzzle_13
	{
		public const string XnTag = "dlg13v";
		public FUI_Dialog13V() { }
		override public float DefaultZ { get { return -2f; } }
		/// <summary>
		/// Flip13_V is the vertical flag of FUI__Puzzle_13. Only V kinds exist for this base here:
		/// dlg13v at -2 and dsa13v at -2.5.
		/// </summary>
		override protected bool Flip13_V { get { return true; } }
	}
	public class FUI_DSA13V : FUI__Puzzle_13
	{
		public const string XnTag = "dsa13v";
		public FUI_DSA13V() { }
		override public float DefaultZ { get { return -2.5f; } }
		override protected bool Flip13_V { get { return true; } }
	}
	public class FUI_Button21 : FUI__Puzzle_21
	{
		public const string XnTag = "btn21";
		public FUI_Button21() { }
		override public float DefaultZ { get { return -7f; } }
	}
	public class FUI_BtnFx21 : FUI__Puzzle_21
	{
		public const string XnTag = "btnfx21";
		public FUI_BtnFx21() { }
		override public float DefaultZ { get { return -7.5f; } }
	}
	public class FUI_FontBG21 : FUI__Puzzle_21
	{
		public const string XnTag = "fbg21";
		public FUI_FontBG21() { }
		override public float DefaultZ { get { return -12f; } }
	}
	public class FUI_Icon21 : FUI__Puzzle_21
	{
		public const string XnTag = "icon21";
		public FUI_Icon21() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Image21 : FUI__Puzzle_21
	{
		public const string XnTag = "img21";
		public FUI_Image21() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Button21V : FUI__Puzzle_21
	{
		public const string XnTag = "btn21v";
		public FUI_Button21V() { }
		override public float DefaultZ { get { return -7f; } }
		/// <summary>
		/// btn21v and fbg21v flip through Flip21_V; no 21 kind in this file sets a horizontal flag.
		/// </summary>
		override protected bool Flip21_V { get { return true; } }
	}
	public class FUI_FontBG21V : FUI__Puzzle_21
	{
		public const string XnTag = "fbg21v";
		public FUI_FontBG21V() { }
		override public float DefaultZ { get { return -12f; } }
		override protected bool Flip21_V { get { return true; } }
	}
	public class FUI_Button31 : FUI__Puzzle_31
	{
		public const string XnTag = "btn31";
		public FUI_Button31() { }
		override public float DefaultZ { get { return -7f; } }
	}
	public class FUI_DHA31 : FUI__Puzzle_31
	{
		public const string XnTag = "dha31";
		public FUI_DHA31() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Flash31 : FUI__Puzzle_31
	{
		public const string XnTag = "flash31";
		public FUI_Flash31() { }
		override public float DefaultZ { get { return -13f; } }
	}
	public class FUI_FontBG31 : FUI__Puzzle_31
	{
		public const string XnTag = "fbg31";
		public FUI_FontBG31() { }
		override public float DefaultZ { get { return -12f; } }
	}
	public class FUI_FontBG31Sub : FUI__Puzzle_31
	{
		public const string XnTag = "fbg31sub";
		public FUI_FontBG31Sub() { }
		override public float DefaultZ { get { return -12.5f; } }
	}
	public class FUI_Icon31 : FUI__Puzzle_31
	{
		public const string XnTag = "icon31";
		public FUI_Icon31() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Image31 : FUI__Puzzle_31
	{
		public const string XnTag = "img31";
		public FUI_Image31() { }
		override public float DefaultZ { get { return -6f; } }
	}
	public class FUI_Button31H : FUI__Puzzle_31
	{
		public const string XnTag = "btn31h";
		public FUI_Button31H() { }
		override public float DefaultZ { get { return -7f; } }
		/// <summary>
		/// The 31 H and HV kinds set Flip31_H, and the HV kinds also set Flip31_V. Each keeps the
		/// depth of its plain kind: btn31h -7, dha31h -6, flash31h -13.
		/// </summary>
		override protected bool Flip31_H { get { return true; } }
	}
	public class FUI_DHA31H : FUI__Puzzle_31
	{
		public const string XnTag = "dha31h";
		public FUI_DHA31H() { }
		override public float DefaultZ { get { return -6f; } }
		override protected bool Flip31_H { get { return true; } }
	}
	public class FUI_Flash31H : FUI__Puzzle_31
	{
		public const string XnTag = "flash31h";
		public FUI_Flash31H() { }
		override public float DefaultZ { get { return -13f; } }
		override protected bool Flip31_H { get { return true; } }
	}
	public class FUI_FontBG31H : FUI__Puzzle_31
	{
		public const string XnTag = "fbg31h";
		public FUI_FontBG31H() { }
		override public float DefaultZ { get { return -12f; } }
		override protected bool Flip31_H { get { return true; } }
	}
	public class FUI_Image31H : FUI__Puzzle_31
	{
		public const string XnTag = "img31h";
		public FUI_Image31H() { }
		override public float DefaultZ { get { return -6f; } }
		override protected bool Flip31_H { get { return true; } }
	}
	public class FUI_Button31HV : FUI__Puzzle_31
	{
		public const string XnTag = "btn31hv";
		public FUI_Button31HV() { }
		override public float DefaultZ { get { return -7f; } }
		override protected bool Flip31_H { get { return true; } }
		override protected bool Flip31_V { get { return true; } }
	}
	public class FUI_FontBG31HV : FUI__Puzzle_31
	{
		public const string XnTag = "fbg31hv";
		public FUI_FontBG31HV() { }
		override public float DefaultZ { get { return -12f; } }
		override protected bool Flip31_H { get { return true; } }
		override protected bool Flip31_V { get { return true; } }
	}
	public class FUI_Image31HV : FUI__Puzzle_31
	{
		public const string XnTag = "img31hv";
		public FUI_Image31HV() { }
		override public float DefaultZ { get { return -6f; } }
		override protected bool Flip31_H { get { return true; } }
		override protected bool Flip31_V { get { return true; } }
	}
	/// <summary>
	/// Shows a number (or any text of glyphs), one quad per character, from the atlas areas named
	/// like the texture area with its last character replaced: "num_0" gives "num_1", "num_.".
	/// </summary>
	public class FUI_Number : FUI_Base
	{
		public const string XnTag = "number";
		public FUI_Number() { }
		/// <summary>
		/// -15 is the lowest DefaultZ in this file, one step past the fonts at -14.
		/// </summary>
		override public float DefaultZ { get { return -15f; } }

		/// <summary>The text shown.</summary>
		public string Value { get; private set; }

		/// <summary>
		/// The int goes through ToString, so a negative value gains a leading minus sign that needs
		/// its own glyph area. For example, -12 looks up the areas for the minus sign, 1 and 2.
		/// </summary>
		public void setValue(int p_val)
		{
			setValue(p_val.ToString());
		}

		public void setValue(string p_val)
		{
			// Value is stored first, so it holds the latest text even when the steps below return
			// without drawing it.
			Value = p_val;

			// No art, or no quad yet: only the value is kept.
			if (null == CQ_Quad || 0 == CQ_Quad.Length) return;

			// Each character of the text is appended to this prefix. With XNT_Texture "digit7" the
			// prefix is "digit", and the text "40" looks up "digit4" and "digit0".
			string v_pre = XNT_Texture.Substring(0, XNT_Texture.Length - 1);
			// One row holding one area per character, the shape creatQuad_1N takes as its last
			// argument.
			var v_aa = new Rect_QUALARA[][] { new Rect_QUALARA[p_val.Length] };
			FUI_Map v_map = null;
			float v_w = 0;

			for (int i = 0; i < p_val.Length; i++)
			{
				// P_getArea also writes XNT_TD and v_map through its out parameters, so after the
				// loop both hold what the last character's lookup gave.
				v_aa[0][i] = P_getArea(v_pre + p_val[i], out XNT_TD, out v_map);
				// One missing glyph ends the call before any mesh is built. The drawn text stays
				// as it was, while Value already holds the new text.
				if (null == v_aa[0][i]) return;
				// Widths add as absolute values, so an area with a negative width still adds its
				// size: widths 9, -9 and 5 give v_w 23.
				v_w += Mathf.Abs(v_aa[0][i].width);
			}

			// The quad starts at (0, 0) and spans the summed glyph width and the height of
			// m_Bound, so its width follows the text rather than the widget. Three glyphs 8 wide
			// give a rect 24 wide and m_Bound.height tall.
			var v_mesh = Geometry_QUALARA.creatQuad_1N((Rect_QUALARA)new Rect(0, 0, v_w, m_Bound.height),
				(int)CQ_UV.x, (int)CQ_UV.y, v_map.TexX, v_map.TexY, (int)CQ_TD.x, (int)CQ_TD.y, v_aa);
			// The mesh is generated on this object with the material from P_takeMtrl, at the
			// object's current local position.
			Geometry_QUALARA.Generate(v_mesh, gameObject, P_takeMtrl(), transform.localPosition);
		}
	}
}
