using UnityEngine;

namespace QUALARA.UICore
{
	/// <summary>
	/// The sound a button plays when it is clicked.
	/// </summary>
	public enum SE_Type
	{
		Default,
		DefaultDone,
	}

	/// <summary>
	/// A button: the UI's input calls Click when the button is hit, and the click is handed on to
	/// E_Click with the button itself.
	/// </summary>
	public class Clickable : MonoBehaviour
	{
		public delegate void D_Click(Clickable p_tgt);

		public D_Click E_Click;
		public SE_Type SeType;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Click()
		{
			if (null != E_Click)
			{
				E_Click(this);
			}
		}
	}
}
