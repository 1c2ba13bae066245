/*
 * Runs a UI camera that shows a red FPS readout followed by an optional extra text. Start sizes
 * the orthographic view to half the screen height, so one world unit is one screen pixel, and
 * builds the text object. Update redraws only when the FPS counter reports a new value or ExtraOSD
 * was set.
 */
using UnityEngine;
using Sys;
using QUALARA;

namespace FENRATRA {
public class Camera_UI_BCS : Sys.MonoBase
		{
		public const string Name = "Camera_UI";

		private static Camera_UI_BCS m_Instance;

		private UnityEngine.TextMesh m_TM;
		private static bool m_Redraw = false;
		static string m_ExtraOSD;
		FPS_QUALARA m_FPS = new FPS_QUALARA();
		public static Camera_UI_BCS Instance
		{
			get{ return m_Instance;}
		}

		public static string ExtraOSD
		{
			get{ return m_ExtraOSD; }
			// Static so callers can set it without the instance; the next Update shows the new
			// text.
			set { m_Redraw = true; m_ExtraOSD = value; }
		}
		public float FPS
		{
			get{ if( m_FPS != null ) { return m_FPS.FPS; } return 0;}
		}
		void Start () 
		{
			Env.Initializer.Remove( Name );
				GetComponent<UnityEngine.Camera>().orthographicSize = UnityEngine.Screen.height*0.5f;
			m_Instance = this;
			P_Init_FPS();
		}

		// Update is called once per frame
		void Update () 
		{
			if( m_FPS != null )
			{
				if( m_FPS.Framemove() )
				{	m_Redraw = true;	}
			}
			if( null != m_TM && m_Redraw )
			{
				m_Redraw = false;
				
				// The text only changes, and shows, when Disp is nonzero, but m_Redraw is cleared either way.
				if( GameCfg_FENRATRA.Debug_Cfg.FPS.Disp != 0 )
				{
					m_TM.gameObject.SetActive(true);
					m_TM.text = "FPS:" + m_FPS.FPS.ToString( "F1" ) + "    " + m_ExtraOSD;
				}
			}
		}
		
		//---------------------------------------------
		
		void P_Init_FPS()
		{
			// Places the readout on the UI layer at the left edge, with the origin at screen
			// centre; the 120 offset from the top scales with height, e.g. y is 420 at 1080 high.
			UnityEngine.GameObject objFPS = new UnityEngine.GameObject("FPS");
			objFPS.layer = UnityEngine.LayerMask.NameToLayer("UI");
			//---------------------------------
			objFPS.transform.localPosition = new UnityEngine.Vector3( -UnityEngine.Screen.width/2, UnityEngine.Screen.height/2-120*(UnityEngine.Screen.height/1080f), -50 );
			//---------------------------------
			m_TM = objFPS.AddComponent<UnityEngine.TextMesh>();
			m_TM.font = Font_BCS.DefaultFont;
			m_TM.characterSize = 24;
			m_TM.color = UnityEngine.Color.red;
			m_TM.text = "Demo by NORTHWIND.EXAMPLE";
			//------------------------
			UnityEngine.Renderer renderer = objFPS.GetComponent<UnityEngine.Renderer>();
			renderer.sharedMaterial = m_TM.font.material;
			
			// Swaps the font's shared material for one on the QUALARA/UI_Font_3 shader that reuses
			// the font texture and takes the red colour.
			UnityEngine.Material mat = new UnityEngine.Material(UnityEngine.Shader.Find("QUALARA/UI_Font_3"));
			mat.mainTexture = m_TM.font.material.mainTexture;
			mat.SetColor( "_Color", m_TM.color );
			renderer.sharedMaterial = mat;
			// The object starts inactive; Update shows it once Disp is nonzero.
			objFPS.gameObject.SetActive(false);
		}
	}
}
