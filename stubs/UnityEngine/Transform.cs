// Stand-in for the Unity engine (Unity 4 API): the Transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		[System.NonSerialized] internal Transform m_Parent;
		[System.NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		protected Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = m_LocalScale;
				Matrix4x4 m = Matrix4x4.Scale(new Vector3(1f / s.x, 1f / s.y, 1f / s.z)) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_LocalRotation), Vector3.one)
					* Matrix4x4.TRS(-m_LocalPosition, Quaternion.identity, Vector3.one);
				return m_Parent == null ? m : m * m_Parent.worldToLocalMatrix;
			}
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			m_LocalScale = new Vector3(ps.x != 0f ? scale.x / ps.x : 0f, ps.y != 0f ? scale.y / ps.y : 0f, ps.z != 0f ? scale.z / ps.z : 0f);
		}
		public int childCount { get { return m_Children.Count; } }
		/// <summary>
		/// Enumerates a copy of the child list taken when the call is made, so reparenting a child
		/// during a foreach cannot make it skip one, unlike Unity, whose enumerator reads the live
		/// children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		// relative path of child names, e.g. "Body/Wheel_FL"; inactive children are found too
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string s in name.Split('/'))
			{
				if (s.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_Children) if (c.name == s) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}
	}
}
