/*
 * A debug window panel that edits a static scale factor in steps of 0.05 or 0.005, clamped to
 * 0.5..2.05. When the value changes, the panel applies it evenly on all three axes to
 * Car_FENRATRA.User's localScale.
 */
using UnityEngine;

namespace FENRATRA
{
	public class DevGUI_Scale_BCS : DevGUIBase_BCS
	{
		public override string Name { get { return "角色比例"; } }

		private static float m_Scale = 1f;
		public static float Value { get { return m_Scale; } set { m_Scale = value; } }

		private float m_ScaleMin = 0.5f;
		private float m_ScaleMax = 2.05f;
		protected override void P_drawWnd(int p_id)
		{
			float oScale = m_Scale;

			var height = Screen.height / 6;
			// One options array is built per draw and shared by all five buttons.
			var opt = new GUILayoutOption[] { GUILayout.Height(height) };
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("- 0.05", opt))
				m_Scale -= 0.05f;
			if (GUILayout.Button("- 0.005", opt))
				m_Scale -= 0.005f;
			if (m_Scale < m_ScaleMin) m_Scale = m_ScaleMin;
			GUILayout.Button(m_Scale + string.Empty, opt);
			if (GUILayout.Button("+ 0.005", opt))
				m_Scale += 0.005f;
			if (GUILayout.Button("+ 0.05", opt))
				m_Scale += 0.05f;
			if (m_Scale > m_ScaleMax) m_Scale = m_ScaleMax;
			GUILayout.EndHorizontal();
			
			// A value assigned through the Value setter reaches the transform only after a later
			// draw changes the value.
			if (oScale != m_Scale && null != Car_FENRATRA.User)
				Car_FENRATRA.User.transform.localScale = new Vector3(m_Scale, m_Scale, m_Scale);
			P_Draw_Common(height);
		}
	}
}
