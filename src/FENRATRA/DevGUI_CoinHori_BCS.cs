/*
 * A debug window panel that nudges a coin group's horizontal position in coarse (0.05) or fine
 * (0.005) steps. Assigning CoinGroup loads the group's Horizontal value. When a drawn value
 * changes, it is written to the group's Config and the group is reapplied.
 */
using UnityEngine;

namespace FENRATRA
{
	public class DevGUI_CoinHori_BCS : DevGUIBase_BCS
	{
		public override string Name { get { return "金币-左右位置"; } }
			
		private static float m_Hori = 0;
		public static float Value { get { return m_Hori; } }
			
		private static Bonus_CoinGroup_BCS m_CoinGroup;
		public static Bonus_CoinGroup_BCS CoinGroup
		{
			get { return m_CoinGroup; }
			set
			{
				// Setting the same group again keeps the edited value instead of reloading it.
				if (value == m_CoinGroup)
					return;

				m_CoinGroup = value;
				if (null == value)
					m_Hori = 0f;
				else
					m_Hori = value.Horizontal;
				Debug_BCS.Log("set CoinGroup: " + (null == value ? string.Empty : value.name));
			}
		}

		private float m_HoriMin = -0.5f;
		private float m_HoriMax = 0.5f;
		protected override void P_drawWnd(int p_id)
		{
			float oHori = m_Hori;

			var height = Screen.height / 6;
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("- 0.05", GUILayout.Height(height)))
				m_Hori -= 0.05f;
			if (GUILayout.Button("- 0.005", GUILayout.Height(height)))
				m_Hori -= 0.005f;
			// The floor is checked after both minus buttons, so a press at -0.48 gives -0.53,
			// which is clamped to -0.5.
			if (m_Hori < m_HoriMin) m_Hori = m_HoriMin;
			GUILayout.Button(m_Hori + (null == CoinGroup ? string.Empty : " (" + CoinGroup.name + ")"), GUILayout.Height(height));
			if (GUILayout.Button("+ 0.005", GUILayout.Height(height)))
				m_Hori += 0.005f;
			if (GUILayout.Button("+ 0.05", GUILayout.Height(height)))
				m_Hori += 0.05f;
			if (m_Hori > m_HoriMax) m_Hori = m_HoriMax;
			GUILayout.EndHorizontal();
			
			P_Draw_Common(height);

			// The comparison uses the value from before clamping, so clamping a loaded value also
			// triggers Apply.
			if (oHori != m_Hori && null != CoinGroup)
			{
				CoinGroup.Config.Horizontal = Value;
				CoinGroup.Apply(false, false, false);
			}
		}
	}
}
