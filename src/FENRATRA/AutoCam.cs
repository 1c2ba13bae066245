using UnityEngine;

namespace FENRATRA
{
	/// <summary>
	/// The race camera rig: each frame it eases to the Target's position at m_MoveSpeed and turns
	/// toward the Target's heading at m_TurnSpeed. CamCfg_BCS sets the spring fields from the
	/// camera config; the boost effect eases m_MoveSpeed down and back.
	/// </summary>
	public class AutoCam : PivotBasedCameraRig
	{
		public float m_MoveSpeed = 30;					// how fast the rig moves to the target's position
		public float m_TurnSpeed = 1;					// how fast the rig turns to the target's heading
		public float m_RollSpeed = 0.2f;				// how fast the rig rolls to the target's up; 0 keeps it upright
		public bool m_FollowVelocity = false;			// face the way the target travels, not the way it faces
		public bool m_FollowTilt = true;				// follow the target's pitch too
		public float m_SpinTurnLimit = 90;				// above this spin (degrees per second) the rig stops turning with the target
		public float m_TargetVelocityLowerLimit = 4f;	// below this speed the travel gives no heading
		public float m_SmoothTurnTime = 0.2f;			// seconds to take the turn up again after a spin

		private float m_LastFlatAngle;
		private float m_CurrentTurnAmount = 1;			// 0..1, how much of m_TurnSpeed is used
		private float m_TurnSpeedVelocityChange;
		private Vector3 m_RollUp = Vector3.up;

		void Start()
		{
			Init();
			if (null != m_Target) {
				m_LastTargetPosition = m_Target.position;
			}
		}

		void Update()
		{
			P_FollowTarget(Time.deltaTime);
		}

		private void P_FollowTarget(float p_dt)
		{
			if (!(p_dt > 0) || null == m_Target) {
				return;
			}

			Vector3 v_fwd = m_Target.forward;
			Vector3 v_up = m_Target.up;
			float v_want = 1;

			if (m_FollowVelocity) {
				// The target has no rigidbody: its travel is how far it moved since last frame.
				Vector3 v_vel = (m_Target.position - m_LastTargetPosition) / p_dt;
				if (v_vel.magnitude > m_TargetVelocityLowerLimit) {
					v_fwd = v_vel.normalized;
				}
				v_up = Vector3.up;
			}
			else {
				// A target spinning faster than the limit (a missile hit) is not turned with; the
				// turn comes back over m_SmoothTurnTime once it slows.
				float v_flat = Mathf.Atan2(v_fwd.x, v_fwd.z) * Mathf.Rad2Deg;
				if (m_SpinTurnLimit > 0) {
					float v_spin = Mathf.Abs(Mathf.DeltaAngle(m_LastFlatAngle, v_flat)) / p_dt;
					v_want = v_spin > m_SpinTurnLimit ? 0 : 1;
				}
				m_LastFlatAngle = v_flat;
			}
			m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, v_want, ref m_TurnSpeedVelocityChange, m_SmoothTurnTime, Mathf.Infinity, p_dt);
			m_LastTargetPosition = m_Target.position;

			transform.position = Vector3.Lerp(transform.position, m_Target.position, p_dt * m_MoveSpeed);

			if (!m_FollowTilt) {
				v_fwd.y = 0;
				if (v_fwd.sqrMagnitude < float.Epsilon) {
					v_fwd = transform.forward;
				}
			}
			m_RollUp = m_RollSpeed > 0 ? Vector3.Lerp(m_RollUp, v_up, m_RollSpeed * p_dt).normalized : Vector3.up;
			Quaternion v_rot = Quaternion.LookRotation(v_fwd, m_RollUp);
			transform.rotation = Quaternion.Lerp(transform.rotation, v_rot, m_TurnSpeed * m_CurrentTurnAmount * p_dt);
		}
	}
}
