/*
 * A debug window panel for a static speed value in 0..500. It has step buttons, a zero button that
 * remembers the previous speed, and a restore button labelled with that remembered speed.
 */
using UnityEngine;

namespace FENRATRA
{
	public class DevGUI_Speed_BCS : DevGUIBase_BCS
	{
		public override string Name { get { return "最高速度"; } }
		
		private static float m_Speed = 0;
		/// <summary>
		/// Assigning through Value also records the remembered speed, so the restore button returns
		/// to the assigned value.
		/// </summary>
		public static float Value { get { return m_Speed; } set { m_SpeedLast = m_Speed = value; } }
		private static float m_SpeedLast = 0;
		
		private float m_SpeedMin = 0f;
		private float m_SpeedMax = 500f;
		protected override void P_drawWnd(int p_id)
		{
			var height = Screen.height / 6;
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("0 <-", GUILayout.Height(height)))
			{
				// Only a nonzero speed is remembered, so pressing zero twice does not overwrite
				// the remembered value with 0.
				if (m_Speed != 0f) m_SpeedLast = m_Speed;
				m_Speed = 0f;
			}
			if (GUILayout.Button("- 10", GUILayout.Height(height)))
				m_Speed -= 10f;
			if (GUILayout.Button("- 1", GUILayout.Height(height)))
				--m_Speed;
			if (m_Speed < m_SpeedMin) m_Speed = m_SpeedMin;
			GUILayout.Button(m_Speed + string.Empty, GUILayout.Height(height));
			if (GUILayout.Button("+ 1", GUILayout.Height(height)))
				++m_Speed;
			if (GUILayout.Button("+ 10", GUILayout.Height(height)))
				m_Speed += 10f;
			if (GUILayout.Button("-> " + m_SpeedLast, GUILayout.Height(height)))
				m_Speed = m_SpeedLast;
			// The ceiling is checked after the restore button, so a remembered speed above 500 is
			// capped when restored.
			if (m_Speed > m_SpeedMax) m_Speed = m_SpeedMax;
			GUILayout.EndHorizontal();
			
			P_Draw_Common(height);
		}
	}
}
