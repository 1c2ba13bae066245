using UnityEngine;

namespace BCS_1
{
	/// <summary>
	/// Base of the camera rigs: the transform they follow. The rig that derives from it does the
	/// following in its own Update.
	/// </summary>
	public abstract class AbstractTargetFollower : MonoBehaviour
	{
		protected Transform m_Target;	// the object to follow

		public Transform Target
		{
			get { return m_Target; }
			set { m_Target = value; }
		}
	}
}
