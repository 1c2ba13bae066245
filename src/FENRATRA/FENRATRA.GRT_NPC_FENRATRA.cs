using System.Collections.Generic;
using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// The obstacle cars' counterpart of GRT_Car_BCS: bakes the texture of every obstacle model
	/// (npc+N:D3 for N in GameCfg Model_Min..Model_Max) and the shared wheel texture into one sheet
	/// of square cells, and remaps each obstacle mesh's UVs into its cell.
	/// </summary>
	public class GRT_NPC_FENRATRA
	{
		private const string Dir_T2D = "FENRATRA/Texture/npc/";
		private const string Name_Wheel = "npc_wheel";

		private static Dictionary<string, int> m_Dict_UV = new Dictionary<string, int>();
		private static Dictionary<Mesh, bool> m_Dict_OK = new Dictionary<Mesh, bool>();
		private static List<GameObject> m_List_GO = new List<GameObject>();
		private static Material m_Mtrl_NPC = null;
		/// <summary>Cells per side of the sheet.</summary>
		private static int m_Split;

		public static void Init()
		{
			List<string> list = new List<string>();
			for (int i = GameCfg_FENRATRA.Npc.Config.Model_Min; i <= GameCfg_FENRATRA.Npc.Config.Model_Max; ++i) {
				list.Add("npc" + i.ToString("D3"));
			}
			list.Add(Name_Wheel);
			m_Dict_UV.Clear();
			m_Dict_OK.Clear();
			for (int i = 0; i < list.Count; ++i) {
				m_Dict_UV.Add(list[i], i);
			}
			// The smallest power of two whose square holds every texture: 3 models and the wheel
			// give 2, so four cells.
			m_Split = 1;
			while (m_Split * m_Split < list.Count) {
				m_Split *= 2;
			}
			int texSize;
			switch (Requirement_BCS.Level) {
			case Requirement_BCS.HwLevel.High:
				texSize = 1024;
				break;
			case Requirement_BCS.HwLevel.Medium:
				texSize = 512;
				break;
			default:
				texSize = 256;
				break;
			}
			RenderTexture rt = new RenderTexture(texSize, texSize, 16, RenderTextureFormat.ARGB32);
			P_Term();
			GRT.Attach();
			GRT.Cam.targetTexture = rt;
			// One world unit is one pixel, as for the car sheet.
			GRT.Cam.orthographicSize = texSize / 2;
			GRT.Cam.transform.localPosition = new Vector3(0f, 0f, -100f);
			int cell = texSize / m_Split;
			for (int k = 0; k < list.Count; ++k) {
				GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
				go.name = "npc_tex_" + k;
				go.layer = Sys.Env.Layer.GRT;
				QUALARA.GO_QUALARA.Destroy(go.GetComponent<Collider>());
				Material mtrl = new Material(Shader.Find("Unlit/Texture"));
				mtrl.mainTexture = QUALARA.T2D_QUALARA.Load_fromResources_inPkg(Dir_T2D + list[k]);
				go.renderer.material = mtrl;
				// Cells fill the sheet row by row from the top left.
				go.transform.localScale = new Vector3(cell, cell, 1f);
				go.transform.localPosition = new Vector3(-texSize / 2 + cell / 2 + (k % m_Split) * cell, texSize / 2 - cell / 2 - (k / m_Split) * cell, 0f);
				m_List_GO.Add(go);
			}
			GRT.Cam.Render();
			GRT.Cam.enabled = true;
			Texture2D t2d = QUALARA.Graphic_QUALARA.RT_2_Texture2D(rt, true, TextureFormat.ARGB32, true);
			m_Mtrl_NPC = new Material(Shader.Find("Unlit/Texture"));
			m_Mtrl_NPC.mainTexture = t2d;
		}

		public static void End()
		{
			GRT.Cam.enabled = false;
			GRT.Cam.targetTexture = null;
			for (int i = 0; i < m_List_GO.Count; ++i) {
				QUALARA.GO_QUALARA.Destroy(m_List_GO[i].renderer.material);
				QUALARA.GO_QUALARA.Destroy(m_List_GO[i]);
			}
			m_List_GO.Clear();
		}

		/// <summary>
		/// Gives the node the sheet's material and moves its mesh's UVs into the model's cell, or
		/// the wheel cell when p_wheel is set. Each mesh is moved once.
		/// </summary>
		public static void AdjustUV(Transform p_tf, string p_modelName, bool p_wheel)
		{
			p_tf.renderer.sharedMaterial = m_Mtrl_NPC;
			Mesh mesh = QUALARA.GO_QUALARA.getMesh(p_tf);
			if (null == mesh) {
				mesh = QUALARA.GO_QUALARA.getSkinnedMesh(p_tf);
			}
			if (null == mesh) {
				Debug_BCS.LogError("mesh not found: " + p_modelName + "/" + p_tf.name);
				return;
			}
			if (m_Dict_OK.ContainsKey(mesh)) {
				return;
			}
			int idx = m_Dict_UV[p_wheel ? Name_Wheel : p_modelName];
			float size = 1f / m_Split;
			// UV rows count from the bottom, sheet rows from the top.
			Vector2 ofs = new Vector2((idx % m_Split) * size, (m_Split - 1 - idx / m_Split) * size);
			Vector2[] uvs = (Vector2[])mesh.uv.Clone();
			for (int i = 0; i < uvs.Length; ++i) {
				uvs[i] = uvs[i] * size + ofs;
			}
			mesh.uv = uvs;
			m_Dict_OK.Add(mesh, true);
		}

		// Destroys the previous sheet texture.
		private static void P_Term()
		{
			if (null != m_Mtrl_NPC) {
				QUALARA.GO_QUALARA.Destroy(m_Mtrl_NPC.mainTexture);
			}
			m_Mtrl_NPC = null;
		}
	}
}
