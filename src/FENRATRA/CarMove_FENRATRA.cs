using UnityEngine;
using QUALARA;

namespace FENRATRA
{
	/// <summary>
	/// Drives one car along its route. It sits on the model and moves TF, the car's root (Car_n); an
	/// obstacle moves its OC_n node. Distance_All is the distance covered along the ring, laps
	/// included; Horizon is the side offset in track widths, positive to the right.
	/// </summary>
	public class CarMove_FENRATRA : MonoBehaviour
	{
		public class SpeedBasic
		{
			public float Top;
			/// <summary>Speed gained or lost per second on the way to the top speed.</summary>
			public float Accel;
		}

		public class SpeedBoost
		{
			public float Top;
			public float Accel;
			/// <summary>Seconds a boost lasts.</summary>
			public float KeepLimit;
			/// <summary>The boost comes from a drift.</summary>
			public bool isDashSkid;
		}

		public class MovePoint
		{
			public float Distance_All;
		}

		public class ShieldData
		{
			public bool Enable;
		}

		private static CarMove_FENRATRA m_User;
		public static CarMove_FENRATRA User {
			get { return m_User; }
		}

		public int CarNumber;
		public Transform TF;
		public Route_FENRATRA.Data RouteData;
		public bool isObstacle;
		public Car_FENRATRA.CarLight BreakLight;
		public CarCollision_FENRATRA CC { get; set; }
		public Car_FENRATRA.CarWheel CW;
		public SpeedBasic Speed_Basic = new SpeedBasic();
		public SpeedBoost Speed_Boost = new SpeedBoost();
		public SpeedBoost GetSpeedBoos {
			get { return Speed_Boost; }
		}
		public MovePoint m_MP_Car = new MovePoint();
		public ShieldData Shield = new ShieldData();
		/// <summary>The yaw of TF, which the game camera follows.</summary>
		public float SrcAngle_Y;
		/// <summary>1 leads; set by Rule_Rank_FENRATRA.</summary>
		public int Rank;

		private bool  m_isUser;
		private float m_Speed;
		private float m_Horizon;
		private bool  m_Boost;
		private float m_BoostTime;
		private float m_SlowSpeed;
		private float m_SlowTime;
		private bool  m_Over;
		private Camera m_Cam;

		/// <summary>
		/// The user's car registers itself as User.
		/// </summary>
		public bool isUser {
			get { return m_isUser; }
			set {
				m_isUser = value;
				if (value) {
					m_User = this;
				}
			}
		}

		public float Horizon {
			get { return m_Horizon; }
		}

		/// <summary>
		/// The side offset in track widths; -0.5 and 0.5 are the edges.
		/// </summary>
		public float LR {
			set { m_Horizon = value; }
		}

		/// <summary>
		/// The position along the ring as a share of one lap; -0.25 and 0.75 are the same place.
		/// </summary>
		public float Lane {
			get { return m_MP_Car.Distance_All / RouteData.Sampled.RingLength; }
			set { m_MP_Car.Distance_All = value * RouteData.Sampled.RingLength; }
		}

		public bool isBoost {
			get { return m_Boost; }
		}

		void Awake()
		{
			// Obstacles keep the default route; race cars are given theirs by Car_FENRATRA.
			RouteData = Route_FENRATRA.DefaultData;
		}

		void Start()
		{
			if (null == TF) {
				TF = transform.parent;
			}
			Transform tf = GO_QUALARA.Find(CameraSpeciallyEffect.CAMERANAME);
			if (null != tf) {
				m_Cam = tf.GetComponent<Camera>();
			}
		}

		void Update()
		{
			if (!isObstacle && (Game_BCS.GameStep.Race == Game_BCS.Step || Game_BCS.GameStep.Win_Idle == Game_BCS.Step)) {
				P_Drive(Time.deltaTime);
			}
			P_Place();
			if (m_isUser) {
				BreakLight.Framemove(m_Cam);
				Rule_Rank_FENRATRA.Update();
			}
		}

		/// <summary>
		/// Without a marker the car starts at the start of the route, on its middle line.
		/// </summary>
		public void setStartPosition(CarStartPosition_FENRATRA p_csp)
		{
			float side = 0;
			m_MP_Car.Distance_All = 0;
			if (null != p_csp) {
				m_MP_Car.Distance_All = RouteData.Sampled.getDistance(p_csp.transform.position, out side);
			}
			m_Horizon = side / RouteData.Width;
			m_Speed = 0;
			P_Place();
		}

		public void Boost(bool p_on)
		{
			m_Boost = p_on;
			m_BoostTime = 0;
			if (!p_on) {
				Speed_Boost.isDashSkid = false;
			}
		}

		/// <summary>
		/// Cuts the speed to p_speed and keeps it there for p_msec milliseconds; p_flag is not read.
		/// </summary>
		public void Slowdown(float p_speed, float p_msec, bool p_flag)
		{
			m_SlowSpeed = p_speed;
			m_SlowTime = p_msec / 1000f;
			if (m_Speed > p_speed) {
				m_Speed = p_speed;
			}
		}

		public void playAnimation(string p_clip, bool p_loop)
		{
			Animation anim = GetComponent<Animation>();
			if (null == anim) {
				return;
			}
			anim.wrapMode = p_loop ? WrapMode.Loop : WrapMode.Once;
			anim.Play(p_clip);
		}

		/// <summary>
		/// The game is over for this car: it drops any boost and rolls to a stop.
		/// </summary>
		public void SlopeGameOver()
		{
			Boost(false);
			m_Over = true;
		}

		private void P_Drive(float p_dt)
		{
			// While the dev GUI is on, the user car's top speed is the speed panel's, which is in km/h.
			float top = m_isUser && DevGUI_BCS.Enabled ? DevGUI_Speed_BCS.Value / SpeedUnit.SM : Speed_Basic.Top;
			float accel = Speed_Basic.Accel;
			if (m_Over) {
				top = 0;
			} else if (m_Boost) {
				top = Speed_Boost.Top;
				accel = Speed_Boost.Accel;
				m_BoostTime += p_dt;
				if (m_BoostTime >= Speed_Boost.KeepLimit) {
					Boost(false);
				}
			}
			if (m_SlowTime > 0) {
				m_SlowTime -= p_dt;
				top = Mathf.Min(top, m_SlowSpeed);
			}
			if (m_Speed < top) {
				m_Speed = Mathf.Min(m_Speed + accel * p_dt, top);
			} else {
				m_Speed = Mathf.Max(m_Speed - accel * p_dt, top);
			}
			float dist = m_Speed * p_dt;
			m_MP_Car.Distance_All += dist;
			P_TurnWheel(CW.TF_Front, CW.Radius_Front, dist);
			P_TurnWheel(CW.TF_Rear, CW.Radius_Rear, dist);
			P_TurnWheel(CW.TF_Left, CW.Radius_Left, dist);
			P_TurnWheel(CW.TF_Right, CW.Radius_Right, dist);
		}

		// Rolls a wheel about its axle, local X, by p_dist / p_radius radians times the wheel panel's value.
		private static void P_TurnWheel(Transform p_tf, float p_radius, float p_dist)
		{
			if (null != p_tf) {
				p_tf.localRotation = p_tf.localRotation * Quaternion.AngleAxis(p_dist / p_radius * Mathf.Rad2Deg * DevGUI_Wheel_BCS.Value, Vector3.right);
			}
		}

		// Puts TF on the route at Distance_All, Horizon widths to the side, facing along it.
		private void P_Place()
		{
			Route_FENRATRA.SampledData s = RouteData.Sampled;
			float yaw = s.getAngle_Y(m_MP_Car.Distance_All);
			float r = yaw * Mathf.Deg2Rad;
			float side = m_Horizon * RouteData.Width;
			TF.position = s.getPosition(m_MP_Car.Distance_All) + new Vector3(Mathf.Cos(r), 0, -Mathf.Sin(r)) * side;
			TF.localEulerAngles = new Vector3(0, yaw, 0);
			SrcAngle_Y = yaw;
		}
	}
}
