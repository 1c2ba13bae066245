/*
 * Loads named effect prefabs from one folder, parents each to a caller's transform at a local
 * position, and destroys them; replayFX and stopFX toggle an effect that already exists. Replay
 * activates the root and walks the hierarchy with Traversal_TF, restarting each particle system
 * and re-enabling trail and mesh renderers on nodes that have no particle system. Stop deactivates
 * the root and disables those renderers, leaving particle systems for the next replay to restart.
 */
using FENRATRA;//Battle Common Script

using QUALARA;//Common Runtime Script
using UnityEngine;
using System.Collections.Generic;
using System;

namespace FENRATRA
{
	//管理战斗FX，不负责生命周期
	public class FX_Mgr
	{
		public const string PfbName = "FX";
		public const string PfbDir = "FX/";
		public const string GOName = "FX";
		public const string GOPath = "/FX/";

		public static Vector3 fx_levelup = new Vector3(-1.12f, 0.5f, 6f);
		public static Vector3 fx_levelupMain = new Vector3(0.0f, 1.27f, 0.0f);
		public const float fx_levelTime = 2f;

		public class Pool
		{
			public Queue<Transform> Unused = new Queue<Transform>();
			public Dictionary<int, Transform> Using = new Dictionary<int, Transform>();
		}

		private static Dictionary<string, Pool> Dict_All = new Dictionary<string, Pool>();

		/// <summary>
		/// Returns null when the prefab load yields null, and a null p_script adds no component.
		/// Assigning parent keeps the world pose, so the local position is then set explicitly.
		/// </summary>
		public static Transform playFX(Type p_script, string p_name, Transform p_tf, Vector3 p_pos)
		{
			var t = GO_QUALARA.Load_fromPrefab("BCS/Prefab/FX/", p_name);
			if (null == t) {
				return null;
			}
			if (null != p_script) {
				t.gameObject.AddComponent(p_script);
			}
			t.parent = p_tf;
			t.localPosition = p_pos;

			// Only these names get their local rotation reset to match the parent; any other
			// effect keeps the world rotation it had before reparenting.
			if (p_name == "fx_item_acceler"
				|| p_name == "fx_item_stealth"
				|| p_name == "fx_item_missile"
				|| p_name == "fx_skid"
                || p_name == "fx_item_missile_SuperBlackCat"
                || p_name == "fx_item_acceler_skid") {
				t.localRotation = Quaternion.identity;
			}

			return t;
		}
		public static void stopFX(string p_type, Transform p_tf)
		{
			GO_QUALARA.Destroy(p_tf);
		}
		private static Pool takePool(string p_type)
		{
			Pool pool; 
			// A null type shares the pool stored under the empty-string key; a pool is created on
			// first request and reused after that.
			var type = (null==p_type)?(string.Empty):(p_type);
			if (!Dict_All.ContainsKey(type)) {
				pool = new Pool();
				Dict_All[type] = pool;
			}
			pool = Dict_All[type];
			return pool;
		}

		public static void Cleanup()
		{
		}

		public static void replayFX(Transform p_tf) {
			P_replayFX(p_tf, Vector3.zero, false);
		}
		public static void replayFX(Transform p_tf, Vector3 p_pos) {
			P_replayFX(p_tf, p_pos, true);
		}
		private static bool P_replayFX_PS(Transform p_tf) {
			ParticleSystem t_ps = p_tf.GetComponent<ParticleSystem>();
			if (null == t_ps) {
				return false;
			}

			// 不能使用"t_ps.enabled = false;"，否则粒子系统将失效。
			if (t_ps.isPlaying) {		
				// Play(false) restarts only this node's system, since the traversal reaches child
				// systems on its own.
				t_ps.Stop(false);
			}
			t_ps.Play(false);

			return true;
		}
		private static void P_enableTR(Transform p_tf, bool p_flag) {
			TrailRenderer t_tr = p_tf.GetComponent<TrailRenderer>();
			if (null == t_tr) {
				return;
			}
			t_tr.enabled = p_flag;
		}
		private static void P_enableMR(Transform p_tf, bool p_flag) {
			MeshRenderer t_mr = p_tf.GetComponent<MeshRenderer>();
			if (null == t_mr) {
				return;
			}
			t_mr.enabled = p_flag;
		}
		private static void P_replayFX(Transform p_tf, Vector3 p_pos, bool p_enable_pos) {
			p_tf.gameObject.SetActive(true);
			GO_QUALARA.Traversal_TF(p_tf, (Transform p_tf2) => {
				if (P_replayFX_PS(p_tf2)) {
					return true;
				}
				P_enableTR(p_tf2, true);
				P_enableMR(p_tf2, true);
				return true;
			});

			if (p_enable_pos) {	
				p_tf.localPosition = p_pos;
			}
		}
		public static void stopFX(Transform p_tf) {
			p_tf.gameObject.SetActive(false);
			GO_QUALARA.Traversal_TF(p_tf, (Transform p_tf2) => {
				P_enableTR(p_tf2, false);
				P_enableMR(p_tf2, false);
				return true;
			});
		}
	}
}
