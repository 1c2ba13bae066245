using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// A dev GUI panel, drawn by DevGUI_BCS in one GUILayout window titled Name.
	/// </summary>
	public abstract class DevGUIBase_BCS
	{
		public abstract string Name { get; }

		protected abstract void P_drawWnd(int p_id);

		public void OnGUI(int p_id, Rect p_rect)
		{
			GUILayout.Window(p_id, p_rect, P_drawWnd, Name);
		}

		/// <summary>
		/// The row every panel ends with: one button per panel; pressing one shows that panel.
		/// </summary>
		protected void P_Draw_Common(int p_height)
		{
			var ary = DevGUI_BCS.Ary_Panel;
			GUILayout.BeginHorizontal();
			for (var i = 0; i < ary.Length; ++i)
			{
				if (GUILayout.Button(ary[i].Name, GUILayout.Height(p_height)))
					DevGUI_BCS.Current = i;
			}
			GUILayout.EndHorizontal();
		}
	}
}
