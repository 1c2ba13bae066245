using UnityEngine;

namespace QUALARA
{
	/// <summary>
	/// UI meshes cut into pieces. The geometry is centred on the widget: x from -w/2 to w/2, y from
	/// h/2 down to -h/2. Every piece is one quad of four vertices, LT, LB, RB, RT, and the pieces
	/// follow the piece table row by row (13: top, middle, bottom; 21, 31 and each row of 33: left to right).
	/// UVs: an atlas of texels at (x, y) in a texture of texW x texH, a piece unit being tdW x tdH
	/// texels; pieces are pixel rects with a top-left origin, a flipped rect mirrors its piece.
	/// </summary>
	public static class Geometry_QUALARA
	{
		/// <summary>One quad over the whole bound.</summary>
		public static Mesh creatQuad(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			return P_create(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa,
				new float[] { Mathf.Abs(p_geo.width) }, new float[] { Mathf.Abs(p_geo.height) });
		}

		/// <summary>Three rows: the end pieces keep their height, the middle takes the rest.</summary>
		public static Mesh creatQuad_13(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			float v_t = Mathf.Abs(p_aa[0][0].height);
			float v_b = Mathf.Abs(p_aa[2][0].height);

			return P_create(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa,
				new float[] { Mathf.Abs(p_geo.width) }, new float[] { v_t, Mathf.Abs(p_geo.height) - v_t - v_b, v_b });
		}

		/// <summary>Two halves side by side.</summary>
		public static Mesh creatQuad_21(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			float v_w = Mathf.Abs(p_geo.width) / 2f;

			return P_create(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa,
				new float[] { v_w, v_w }, new float[] { Mathf.Abs(p_geo.height) });
		}

		/// <summary>Three columns: the end pieces keep their width, the centre takes the rest.</summary>
		public static Mesh creatQuad_31(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			float v_l = Mathf.Abs(p_aa[0][0].width);
			float v_r = Mathf.Abs(p_aa[0][2].width);

			return P_create(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa,
				new float[] { v_l, Mathf.Abs(p_geo.width) - v_l - v_r, v_r }, new float[] { Mathf.Abs(p_geo.height) });
		}

		/// <summary>
		/// Three rows of three columns: the corners keep their size, the edges stretch along one
		/// axis and the centre along both.
		/// </summary>
		public static Mesh creatQuad_33(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			float v_l = Mathf.Abs(p_aa[0][0].width);
			float v_r = Mathf.Abs(p_aa[0][2].width);
			float v_t = Mathf.Abs(p_aa[0][0].height);
			float v_b = Mathf.Abs(p_aa[2][0].height);

			return P_create(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa,
				new float[] { v_l, Mathf.Abs(p_geo.width) - v_l - v_r, v_r }, new float[] { v_t, Mathf.Abs(p_geo.height) - v_t - v_b, v_b });
		}

		/// <summary>One row of pieces, each as wide as its rect (glyphs of a number).</summary>
		public static Mesh creatQuad_1N(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa)
		{
			var v_colW = new float[p_aa[0].Length];
			for (int i = 0; i < v_colW.Length; i++) v_colW[i] = Mathf.Abs(p_aa[0][i].width);

			return P_create(p_geo, p_x, p_y, p_texW, p_texH, p_tdW, p_tdH, p_aa, v_colW, new float[] { Mathf.Abs(p_geo.height) });
		}

		/// <summary>
		/// Puts the mesh on the object (adding the filter and renderer it lacks) at p_pos. Returns
		/// the renderer, or null when there is no mesh.
		/// </summary>
		public static Renderer Generate(Mesh p_mesh, GameObject p_go, Material p_mtrl, Vector3 p_pos)
		{
			if (null == p_mesh) return null;

			var v_mf = p_go.GetComponent<MeshFilter>();
			if (null == v_mf) v_mf = p_go.AddComponent<MeshFilter>();
			v_mf.mesh = p_mesh;

			var v_rend = p_go.GetComponent<MeshRenderer>();
			if (null == v_rend) v_rend = p_go.AddComponent<MeshRenderer>();
			v_rend.sharedMaterial = p_mtrl;

			p_go.transform.localPosition = p_pos;

			return v_rend;
		}

		private static Mesh P_create(Rect_QUALARA p_geo, int p_x, int p_y, int p_texW, int p_texH, int p_tdW, int p_tdH, Rect_QUALARA[][] p_aa, float[] p_colW, float[] p_rowH)
		{
			int v_qty = p_rowH.Length * p_colW.Length;
			var v_vts = new Vector3[v_qty * 4];
			var v_uvs = new Vector2[v_qty * 4];
			var v_tris = new int[v_qty * 6];

			int v_n = 0;
			float v_top = Mathf.Abs(p_geo.height) / 2f;

			for (int i = 0; i < p_rowH.Length; i++)
			{
				float v_left = -Mathf.Abs(p_geo.width) / 2f;

				for (int j = 0; j < p_colW.Length; j++)
				{
					float v_right = v_left + p_colW[j];
					float v_bottom = v_top - p_rowH[i];
					Rect v_r = p_aa[i][j].Raw;

					float v_u0 = (p_x + v_r.xMin * p_tdW) / p_texW;
					float v_u1 = (p_x + v_r.xMax * p_tdW) / p_texW;
					float v_v0 = 1f - (p_y + v_r.yMin * p_tdH) / p_texH;
					float v_v1 = 1f - (p_y + v_r.yMax * p_tdH) / p_texH;

					int v_i = v_n * 4;
					v_vts[v_i] = new Vector3(v_left, v_top, 0);
					v_vts[v_i + 1] = new Vector3(v_left, v_bottom, 0);
					v_vts[v_i + 2] = new Vector3(v_right, v_bottom, 0);
					v_vts[v_i + 3] = new Vector3(v_right, v_top, 0);

					v_uvs[v_i] = new Vector2(v_u0, v_v0);
					v_uvs[v_i + 1] = new Vector2(v_u0, v_v1);
					v_uvs[v_i + 2] = new Vector2(v_u1, v_v1);
					v_uvs[v_i + 3] = new Vector2(v_u1, v_v0);

					// Clockwise as seen from the camera: LT RT RB, LT RB LB.
					int v_t = v_n * 6;
					v_tris[v_t] = v_i;
					v_tris[v_t + 1] = v_i + 3;
					v_tris[v_t + 2] = v_i + 2;
					v_tris[v_t + 3] = v_i;
					v_tris[v_t + 4] = v_i + 2;
					v_tris[v_t + 5] = v_i + 1;

					v_left = v_right;
					v_n++;
				}

				v_top -= p_rowH[i];
			}

			var v_mesh = new Mesh();
			v_mesh.vertices = v_vts;
			v_mesh.uv = v_uvs;
			v_mesh.triangles = v_tris;

			return v_mesh;
		}
	}
}
