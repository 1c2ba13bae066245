/*
 * Drives screen-space effects under the /FX_Screen object: six speed-line objects found by name
 * and switched on in a count set by level, and a pair of win effects spawned through FX_Mgr.playFX
 * at random spots. Attach must run first, because the speed-line methods read the array it fills
 * and the win effects are parented to the container it looks up.
 */
using FENRATRA;//Battle Common Script

using QUALARA;//Common Runtime Script
using UnityEngine;
using System;

namespace FENRATRA
{
	//管理战斗屏幕FX(UGUI)。
	// 不负责生命周期(除了build期Prefab)。
	public class FX_Screen
	{
		public const string PfbName = "FX_Screen";
		public const string GOName = "FX_Screen";
		public const string GODir = "/FX_Screen/";

		private const string GON_SpeedLine_Normal = "FX_suduxian01";
		private const string GON_SpeedLine_Advanced = "FX_suduxian02";
		private const string GON_SpeedLine = "FX_suduxian0";

		private static GameObject m_GO_SpeedLine_Normal;
		private static GameObject m_GO_SpeedLine_Advanced;
		private static GameObject[] m_GO_SpeedLines;
		private static Transform m_TF_Container;
		private static Transform m_TF_Win01;
		private static Transform m_TF_Win02;

		public static void Attach() {
			m_TF_Container = GO_QUALARA.Find("/FX_Screen");

			//查找常用fx
			if (null == m_GO_SpeedLines) {
				m_GO_SpeedLines = new GameObject[6];
				for (int i_cnt = 0; i_cnt < m_GO_SpeedLines.Length; ++i_cnt) {
					// Index 0 looks up "/FX_Screen/FX_suduxian01" and index 5 looks up
					// "/FX_Screen/FX_suduxian06".
					m_GO_SpeedLines[i_cnt] = GO_QUALARA.Find_GO(GODir+(GON_SpeedLine+(i_cnt+1)));
				}
			}
		}
		/// <summary>
		/// level is how many lines show: level 3 activates indices 0 to 2 and hides 3 to 5; zero or
		/// less hides all, six or more shows all. SetActive runs only when the state changes.
		/// </summary>
		public static void Disp_SpeedLine(int level)
		{
			for (int i_cnt = 0; i_cnt < m_GO_SpeedLines.Length; ++i_cnt) {
				if (i_cnt < level) {
					if (null != m_GO_SpeedLines[i_cnt] && !m_GO_SpeedLines[i_cnt].activeSelf) {
						m_GO_SpeedLines[i_cnt].SetActive(true);
					}					
				}
				else {
					if (null != m_GO_SpeedLines[i_cnt] && m_GO_SpeedLines[i_cnt].activeSelf) {
						m_GO_SpeedLines[i_cnt].SetActive(false);
					}
				}
			}
		}
		/// <summary>
		/// Unlike Disp_SpeedLine, this retries the lookup for null slots, so lines found late are
		/// cached and hidden.
		/// </summary>
		public static void Dis_SpeedLine_Disappear()
		{
			for (int i_cnt = 0; i_cnt < m_GO_SpeedLines.Length; ++i_cnt) {
				if (null != m_GO_SpeedLines[i_cnt]) {
					if (m_GO_SpeedLines[i_cnt].activeSelf) {
						m_GO_SpeedLines[i_cnt].SetActive(false);
					}
				}else{
					m_GO_SpeedLines[i_cnt] = GO_QUALARA.Find_GO(GODir+(GON_SpeedLine+(i_cnt+1)));
					if (null != m_GO_SpeedLines[i_cnt]) {
						m_GO_SpeedLines[i_cnt].SetActive(false);
					}
				}
			}
		}
		public static bool Disp_SpeedLine_Normal {
			get {
				if (null == m_GO_SpeedLine_Normal) {
					return false;
				}
				return m_GO_SpeedLine_Normal.activeSelf;
			}
			set {
				if (null != m_GO_SpeedLine_Normal) {
				}
			}
		}
		public static bool Disp_SpeedLine_Advanced {
			get {
				if (null == m_GO_SpeedLine_Advanced) {
					return false;
				}
				return m_GO_SpeedLine_Advanced.activeSelf;
			}
			set {
				if (null != m_GO_SpeedLine_Advanced) {
				}
			}
		}
		public static bool Disp_Win {
			get {
				return (null != m_TF_Win01 && null != m_TF_Win02);
			}
			set {
				// Setting true does nothing if both effects exist or in Shoot mode; setting false
				// destroys them only when both are present.
				if (value) {
					if (null != m_TF_Win01 && null != m_TF_Win02) {
						return;
					}
					if (Game_BCS.GameMode != Game_BCS.PlayMode.Shoot) {
                        // x lands in [-7.6, -4.6] for the left effect and [4.6, 7.6] for the
                        // right, y in [0, 1.72], with z fixed at -3.
                        m_TF_Win01 = FX_Mgr.playFX(null, "fx_win", m_TF_Container,
						  new Vector3(UnityEngine.Random.Range(-7.6f,-4.6f), UnityEngine.Random.Range(0.0f,1.72f), -3.0f));
						m_TF_Win02 = FX_Mgr.playFX(null, "fx_win02", m_TF_Container,
						  new Vector3(UnityEngine.Random.Range(4.6f,7.6f), UnityEngine.Random.Range(0.0f,1.72f), -3.0f));
					}
				}else {
					if (null != m_TF_Win01 && null != m_TF_Win02) {
						GO_QUALARA.Destroy(m_TF_Win01);
						GO_QUALARA.Destroy(m_TF_Win02);
						m_TF_Win01 = null;
						m_TF_Win02 = null;
					}
				}
			}
		}
	}
}
