/*
 * Manages coin groups under the "/Bonus/Bonus_Coin/" node. Load builds one group from an XML node,
 * adds the manager component on first use and marks the clone list stale. Ary_Group caches the
 * child groups once, while Ary_Cloned rebuilds from the clone container whenever Dirty_Cloned is
 * set. Each frame, with the dev GUI on, Update passes the nearby group to two dev GUI panels, and
 * Cleanup tears everything down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using QUALARA;

namespace FENRATRA
{
	public class Bonus_CoinMgr_BCS : MonoBehaviour
	{
		public static Bonus_CoinMgr_BCS	Instance { get; set; }
		public static Transform			TF_Container_Cloned { get; set; }
		public static bool				Dirty_Cloned { get; set; }
		public static GameObject GO_Template   { get; set; }
		
		Bonus_CoinGroup_BCS[] m_Ary_Group;
		Bonus_CoinGroup_BCS[] m_Ary_Cloned;

		public Bonus_CoinGroup_BCS[] Ary_Group{
			get{
				if(null != m_Ary_Group)
					return m_Ary_Group;
				
				var idx = 0;
				// The array is built once from the direct children, in child order, and a child
				// added later is not included until Term clears the cache.
				m_Ary_Group = new Bonus_CoinGroup_BCS[transform.childCount];
				foreach(Transform tf in transform){
					try{
						m_Ary_Group[idx] = tf.GetComponent<Bonus_CoinGroup_BCS>();
					}catch(Exception){
					}
					++idx;
				}
				return m_Ary_Group;
			}
		}
		
		public Bonus_CoinGroup_BCS[] Ary_Cloned{
			get{
				if(null == TF_Container_Cloned)
					return null;
				if(null != m_Ary_Cloned && !Dirty_Cloned){
					return m_Ary_Cloned;
				}
				
				Dirty_Cloned = false;
				var lst = new List<Bonus_CoinGroup_BCS>();
				// Clones sit two levels down: container, then a node per group, then each clone.
				foreach(Transform tfGroup in TF_Container_Cloned){
					foreach(Transform tfClone in tfGroup)
						lst.Add(tfClone.GetComponent<Bonus_CoinGroup_BCS>());
				}
				m_Ary_Cloned = lst.ToArray();
				return m_Ary_Cloned;
			}
		}

		void Update(){
			Bonus_CoinGroup_BCS candidate = null;
			if(DevGUI_BCS.Enabled && null != Car_FENRATRA.User){
				foreach(var cg in Ary_Group){
					// This is the distance to the group's edge. For example, a center 50 units
					// away with radius 35 gives 15, which is under 20, so that group wins. The
					// first match in child order is taken.
					var dist = (cg.Center - Car_FENRATRA.User.transform.position).magnitude - cg.Radius;
					if(20 > dist){
						candidate = cg;
						break;
					}
				}
			}
			if(null != candidate){
				DevGUI_CoinHori_BCS.CoinGroup = candidate;
				DevGUI_CoinClone_BCS.CoinGroup = candidate;
				return;
			}
			DevGUI_CoinHori_BCS.CoinGroup = null;
			DevGUI_CoinClone_BCS.CoinGroup = null;
		}
		
		public static Bonus_CoinGroup_BCS Load(iXmlNode_QUALARA p_xn){
			var tfPrnt = GO_QUALARA.Find("/Bonus/Bonus_Coin/");
			if(null == Instance)
				Instance = tfPrnt.gameObject.AddComponent<Bonus_CoinMgr_BCS>();

			var name = p_xn.attr("name");
			var cg = Bonus_CoinGroup_BCS.Create(name, tfPrnt);
			// P_Load runs for each child tag with the new group as user data, and unmatched tags
			// are skipped.
			p_xn.traversalChildren(P_Load, cg);
			cg.Apply(false, true, false);

			Dirty_Cloned = true;
			return cg;
		}
		
		static bool P_Load(iXmlNode_QUALARA p_xn, string p_name, object p_ud){
			var cg = (Bonus_CoinGroup_BCS)p_ud;
			
			switch(p_name){
			case "clone-number":
				cg.Config.CloneCount = Xml_QUALARA.parseText_Int(p_xn);
				break;
			case "clone-space":
				cg.Config.CloneSpace = Xml_QUALARA.parseText_Float(p_xn);
				break;
			case "offset":
				cg.Config.Vertical = Xml_QUALARA.parseText_Float(p_xn);
				break;
			case "horizontal":
				cg.Config.Horizontal = Xml_QUALARA.parseText_Float(p_xn);
				break;
			case "ignore":
				cg.Config.Ignore = Xml_QUALARA.parseText_Bool(p_xn);
				break;
			case "reverse":
				cg.Config.Reverse = Xml_QUALARA.parseText_Bool(p_xn);
				break;
			case "id":
				cg.Load(p_xn.text());
				break;
			}
			
			return true;
		}
		
		void Term(){
			if(null != m_Ary_Cloned){
				for(var k=0;k<m_Ary_Cloned.Length;++k){
					if(null == m_Ary_Cloned[k])
						continue;
					GO_QUALARA.Destroy(m_Ary_Cloned[k].gameObject);
					m_Ary_Cloned[k] = null;
				}
			}
			m_Ary_Cloned = null;
			// Reading the property rebuilds the cache if it is null, so groups are still collected
			// from the children before they are destroyed.
			if(null != Ary_Group){
				for(var k=0;k<m_Ary_Group.Length;++k){
					if(null == m_Ary_Group[k])
						continue;
					GO_QUALARA.Destroy(m_Ary_Group[k].gameObject);
					m_Ary_Group[k] = null;
				}
			}
			m_Ary_Group = null;
		}

		public static void Cleanup(){
			if(null != Instance){
				Instance.Term();
				// Clearing Instance makes the next Load add a fresh manager component.
				Instance = null;
			}
			if(null != TF_Container_Cloned){
				GO_QUALARA.Destroy(TF_Container_Cloned);
				TF_Container_Cloned = null;
			}
			if(null != GO_Template){
				GO_QUALARA.Destroy(GO_Template);
				GO_Template = null;
			}
		}
	}	// end of class
}	// end of namespace
