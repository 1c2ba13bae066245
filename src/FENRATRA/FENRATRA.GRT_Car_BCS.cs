/*
 * Builds one texture atlas from the character textures of every AI car model plus the player's
 * selected car, and rewrites car mesh UVs to sample from it. Init gives each distinct model an
 * atlas cell, lays out one textured quad per cell in front of the GRT camera, renders once and
 * keeps the result in a shared material. End removes those quads. AdjustUV then moves each mesh's
 * UVs into its model's cell. E_endAdjustUV clears the record of meshes already remapped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENRATRA
{
	public class GRT_Car_BCS
	{
		private const int SPLIT_HORI = 2;
		private const int SPLIT_VERT = 4;

		/// <summary>
		/// m_Dict_UV maps a model name to its atlas cell index, and m_Dict_OK holds the names of
		/// transforms whose meshes are already remapped.
		/// </summary>
		private static Dictionary<string, int> m_Dict_UV = new Dictionary<string, int>();
		private static Dictionary<string, bool> m_Dict_OK = new Dictionary<string, bool>();
		private static List<GameObject> m_List_GO = new List<GameObject>();

		private static Material m_Mtrl_Car = null;

		public static Texture2D T2D
		{
			get { return (null != m_Mtrl_Car) ? (m_Mtrl_Car.mainTexture as Texture2D) : null; }
		}

		/// <summary>
		/// Destroys the previous atlas texture, and Init calls this before rendering a new one.
		/// </summary>
		public static void Term()
		{
			if (null != m_Mtrl_Car)
			{
				QUALARA.GO_QUALARA.Destroy(m_Mtrl_Car.mainTexture);
			}
			m_Mtrl_Car = null;
		}

		public static void Init(Value_BCS.AiCarData[] p_ary)
		{
			List<string> list = new List<string>();
			Dictionary<int, string> dict = new Dictionary<int, string>();
			for (int i = 0; i < p_ary.Length; i++)
			{
				list.Add(p_ary[i].Model);
			}
			// The player's selected car is added last, so it gets a cell even when no AI car uses
			// it.
			list.Add(Chara_BCS.getArtName_DesignOrder(Player_BCS.me.Data.Selected));
			for (int j = 0; j < list.Count; j++)
			{
				int order = Chara_BCS.ArtName2ArtOrder(list[j]);
				// Models sharing an art order share one cell, and the first name seen keeps it.
				if (!dict.ContainsKey(order))
				{
					dict.Add(order, list[j]);
				}
			}
			list.Clear();
			m_Dict_UV.Clear();
			m_Dict_OK.Clear();
			foreach (KeyValuePair<int, string> item in dict)
			{
				// A cell index is the position in the rebuilt list, so the quad built for index k
				// at the loop below is the cell AdjustUV maps to.
				m_Dict_UV.Add(item.Value, list.Count);
				list.Add(item.Key + string.Empty);
			}
			int texSize;
			switch (Requirement_BCS.Level)
			{
			case Requirement_BCS.HwLevel.High:
				texSize = 2048;
				break;
			case Requirement_BCS.HwLevel.Medium:
				texSize = 1024;
				break;
			default:
				texSize = 512;
				break;
			}
			RenderTexture renderTexture = new RenderTexture(texSize, texSize, 16, RenderTextureFormat.ARGB32);
			Term();
			GRT.Attach();
			GRT.Cam.targetTexture = renderTexture;
			// Half the texture size as orthographic size makes one world unit equal one pixel.
			GRT.Cam.orthographicSize = texSize / 2;
			GRT.Cam.transform.localPosition = new Vector3(0f, 0f, -100f);
			int cellSize = texSize / SPLIT_HORI;
			int rowStep = texSize / 4;
			int halfCell = cellSize / 2;
			float startX = -(texSize / 2) + halfCell;
			float startY = texSize / 2 - rowStep;
			// For 1024: cells are 512 wide, the first row is centred at y 256, and later rows step
			// down by 256 × 0.625 × 2 = 320.
			rowStep = (int)(rowStep * 0.625f * 2f);
			for (int k = 0; k < list.Count; k++)
			{
				GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
				quad.name = "car_tex_" + k;
				quad.layer = Sys.Env.Layer.GRT;
				QUALARA.GO_QUALARA.Destroy(quad.GetComponent<Collider>());
				Material material = new Material(Shader.Find("Unlit/Texture"));
				material.mainTexture = QUALARA.T2D_QUALARA.Load_fromResources_inPkg("BCS/chara/Texture/character_0" + list[k]);
				quad.renderer.material = material;
				Transform tf = quad.transform;
				Vector3 scale = new Vector3(cellSize, cellSize, 1f);
				// For 1024 and k = 2: x = -256, y = 256 - 320 = -64, z = -10, so each later row
				// sits nearer the camera.
				Vector3 pos = new Vector3(startX + k % SPLIT_HORI * cellSize, startY - k / SPLIT_HORI * rowStep, -(k / SPLIT_HORI * 10));
				// Art order "4" fills only the top half of its cell, shifted up by an eighth of
				// the texture.
				if ("4" == list[k])
				{
					scale.y /= 2f;
					pos.y += texSize / 4 / 2;
				}
				tf.localScale = scale;
				tf.localPosition = pos;
				m_List_GO.Add(quad);
			}
			GRT.Cam.Render();
			GRT.Cam.enabled = true;
			Texture2D texture2D = QUALARA.Graphic_QUALARA.RT_2_Texture2D(renderTexture, true, TextureFormat.ARGB32, true);
			m_Mtrl_Car = new Material(Shader.Find("Unlit/Texture"));
			m_Mtrl_Car.mainTexture = texture2D;
		}

		public static void End()
		{
			GRT.Cam.enabled = false;
			GRT.Cam.targetTexture = null;
			for (int i = 0; i < m_List_GO.Count; i++)
			{
				QUALARA.GO_QUALARA.Destroy(m_List_GO[i].renderer.material);
				m_List_GO[i].renderer.material = null;
				m_List_GO[i].renderer.enabled = false;
				QUALARA.GO_QUALARA.Destroy(m_List_GO[i]);
			}
			m_List_GO.Clear();
		}

		public static void E_endAdjustUV()
		{
			m_Dict_OK.Clear();
		}

		/// <summary>
		/// Always assigns the atlas material, even when the UVs are left unchanged.
		/// </summary>
		public static void AdjustUV(Transform p_tf, string p_name_go)
		{
			bool isCha004 = "cha004" == p_name_go;
			p_tf.renderer.sharedMaterial = m_Mtrl_Car;
			// Skipping already-remapped transforms stops a second remap from halving the UVs
			// again.
			if (m_Dict_OK.ContainsKey(p_tf.name))
			{
				return;
			}
			if (!m_Dict_UV.ContainsKey(p_name_go))
			{
				return;
			}
			Mesh mesh = QUALARA.GO_QUALARA.getMesh(p_tf);
			if (null == mesh)
			{
				mesh = QUALARA.GO_QUALARA.getSkinnedMesh(p_tf);
			}
			if (null == mesh)
			{
				Debug_BCS.LogError("mesh not found: " + p_name_go + "/" + p_tf.name);
				return;
			}
			Vector2[] uvs = (Vector2[])mesh.uv.Clone();
			int index = m_Dict_UV[p_name_go];
			float offsetX = index % SPLIT_HORI * 0.5f;
			float offsetY;
			// Index 3 gives offsetX 0.5 and row 1 gives offsetY 0.1875, so uv (1,1) becomes (1.0,
			// 0.6875), which matches the 320-pixel row step at 1024.
			switch (index / SPLIT_HORI)
			{
			case 0:
				offsetY = 0.5f;
				break;
			case 1:
				offsetY = 0.1875f;
				break;
			default:
				offsetY = -0.125f;
				break;
			}
			if (isCha004)
			{
				offsetY += 0.25f;
			}
			for (int i = 0; i < uvs.Length; i++)
			{
				uvs[i].x = uvs[i].x / 2f + offsetX;
				uvs[i].y = uvs[i].y / 2f;
				if (isCha004)
				{
					uvs[i].y /= 2f;
				}
				uvs[i].y += offsetY;
			}
			mesh.uv = uvs;
			m_Dict_OK.Add(p_tf.name, true);
		}
	}
}
