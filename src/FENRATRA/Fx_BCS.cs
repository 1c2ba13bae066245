/*
 * Points shield-effect particle materials at textures in two ways. FxGRT_BCS loads one atlas
 * texture and its area map in Init, then adjustUV_Shield sets that atlas as the main texture on
 * children named "1", "2" and "3" and remaps a copy of each renderer's mesh UVs into the named
 * area. FxTexMgr_BCS instead loads separate main and noise textures by name for children named
 * "dun01". Init must run before adjustUV_Shield, which reads both fields Cleanup resets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using FENRATRA;//Battle Common Script

using QUALARA;//Common Runtime Script
using FUI;//Future UI


namespace FENRATRA
{
    //UI_TA(目的：Shader调用贴图作为无缝UV)。
	public class FxGRT_BCS
	{
		private static FUI_Map m_Map;
		private static Texture2D m_T2D;

		public static void Init() {
			m_T2D = T2D_QUALARA.Load_fromResources_inPkg("BCS/Texture/fx/fx_grt");
			m_Map = new FUI_Map();
			TA_BCS.Load("BCS/Texture/fx_grt", m_Map);
		}
		private static void P_adjustUV_PT(Transform p_tf, string p_name) {
			P_adjustUV_PT(p_tf, p_name, null, null);
		}
		private static void P_adjustUV_PT(Transform p_tf, string p_name_main, string p_id_noise, string p_name_noise) {
			ParticleSystem t_ps = p_tf.GetComponent<ParticleSystem>();
			if (null == t_ps) {
				return;
			}
			ParticleSystemRenderer t_rend = t_ps.GetComponent<ParticleSystemRenderer>();
			if (null == t_rend) {
				return;
			}

			// sharedMaterial is the material asset shared by every renderer that uses it, so this
			// change reaches all of them.
			t_rend.sharedMaterial.mainTexture = m_T2D;
			P_adjustUV(t_rend, p_name_main, false);
			// A null or empty noise id stops after the main UVs.
			if (null == p_id_noise) {
				return;
			}
			if (p_id_noise.Length==0) {
				return;
			}

			t_rend.sharedMaterial.SetTexture(p_id_noise, m_T2D);
			P_adjustUV(t_rend, p_name_noise, true);
		}
		//由"TexturePackerImporter"的UV为'左上角'标准坐标(x,y,width,height),
		//转换为Unity的UV为'左下角'标准坐标(x,y,width,height)。
		private static void P_adjustUV(ParticleSystemRenderer p_rend, string p_name, bool p_uv2) {
			// Names absent from the map leave the mesh untouched.
			if (!m_Map.Dict.ContainsKey(p_name)) {
				return;
			}
			
			FUI_Area t_area = m_Map.Dict[p_name];
			Rect t_uv = t_area.UV.Raw;

			// The mesh is copied so edits reach only this renderer; each call makes a new copy.
			Mesh t_mesh = null == p_rend.mesh ? null : (Mesh)UnityEngine.Object.Instantiate(p_rend.mesh);
			p_rend.mesh = t_mesh;

			if (null == t_mesh) {
				Debug_BCS.LogError("mesh not found: "+p_rend.name);
				return;
			}

			Vector2[] uvs = t_mesh.uv.Clone() as Vector2[];
			float t_tex_width = m_T2D.width;
			float t_tex_height = m_T2D.height;			
			float xx = t_uv.width/t_tex_width;
			float yy = t_uv.height/t_tex_height;		
			float xx_begin = t_uv.x/t_tex_width;
			// Example: a 512x512 atlas with an area at x 128, y 0, width 64, height 128 gives u
			// from 0.25 to 0.375 and v from 0.75 to 1.0, the top strip.
			float yy_begin = 1.0f-t_uv.y/t_tex_height - yy; 
			for (int i=0; i<uvs.Length; ++i) {
				uvs[i].x = uvs[i].x*xx + xx_begin;
				uvs[i].y = uvs[i].y*yy + yy_begin;
			}
			if (p_uv2) {
				t_mesh.uv1 = uvs;
			}else {
				t_mesh.uv = uvs;
			}
		}


		public static void adjustUV_Shield(Transform p_tf2) {
			GO_QUALARA.Traversal_TF(p_tf2, (Transform p_tf)=>{
				var t_name = p_tf.name.ToLower();
				switch (t_name) {
					case "1":
					P_adjustUV_PT(p_tf, "ef_circle_23");
					break;
					case "2":
					P_adjustUV_PT(p_tf, "quanquan2");
					break;
					case "3":
					P_adjustUV_PT(p_tf, "quanquan2");
					break;
				}

				return true;
			});
		}

		public static void Cleanup() {
			m_Map = null;
			m_T2D = null;
		}
	}

	public class FxTexMgr_BCS
	{
		private static Dictionary<string, Texture2D> m_Dict_T2D = new Dictionary<string, Texture2D>();
		public static void LoadT2D_Shield(Transform p_tf2) {
			GO_QUALARA.Traversal_TF(p_tf2, (Transform p_tf)=>{
				// Lowercasing makes the match case-insensitive, so a node named "Dun01" also gets
				// textures.
				var t_name = p_tf.name.ToLower();
				switch (t_name) {
					case "dun01":
					P_loadT2D(p_tf, "wenli_00046", "_NoiseTex", "wenli01");
					break;
				}

				return true;
			});
		}
		private static void P_loadT2D(Transform p_tf, string p_name_main, string p_id_noise, string p_name_noise) {
			ParticleSystem t_ps = p_tf.GetComponent<ParticleSystem>();
			if (null == t_ps) {
				return;
			}
			ParticleSystemRenderer t_rend = t_ps.GetComponent<ParticleSystemRenderer>();
			if (null == t_rend) {
				return;
			}

			// Both textures load from "BCS/Texture/fx/item/" plus the name.
			t_rend.sharedMaterial.mainTexture = P_loadT2D(p_name_main);
			if (null == p_id_noise) {
				return;
			}
			if (p_id_noise.Length==0) {
				return;
			}
			t_rend.sharedMaterial.SetTexture(p_id_noise, P_loadT2D(p_name_noise));
		}
		private static Texture2D P_loadT2D(string p_name) {
			return T2D_QUALARA.Load_fromResources_inPkg("BCS/Texture/fx/item/"+p_name);
		}

		public static void Cleanup() {
			m_Dict_T2D.Clear();
		}
	}
}
