/*
 * A debug window panel that edits a static value in steps of 1 or 10, clamped to 0..300, starting
 * at 130. The panel only changes the field, which other code reads through Value.
 */
using UnityEngine;

namespace FENRATRA
{
	public class DevGUI_SkidSteerSpd_BCS : DevGUIBase_BCS
	{
		public override string Name { get { return "漂移转向速度"; } }
		
		private static float m_Spd = 130f;
		public static float Value { get { return m_Spd; } set { m_Spd = value; } }
		
		private float m_SpdMin = 0f;
		private float m_SpdMax = 300f;
		protected override void P_drawWnd(int p_id)
		{
			var height = Screen.height / 6;
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("- 10", GUILayout.Height(height)))
				m_Spd -= 10f;
			if (GUILayout.Button("- 1", GUILayout.Height(height)))
				--m_Spd;
			// For example, a value of 5 followed by a press of "- 10" gives -5, which is clamped
			// to 0.
			if (m_Spd < m_SpdMin) m_Spd = m_SpdMin;
			GUILayout.Button(m_Spd + string.Empty, GUILayout.Height(height));
			if (GUILayout.Button("+ 1", GUILayout.Height(height)))
				++m_Spd;
			if (GUILayout.Button("+ 10", GUILayout.Height(height)))
				m_Spd += 10f;
			if (m_Spd > m_SpdMax) m_Spd = m_SpdMax;
			GUILayout.EndHorizontal();
			
			P_Draw_Common(height);
		}
	}
}
