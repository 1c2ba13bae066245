/*
 * A debug window panel that edits a static value, starting at 2, in steps of 1 or 10. The value is
 * exposed through Value, whose setter can also assign it directly.
 */
using UnityEngine;

namespace FENRATRA
{
	public class DevGUI_Wheel_BCS : DevGUIBase_BCS
	{
		public override string Name { get { return "车轮旋转"; } }
		
		private static float m_Rot = 2f;
		public static float Value { get { return m_Rot; } set { m_Rot = value; } }
			
		private float m_RotMin = 0f;
		private float m_RotMax = 300f;
		/// <summary>
		/// Wheel spin is clamped to 0..300; CarMove_FENRATRA scales each wheel's turn by it.
		/// </summary>
		protected override void P_drawWnd(int p_id)
		{
			var height = Screen.height / 6;
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("- 10", GUILayout.Height(height)))
				m_Rot -= 10f;
			if (GUILayout.Button("- 1", GUILayout.Height(height)))
				--m_Rot;
			// For example, from the starting value of 2, a press of "- 10" gives -8, which is
			// clamped to 0.
			if (m_Rot < m_RotMin) m_Rot = m_RotMin;
			GUILayout.Button(m_Rot + string.Empty, GUILayout.Height(height));
			if (GUILayout.Button("+ 1", GUILayout.Height(height)))
				++m_Rot;
			if (GUILayout.Button("+ 10", GUILayout.Height(height)))
				m_Rot += 10f;
			if (m_Rot > m_RotMax) m_Rot = m_RotMax;
			GUILayout.EndHorizontal();
			
			P_Draw_Common(height);
		}
	}
}
