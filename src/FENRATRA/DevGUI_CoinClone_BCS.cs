/*
 * A debug window panel for editing two settings of a Bonus_CoinGroup_BCS, CloneCount and
 * CloneSpace. Assigning CoinGroup loads both values into static fields. Each draw adjusts those
 * fields with buttons and clamps them. If a group is set and either value changed, the draw writes
 * them into the group's Config and calls Apply.
 */
using UnityEngine;

namespace FENRATRA
{
	public class DevGUI_CoinClone_BCS : DevGUIBase_BCS
	{
		public override string Name { get { return "金币-复制"; } }
			
		/// <summary>
		/// Static, so the edited values are shared by every instance of this window and survive
		/// until CoinGroup is reassigned.
		/// </summary>
		private static int m_Count = 0;
		public static int Value { get { return m_Count; } }

		public const float Default_Space = 0.08f;
		private static float m_Space;
		public static float Space { get { return m_Space; } }
		
		private static Bonus_CoinGroup_BCS m_CoinGroup;
		public static Bonus_CoinGroup_BCS CoinGroup
		{
			get { return m_CoinGroup; }
			set
			{
				// Reassigning the same group returns early, so values edited in the window are
				// kept rather than reloaded.
				if (value == m_CoinGroup)
					return;

				m_CoinGroup = value;
				if (null == value)
				{
					// With no group both fields drop to zero; the next draw lifts the space back
					// up to Default_Space.
					m_Count = 0;
					m_Space = 0;
				}
				else
				{
					m_Count = value.CloneCount;
					m_Space = value.CloneSpace;
				}
				Debug_BCS.Log("set CoinGroup: " + (null == value ? string.Empty : value.name));
			}
		}

		private int m_CountMin = 0;
		private int m_CountMax = 5;
		protected override void P_drawWnd(int p_id)
		{
			int oCount = m_Count;
			float oSpace = m_Space;

			var height = Screen.height / 6;
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("- 1", GUILayout.Height(height)))
				--m_Count;
			if (m_Count < m_CountMin) m_Count = m_CountMin;
			GUILayout.Button(m_Count + (null == CoinGroup ? string.Empty : " (" + CoinGroup.name + ")"), GUILayout.Height(height));
			if (GUILayout.Button("+ 1", GUILayout.Height(height)))
				++m_Count;
			if (m_Count > m_CountMax) m_Count = m_CountMax;

			if (GUILayout.Button("- 0.01", GUILayout.Height(height)))
				m_Space -= 0.01f;
			// Default_Space is the floor, so spacing stays in 0.08..0.5, while the count stays in
			// 0..5.
			if (m_Space < Default_Space) m_Space = Default_Space;
			GUILayout.Button(m_Space + (null == CoinGroup ? string.Empty : " (" + CoinGroup.name + ")"), GUILayout.Height(height));
			if (GUILayout.Button("+ 0.01", GUILayout.Height(height)))
				m_Space += 0.01f;
			if (m_Space > 0.5f) m_Space = 0.5f;
			GUILayout.EndHorizontal();
			
			P_Draw_Common(height);

			// oCount and oSpace are taken before clamping, so a clamped loaded value also counts
			// as a change and is applied; for example, a loaded count of 7 becomes 5.
			if ((oCount != m_Count || oSpace != m_Space) && null != CoinGroup)
			{
				CoinGroup.Config.CloneCount = Value;
				CoinGroup.Config.CloneSpace = Space;
				CoinGroup.Apply(false, false, false);
			}
		}
	}
}
