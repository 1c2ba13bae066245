using UnityEngine;
using QUALARA;
using System.Globalization;

namespace FENRATRA
{
	/// <summary>
	/// The race route: a closed ring of sampled points from a route file, e.g. Path_Default holds
	/// &lt;width&gt;12&lt;/width&gt; and one &lt;point&gt;x,y,z&lt;/point&gt; per sample, in driving
	/// order. Distances along the ring wrap, so Distance_All (laps included) can be used directly.
	/// </summary>
	public class Route_FENRATRA
	{
		public const string Path_Default = "FENRATRA/Config/Common/Route/default";

		public class SampledData
		{
			public Vector3[] Ary_Pos;
			/// <summary>Distance from the first point to point i.</summary>
			public float[] Ary_Dist;
			/// <summary>One lap.</summary>
			public float RingLength;

			public Vector3 getPosition(float p_dist)
			{
				float t;
				int i = P_Segment(p_dist, out t);
				return Vector3.Lerp(Ary_Pos[i], Ary_Pos[(i + 1) % Ary_Pos.Length], t);
			}

			/// <summary>
			/// The yaw of the driving direction in degrees: 0 drives along +Z, 90 along +X.
			/// </summary>
			public float getAngle_Y(float p_dist)
			{
				float t;
				int i = P_Segment(p_dist, out t);
				Vector3 d = Ary_Pos[(i + 1) % Ary_Pos.Length] - Ary_Pos[i];
				return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			}

			/// <summary>
			/// The distance along the ring of the point nearest to p_pos, and in p_side how far
			/// p_pos lies right (positive) or left of the ring.
			/// </summary>
			public float getDistance(Vector3 p_pos, out float p_side)
			{
				float best = float.MaxValue;
				float dist = 0;
				p_side = 0;
				for (int i = 0; i < Ary_Pos.Length; ++i) {
					Vector3 a = Ary_Pos[i];
					Vector3 ab = Ary_Pos[(i + 1) % Ary_Pos.Length] - a;
					float t = Mathf.Clamp01(Vector3.Dot(p_pos - a, ab) / Vector3.Dot(ab, ab));
					Vector3 q = a + ab * t;
					float d = (p_pos - q).sqrMagnitude;
					if (d < best) {
						best = d;
						dist = Ary_Dist[i] + ab.magnitude * t;
						p_side = Vector3.Dot(p_pos - q, new Vector3(ab.z, 0, -ab.x).normalized);
					}
				}
				return dist;
			}

			// The segment holding the wrapped distance, and how far along it (0..1).
			private int P_Segment(float p_dist, out float p_t)
			{
				float d = p_dist % RingLength;
				if (d < 0) {
					d += RingLength;
				}
				int i = Ary_Pos.Length - 1;
				while (i > 0 && Ary_Dist[i] > d) {
					--i;
				}
				float next = (i + 1 < Ary_Pos.Length) ? Ary_Dist[i + 1] : RingLength;
				p_t = (d - Ary_Dist[i]) / (next - Ary_Dist[i]);
				return i;
			}
		}

		public class Data
		{
			/// <summary>Track width; a car's Horizon is its side offset in widths.</summary>
			public float Width;
			public SampledData Sampled;
		}

		public Data RouteData;

		private static Route_FENRATRA m_Default;
		/// <summary>
		/// Loaded from Path_Default on first use.
		/// </summary>
		public static Route_FENRATRA Default {
			get {
				if (null == m_Default) {
					m_Default = Load(Path_Default);
				}
				return m_Default;
			}
		}
		public static Data DefaultData {
			get { return Default.RouteData; }
		}

		public static Route_FENRATRA Load(string p_path)
		{
			iXmlNode_QUALARA xn = new XmlReader_QUALARA().Load_FromResources(p_path).children();
			iXmlNode_QUALARA xp = xn.children("point");

			SampledData s = new SampledData();
			s.Ary_Pos = new Vector3[xp.length()];
			s.Ary_Dist = new float[xp.length()];
			for (int i = 0; i < s.Ary_Pos.Length; ++i) {
				string[] ary = xp.eq(i).text().Split(',');
				s.Ary_Pos[i] = new Vector3(float.Parse(ary[0], CultureInfo.InvariantCulture), float.Parse(ary[1], CultureInfo.InvariantCulture), float.Parse(ary[2], CultureInfo.InvariantCulture));
			}
			// The ring closes from the last point back to the first.
			for (int i = 0; i < s.Ary_Pos.Length; ++i) {
				s.Ary_Dist[i] = s.RingLength;
				s.RingLength += (s.Ary_Pos[(i + 1) % s.Ary_Pos.Length] - s.Ary_Pos[i]).magnitude;
			}

			Route_FENRATRA route = new Route_FENRATRA();
			route.RouteData = new Data();
			route.RouteData.Width = Xml_QUALARA.parseText_Float(xn.children("width"));
			route.RouteData.Sampled = s;
			return route;
		}
	}
}
