namespace FENRATRA
{
	/// <summary>
	/// The player: owned characters, money and unlocks, story progress and the selected skill.
	/// </summary>
	public class Player_BCS
	{
		public static Player_BCS me = new Player_BCS();

		public class RoleData
		{
			/// <summary>Owned: the character can be selected.</summary>
			public bool Usable;
		}

		public class PlayerData
		{
			/// <summary>Index of the selected character; 3 is the black cat.</summary>
			public int Selected;
			public int Gold;
			public int Jade;
			/// <summary>All jade spent so far.</summary>
			public int JadeSpend;
			public int Unlock_Free;
			public int Unlock_Story;

			// First-charge-double flag per gold grade: 0 until the grade's first purchase.
			private int[] m_Ary_FCD_Gold = new int[AndroidStatic.getRechargeCount_Gold()];

			public int getFCD_Gold(int p_grade) { return m_Ary_FCD_Gold[p_grade]; }
			public void setFCD_Gold(int p_grade, int p_val) { m_Ary_FCD_Gold[p_grade] = p_val; }
		}

		public class RecordData
		{
			/// <summary>Unlock flag per story chapter; chapter 1 is open from the start.</summary>
			public bool[] Ary_Chapter = { true, false, false, false };

			/// <summary>The highest unlocked chapter, 1-based.</summary>
			public int Chapter_getMaxUnlocked()
			{
				int max = 0;
				for (int i = 0; i < Ary_Chapter.Length; i++)
				{
					if (Ary_Chapter[i]) max = i + 1;
				}
				return max;
			}
		}

		/// <summary>The seven characters, cha001..cha007; the first is owned from the start.</summary>
		public RoleData[] Role = new RoleData[7];
		public PlayerData Data = new PlayerData();
		public RecordData Record = new RecordData();

		/// <summary>The selected character's skill; Skill_Add is its bonus in percent.</summary>
		public SkillType_BCS Skill_Type;
		public int Skill_Add;

		public Player_BCS()
		{
			for (int i = 0; i < Role.Length; i++) Role[i] = new RoleData();
			Role[0].Usable = true;
		}
	}
}
