using UnityEngine;
using System.Collections.Generic;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// A line of coins on the course. Its clones are copies of the line set side by side, kept under
	/// Bonus_CoinMgr_BCS.TF_Container_Cloned/&lt;group name&gt;/.
	/// </summary>
	public class Bonus_CoinGroup_BCS : MonoBehaviour
	{
		public class ConfigData
		{
			public int		CloneCount;
			public float	CloneSpace = DevGUI_CoinClone_BCS.Default_Space;
			public float	Vertical;
			public float	Horizontal;
			// An ignored group gets no coins and no clones.
			public bool		Ignore;
			// Clones go to the left (-x) instead of the right.
			public bool		Reverse;
		}

		// Coin layouts: FENRATRA/Config/Common/Bonus/Coin/<id>.xml, <root><coin x="" y="" z=""/>...</root>.
		public const string Dir_Layout = "FENRATRA/Config/Common/Bonus/Coin/";
		public const string Dir_Prefab = "FENRATRA/Prefab/Bonus/";

		public ConfigData Config = new ConfigData();
		public int		CloneCount	{ get { return Config.CloneCount; } }
		public float	CloneSpace	{ get { return Config.CloneSpace; } }
		public float	Horizontal	{ get { return Config.Horizontal; } }
		public Vector3	Center		{ get; private set; }
		public float	Radius		{ get; private set; }

		// Coin positions local to the group, from the layout.
		List<Vector3>	m_List_Pos = new List<Vector3>();
		Transform		m_TF_Cloned;

		/// <summary>
		/// The first group also makes the clone container and the hidden coin template beside p_parent.
		/// </summary>
		public static Bonus_CoinGroup_BCS Create(string p_name, Transform p_parent){
			if(null == Bonus_CoinMgr_BCS.TF_Container_Cloned)
				Bonus_CoinMgr_BCS.TF_Container_Cloned = GO_QUALARA.New("Bonus_Coin_Cloned", p_parent.parent);
			if(null == Bonus_CoinMgr_BCS.GO_Template){
				var tf = GO_QUALARA.Load_fromPrefab(Dir_Prefab, "coin");
				tf.parent = p_parent.parent;
				tf.gameObject.SetActive(false);
				Bonus_CoinMgr_BCS.GO_Template = tf.gameObject;
			}
			return GO_QUALARA.New(p_name, p_parent).gameObject.AddComponent<Bonus_CoinGroup_BCS>();
		}

		public void Load(string p_id){
			m_List_Pos.Clear();
			var xn = new XmlReader_QUALARA().Load_FromResources(Dir_Layout + p_id).children().children("coin");
			for(var i=0;i<xn.length();++i){
				var c = xn.eq(i);
				m_List_Pos.Add(new Vector3(c.attr_Float("x"), c.attr_Float("y"), c.attr_Float("z")));
			}
		}

		/// <summary>
		/// Rebuilds the clones and moves the line by Horizontal (x) and Vertical (y).
		/// p_init: first apply after Load, builds the line's own coins (later applies only move them).
		/// Every caller passes false for p_clear and p_log, which are not read.
		/// </summary>
		public void Apply(bool p_clear, bool p_init, bool p_log){
			if(null == m_TF_Cloned)
				m_TF_Cloned = GO_QUALARA.New(name, Bonus_CoinMgr_BCS.TF_Container_Cloned);
			GO_QUALARA.destroyChildren(m_TF_Cloned);
			Bonus_CoinMgr_BCS.Dirty_Cloned = true;
			if(p_init)
				GO_QUALARA.destroyChildren(transform);

			if(p_init && !Config.Ignore)
				P_Create_Coins();
			transform.localPosition = new Vector3(Config.Horizontal, Config.Vertical, 0f);
			P_Measure();

			m_TF_Cloned.position = transform.position;
			var side = Config.Reverse ? -1f : 1f;
			for(var i=0;!Config.Ignore && i<Config.CloneCount;++i){
				var cg = GO_QUALARA.New(name + "_" + (i + 1), m_TF_Cloned).gameObject.AddComponent<Bonus_CoinGroup_BCS>();
				cg.transform.localPosition = new Vector3(side * Config.CloneSpace * (i + 1), 0f, 0f);
				cg.m_List_Pos = m_List_Pos;
				cg.P_Create_Coins();
				cg.P_Measure();
			}
		}

		void P_Create_Coins(){
			for(var i=0;i<m_List_Pos.Count;++i){
				var go = (GameObject)Object.Instantiate(Bonus_CoinMgr_BCS.GO_Template);
				go.SetActive(true);
				go.transform.parent = transform;
				go.transform.localPosition = m_List_Pos[i];
			}
		}

		// Center: the middle of the coins; Radius: the farthest coin from it.
		void P_Measure(){
			var c = Vector3.zero;
			foreach(var p in m_List_Pos)
				c += p;
			if(0 < m_List_Pos.Count)
				c /= m_List_Pos.Count;
			Radius = 0f;
			foreach(var p in m_List_Pos)
				Radius = Mathf.Max(Radius, (p - c).magnitude);
			Center = transform.position + c;
		}
	}	// end of class
}	// end of namespace
