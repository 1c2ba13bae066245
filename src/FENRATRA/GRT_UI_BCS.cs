using UnityEngine;
using FUI;

namespace FENRATRA
{
	/// <summary>UI pages drawn over one another.</summary>
	public static class GRT_UI_BCS
	{
		/// <summary>How far in front of the page below an overlaid page sits.</summary>
		public const float Z_Step = -50f;

		/// <summary>
		/// Shows the page p_over just in front of the page p_under (pages of UI3D). p_hideUnder hides
		/// p_under; without it p_under stays drawn beneath.
		/// </summary>
		public static void Overlay(string p_under, string p_over, bool p_hideUnder)
		{
			var v_under = UI3D.Mgr.Pages[p_under];
			var v_over = UI3D.Mgr.Pages[p_over];

			v_over.transform.localPosition = v_under.transform.localPosition + new Vector3(0, 0, Z_Step);
			UI3D.Disp(v_over, true);

			if (p_hideUnder) UI3D.Disp(v_under, false);
		}
	}
}
