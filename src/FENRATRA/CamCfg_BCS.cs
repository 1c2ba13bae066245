/*
 * Reads camera settings from an XML resource and writes them onto a Unity camera rig. Load fetches
 * the resource text, parses it, and walks the root's child elements. It routes the spring, pivot
 * and camera sections into SpringData, PivotData and CameraData. For each field it also sets a
 * matching flag in a private validity object whenever that field's element had non-empty text.
 * Apply then finds the rig by walking up from the camera to its parent offset transform and that
 * transform's parent, which carries the AutoCam, and writes only the flagged values, so settings
 * absent from the XML keep the scene's values. Load must run before Apply, because Apply reads
 * Spring, Pivot and Camera.
 */
using QUALARA;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace FENRATRA
{
	public class CamCfg_BCS
	{
		/// <summary>
		/// Values from the spring section, copied onto the AutoCam's matching m_ fields by
		/// P_Apply_Spring.
		/// </summary>
		public class SpringData
		{
			public float Move;
			public float Turn;
			public float Roll;
			public bool FollowVelocity;
			public bool FollowTilt;
			public float SpinTurnLimit;
			public float TargetVelocityLowerLimit;
			public float SmoothTurnTime;
		}

		/// <summary>
		/// One flag per SpringData field; a true flag means that element was present with non-empty
		/// text, and only flagged fields are applied.
		/// </summary>
		public class SpringValid
		{
			public bool Move;
			public bool Turn;
			public bool Roll;
			public bool FollowVelocity;
			public bool FollowTilt;
			public bool SpinTurnLimit;
			public bool TargetVelocityLowerLimit;
			public bool SmoothTurnTime;
		}

		public SpringData Spring { get; set; }

		public class PivotData
		{
			public float x;
			public float y;
			public float z;

			/// <summary>
			/// Packs the three components into a Vector3; the setter splits a vector back into x, y
			/// and z.
			/// </summary>
			public Vector3 Position
			{
				get { return new Vector3(x,y,z); }
				set 
				{
					x = value.x;
					y = value.y;
					z = value.z;
				}
			}
		}

		public class PivotValid
		{
			public bool x;
			public bool y;
			public bool z;
		}

		public PivotData Pivot { get; set; }

		public class CameraData
		{
			public float x;
			public float y;
			public float z;
			public float rx;
			public float ry;
			public float rz;
			public float FOV;
			public float Near;
			public float Far;

			/// <summary>
			/// Assembles x, y and z; Apply does not use this and writes the components directly.
			/// </summary>
			public Vector3 Position
			{
				get { return new Vector3(x,y,z); }
			}

			/// <summary>
			/// Euler angles in the same form P_Apply_Camera writes to localEulerAngles.
			/// </summary>
			public Vector3 Rotation
			{
				get { return new Vector3(rx,ry,rz); }
			}
		}

		public class CameraValid
		{
			public bool x;
			public bool y;
			public bool z;
			public bool rx;
			public bool ry;
			public bool rz;
			public bool FOV;
			public bool Near;
			public bool Far;
		}

		public CameraData Camera { get; set; }

		/// <summary>
		/// These flag objects are created once per instance and are filled by the P_Load_* methods
		/// through out parameters.
		/// </summary>
		private SpringValid m_SpringValid = new SpringValid();
		private PivotValid m_PivotValid = new PivotValid();
		private CameraValid m_CameraValid = new CameraValid();

		/// <summary>
		/// Expects the hierarchy camera, then its parent offset transform, then that transform's
		/// parent holding an AutoCam. The pivot position is written to the offset transform, not to
		/// the AutoCam object.
		/// </summary>
		public void Apply(Camera p_cam)
		{
			Transform tf_offset = null;
			Transform tf_pv = null;

			tf_offset = p_cam.transform.parent;
			if(null != tf_offset)
			{
				tf_pv = tf_offset.parent;
			}

			AutoCam ac = tf_pv.GetComponent<AutoCam>();
			P_Apply_Spring(ac);
			P_Apply_Pivot(tf_offset);
			P_Apply_Camera(p_cam);
		}

		/// <summary>
		/// Each AutoCam field is set independently, so a config can override just one of them, such
		/// as turn speed.
		/// </summary>
		private void P_Apply_Spring(AutoCam p_ac)
		{
			if(m_SpringValid.Move)
			{
				p_ac.m_MoveSpeed = Spring.Move;
			}
			if(m_SpringValid.Turn)
			{
				p_ac.m_TurnSpeed = Spring.Turn;
			}
			if(m_SpringValid.Roll)
			{
				p_ac.m_RollSpeed = Spring.Roll;
			}
			if(m_SpringValid.FollowVelocity)
			{
				p_ac.m_FollowVelocity = Spring.FollowVelocity;
			}
			if(m_SpringValid.FollowTilt)
			{
				p_ac.m_FollowTilt = Spring.FollowTilt;
			}
			if(m_SpringValid.SpinTurnLimit)
			{
				p_ac.m_SpinTurnLimit = Spring.SpinTurnLimit;
			}
			if(m_SpringValid.TargetVelocityLowerLimit)
			{
				p_ac.m_TargetVelocityLowerLimit = Spring.TargetVelocityLowerLimit;
			}
			if(m_SpringValid.SmoothTurnTime)
			{
				p_ac.m_SmoothTurnTime = Spring.SmoothTurnTime;
			}
		}

		/// <summary>
		/// The pivot position is all-or-nothing: i counts the flagged axes, and the transform is
		/// written only when all three are set. For example, with only x and y given, i ends at 2
		/// and localPosition stays unchanged.
		/// </summary>
		private void P_Apply_Pivot(Transform p_tf)
		{
			int i = 0;
			Vector3 pos = p_tf.localPosition;

			if(m_PivotValid.x)
			{
				pos.x = Pivot.x;
				i++;
			}
			if(m_PivotValid.y)
			{
				pos.y = Pivot.y;
				i++;
			}
			if(m_PivotValid.z)
			{
				pos.z = Pivot.z;
				i++;
			}

			if(i == 3)
			{
				 p_tf.localPosition = pos;
			}
		}

		/// <summary>
		/// Position and rotation each follow the all-three-axes rule used for the pivot, while FOV
		/// and the near and far clip planes apply one by one.
		/// </summary>
		private void P_Apply_Camera(Camera p_cam)
		{
			int i = 0;
			Vector3 pos = p_cam.transform.localPosition;

			if(m_CameraValid.x)
			{
				pos.x = Camera.x;
				i++;
			}
			if(m_CameraValid.y)
			{
				pos.y = Camera.y;
				i++;
			}
			if(m_CameraValid.z)
			{
				pos.z = Camera.z;
				i++;
			}

			if(i==3)
			{
				p_cam.transform.localPosition = pos;
			}

			// The counter and vector are reused for the rotation pass, which starts again from the
			// current local Euler angles.
			i = 0;
			pos = p_cam.transform.localEulerAngles;

			if(m_CameraValid.rx)
			{
				pos.x = Camera.rx;
				i++;
			}
			if(m_CameraValid.ry)
			{
				pos.y = Camera.ry;
				i++;
			}
			if(m_CameraValid.rz)
			{
				pos.z = Camera.rz;
				i++;
			}

			if(i==3)
			{
				p_cam.transform.localEulerAngles = pos;
			}

			if(m_CameraValid.FOV)
			{
				p_cam.fieldOfView = Camera.FOV;
			}
			if(m_CameraValid.Near)
			{
				p_cam.nearClipPlane = Camera.Near;
			}
			if(m_CameraValid.Far)
			{
				p_cam.farClipPlane = Camera.Far;
			}
		}

		//------------------------------------------------------------
		// Loading 
		public const string Dir_Camera = "BCS/Config/Common/Camera/";

		/// <summary>
		/// Loads the resource named "default" under Dir_Camera.
		/// </summary>
		public static CamCfg_BCS Load_Defaut()
		{
			return Load(Dir_Camera + "default");
		}

		/// <summary>
		/// Returns null when the resource text cannot be loaded. Otherwise it parses the XML, steps
		/// down to the root's children, and hands those to the instance Load.
		/// </summary>
		public static CamCfg_BCS Load(string p_path)
		{
			CamCfg_BCS cfg;
			StringBuilder sb = new StringBuilder();

			if( false == String_QUALARA.Load_FromResources(p_path, sb) )
			{
				return null;
			}

			iXmlNode_QUALARA xnRoot; 
			XmlReader_QUALARA reader = new XmlReader_QUALARA();
			xnRoot = reader.Parse(sb);

			xnRoot = xnRoot.children();

			cfg = new CamCfg_BCS();
			cfg.Load(xnRoot);

			return cfg;
		}

		/// <summary>
		/// Fresh data objects are created before parsing, so a field with no element keeps its
		/// default of 0 or false. Element names other than spring, pivot and camera are skipped,
		/// and a repeated section is processed again, so its later values overwrite earlier ones.
		/// </summary>
		public void Load(iXmlNode_QUALARA p_xn)
		{
			int length;
			iXmlNode_QUALARA xn;
			string name;

			Spring = new SpringData();
			Pivot = new PivotData();
			Camera = new CameraData();

			length = p_xn.length();

			for(int i=0; i<length; i++)
			{
				xn = p_xn.eq(i);
				name = xn.name();

				switch(name)
				{
				case "spring":
					P_Load_Spring(xn);
					break;
				case "pivot":
					P_Load_Pivot(xn);
					break;
				case "camera":
					P_Load_Camera(xn);
					break;
				}
			}
		}

		/// <summary>
		/// Position and rotation are read as three-axis groups; fov, near and far are single float
		/// elements.
		/// </summary>
		private void P_Load_Camera(iXmlNode_QUALARA p_xn)
		{
			int length;
			iXmlNode_QUALARA xn;
			string name;

			iXmlNode_QUALARA xnc = p_xn.children();

			length = xnc.length();

			for(int i=0; i<length; i++)
			{
				xn = xnc.eq(i);
				name = xn.name();

				switch(name)
				{
				case "position":
					P_Load_V3(xn
					,out Camera.x, out Camera.y, out Camera.z
					,out m_CameraValid.x, out m_CameraValid.y, out m_CameraValid.z);
					break;
				case "rotation":
					P_Load_V3(xn
					,out Camera.rx, out Camera.ry, out Camera.rz
					,out m_CameraValid.rx, out m_CameraValid.ry, out m_CameraValid.rz);
					break;
				case "fov":
					Camera.FOV = P_parseText_Float(xn, out m_CameraValid.FOV);
					break;
				case "near":
					Camera.Near = P_parseText_Float(xn, out m_CameraValid.Near);
					break;
				case "far":
					Camera.Far = P_parseText_Float(xn, out m_CameraValid.Far);
					break;
				}
			}
		}

		private void P_Load_Pivot(iXmlNode_QUALARA p_xn)
		{
			int length;
			iXmlNode_QUALARA xn;
			string name;

			iXmlNode_QUALARA xnc = p_xn.children();

			length = xnc.length();

			for(int i=0; i<length; i++)
			{
				xn = xnc.eq(i);
				name = xn.name();

				switch(name)
				{
				case "position":
					P_Load_V3(xn, out Pivot.x, out Pivot.y, out Pivot.z, out m_PivotValid.x, out m_PivotValid.y, out m_PivotValid.z);
					break;
				}
			}
		}

		/// <summary>
		/// All six outputs are reset first, so an axis missing from this element ends up as 0 with
		/// its flag false. For example, a position holding only x and y leaves the z flag false,
		/// and Apply then skips that whole position.
		/// </summary>
		private void P_Load_V3(iXmlNode_QUALARA p_xn, out float p_x, out float p_y, out float p_z, out bool p_vx, out bool p_vy, out bool p_vz)
		{
			p_x=0; 
			p_y=0; 
			p_z=0; 
			p_vx = false; 
			p_vy= false; 
			p_vz = false;

			int length;
			iXmlNode_QUALARA xn;
			string name;

			iXmlNode_QUALARA xnc = p_xn.children();

			length = xnc.length();

			for(int i=0; i<length; i++)
			{
				xn = xnc.eq(i);
				name = xn.name();

				switch(name)
				{
				case "x":
					p_x = P_parseText_Float(xn, out p_vx);
					break;
				case "y":
					p_y = P_parseText_Float(xn, out p_vy);
					break;
				case "z":
					p_z = P_parseText_Float(xn, out p_vz);
					break;
				}
			}
		}

		/// <summary>
		/// Element names are hyphenated forms of the SpringData fields; follow-velocity and
		/// follow-tilt are parsed as booleans and the rest as floats.
		/// </summary>
		private void P_Load_Spring(iXmlNode_QUALARA p_xn)
		{
			int length;
			iXmlNode_QUALARA xn;
			string name;

			iXmlNode_QUALARA xnc = p_xn.children();

			length = xnc.length();

			for(int i=0; i<length; i++)
			{
				xn = xnc.eq(i);
				name = xn.name();

				switch(name)
				{
				case "move":
					Spring.Move = P_parseText_Float( xn, out m_SpringValid.Move );
					break;
				case "turn":
					Spring.Turn = P_parseText_Float( xn, out m_SpringValid.Turn );
					break;
				case "roll":
					Spring.Roll = P_parseText_Float( xn, out m_SpringValid.Roll );
					break;
				case "follow-velocity":
					Spring.FollowVelocity = P_parseText_Bool( xn, out m_SpringValid.FollowVelocity );
					break;
				case "follow-tilt":
					Spring.FollowTilt = P_parseText_Bool( xn, out m_SpringValid.FollowTilt );
					break;
				case "spin-turn-limit":
					Spring.SpinTurnLimit = P_parseText_Float( xn, out m_SpringValid.SpinTurnLimit );
					break;
				case "target-velocity-lower-limit":
					Spring.TargetVelocityLowerLimit = P_parseText_Float( xn, out m_SpringValid.TargetVelocityLowerLimit );
					break;
				case "smooth-turn-time":
					Spring.SmoothTurnTime = P_parseText_Float( xn, out m_SpringValid.SmoothTurnTime );
					break;
				}
			}
		}

		/// <summary>
		/// Reads the text of the child elements named p_name, with the same rule as P_getText: null
		/// or empty text marks the value invalid.
		/// </summary>
		private static string P_getChildText(iXmlNode_QUALARA p_xn, string p_name, out bool p_valid)
		{
			string text;
			iXmlNode_QUALARA xnc = p_xn.children(p_name);
			
			text = xnc.text();
			
			if(null == text || 0 == text.Length)
			{
				p_valid = false;
			}
			else
			{
				p_valid = true;
			}
			
			return text;
		}

		/// <summary>
		/// The flag reports only whether the text was non-null and non-empty, not whether it will
		/// parse.
		/// </summary>
		private static string P_getText(iXmlNode_QUALARA p_xn, out bool p_valid)
		{
			string text;
			text = p_xn.text();
			
			if(null == text || 0 == text.Length)
			{
				p_valid = false;
			}
			else
			{
				p_valid = true;
			}
			
			return text;
		}

		/// <summary>
		/// Uses invariant culture, so a dot is always the decimal separator; "1.5" gives 1.5. When
		/// TryParse fails it yields 0, while the flag still follows the text check.
		/// </summary>
		private static float P_parseText_Float(iXmlNode_QUALARA p_xn, out bool p_valid)
		{
			string text = P_getText(p_xn, out p_valid);
			float result;

			float.TryParse(text, CultureInfo.InvariantCulture, out result);

			return result;
		}

		/// <summary>
		/// bool.TryParse accepts "true" or "false" in any letter case; any other text gives false.
		/// </summary>
		private static bool P_parseText_Bool(iXmlNode_QUALARA p_xn, out bool p_valid)
		{
			string text = P_getText(p_xn, out p_valid);
			bool result;

			bool.TryParse(text, out result);
			
			return result;
		}
	}
}
