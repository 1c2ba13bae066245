/*
 * Drives camera effects and the AI missile threat for a racing scene. Start runs InitCamera, which
 * records the main camera's rig pose, sets default tuning values, overrides them from an XML
 * resource and picks a mode from Game_BCS.GameMode. Each frame, Update watches
 * CarAICtr_BCS.aIMissileDic and starts or winds down a loop. The loop waits a random interval,
 * rolls against a rank-based ratio and runs a five-second warning before hitting the user's car,
 * which then spins back to its heading. Boost calls animate AutoCam move speed and field of view,
 * and the scripted shots reparent the main camera until ResetCameraMain puts it back.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using BCS_1;

using System.Collections.Generic;

namespace FENRATRA {
public class CameraSpeciallyEffect : MonoBehaviour, ICameraSpecliallyEffect {
	public bool isShowInspector=false;
	const string Dir_Camera = "BCS/Config/Common/Camera/";
	public const string CAMERANAME="/Cameras/CarCameraRig/Pivot/Camera_Main";
	const string CAMERAPARENTNAME="/Cameras/CarCameraRig/Pivot";
	const string AUTONAME="/Cameras/CarCameraRig";
	/// <summary>
	/// Set by the first instance to run InitCamera; later instances do not replace it, and
	/// GetInstance returns null before any Start has run.
	/// </summary>
	static CameraSpeciallyEffect instance;
	Camera cameraMain;
	Transform cameraParent;
	/// <summary>
	/// Local pose of the main camera under the pivot, captured at start so ResetCameraMain can put
	/// it back after the scripted shots move it.
	/// </summary>
	Vector3 cameraMainPos;
	Vector3 cameraMainRot;
	AutoCam autocam;
	//加速时镜头拉远效果
	public int positiveAccelerSpeed;
	public int negativeAccelerSpeed;
	public int camremMinspeed;
	public int camremMaxspeed;
	float boostTime=0.0f;
	/// <summary>
	/// Handle of the running boost animation, kept so a new boost can stop it before starting
	/// another.
	/// </summary>
	Coroutine boostCoroutine;
	public int cameraViewMin;
	public int cameraViewMax;
	public int cameraViewPos;
	public int cameraViewNeg;
	 /// <summary>
	 /// Parent created on demand for the scripted shots; the main camera is moved under it with a
	 /// zero local pose, so this transform alone sets the shot.
	 /// </summary>
	 Transform cameraDownTime;
	 Vector3 changeCameraPos01;
	 Vector3 changeCameraRot01;
	 float cameraView01;
	 Vector3 changeCameraPos02;
	 Vector3 changeCameraRot02;
	 float cameraView02;
	Vector3 screenPos;
	/// <summary>
	/// True while the warning icon is drawn and the warning sound runs; static so PauseMissile and
	/// ContinueMissile can reach it without an instance.
	/// </summary>
	public static bool  StartAIMissile=false;
	public static bool tempAIMissile=false;
	[HideInInspector]
	public bool isMissile=false;
	int randomTimeMax;
	int randomTimeMin;
	int tempTime;
	Texture2D warning;
	int warningSize;
	#region 人物被打的动作参数
	/// <summary>
	/// Spin applied to the user's car after a hit: speeds are degrees per second, angles are total
	/// degrees turned, and the add and down values are applied once per frame.
	/// </summary>
	public static bool missiledRotateEnable;
	Vector3 missiledRotateEulerAngles;
	float missiledRotateCurrentAngle;
	const float missiledRotateSpeed01 = 200.0f;
	const float missiledRotateSpeed02 = 500.0f;
	const float missiledRotateAngle01 = 100.0f;
	const float missiledRotateAngle02 = 260.0f;
	const float missiledRotateAngle03 = 356.0f;
	const int missiledAddSpeed = 30;
	const int missiledDownSpeed = 20;
	float currentRotateSpeed;
	#endregion
	public enum ModelType
	{
		None=0,
		RancingMode=1,
		PhaseOutModel=2,
	}
	ModelType gameModel;
	bool StopRandomShootTimeCoroutine;
	// Use this for initialization
	void Start () {

		InitCamera ();
	
	}
	void InitCamera()
	{
		if (instance == null) {
			instance = this;
		}
	
		cameraMain = QUALARA.GO_QUALARA.Find (CAMERANAME).GetComponent<Camera> ();
		// Captured before any scripted shot runs, so the reset pose is the rig pose.
		cameraMainPos= cameraMain.transform.localPosition;
		cameraMainRot=cameraMain.transform.localEulerAngles;
		cameraParent=QUALARA.GO_QUALARA.Find(CAMERAPARENTNAME).transform;
		autocam=QUALARA.GO_QUALARA.Find(AUTONAME).GetComponent<AutoCam>();
		// Defaults for any tag the XML file leaves out; they are set before LoadCSEData so it can
		// override them.
		positiveAccelerSpeed=10;
		negativeAccelerSpeed=5;
		#region /*加速镜头*/
		camremMinspeed=20;
		camremMaxspeed=30;
		cameraViewMin=60;
		cameraViewMax=100;
		cameraViewPos=30;
		cameraViewNeg=15;
		#endregion
		LoadCSEData(Dir_Camera+"SpeciallyEffect");
		
		#region/*切入切出视角*/
		changeCameraPos01= new Vector3 (-7.93f, 1.62f, -5.2f);
		changeCameraRot01 = new Vector3 (0.13f, 75, 0.45f);
		cameraView01 = 20;
		#endregion
		#region /*切镜头视角*/
		changeCameraPos02 = new Vector3 (30.28f, 1.66f, -9.9f);
		changeCameraRot02 = new Vector3(0.28f, 307.18f, 0);
		cameraView02=30;
		#endregion
		#region/*被导弹射中随即时间数据*/
		 randomTimeMax=15;
		 randomTimeMin=10;
		#endregion
		//初始化warning
		warning = Resources.Load<Texture2D> ("BCS/Texture/Warning");
		// The icon edge is 12% of screen width, e.g. 230 pixels at 1920 wide; AIShootUser pulses
		// it between this and 10%.
		warningSize= (int)(Screen.width *0.12f);
		StartAIMissile = false;
		missiledRotateEnable = false;
		missiledRotateCurrentAngle = 0;
		currentRotateSpeed = 0;
		#region/*判断游戏模式*/
		// SpeedRace and Versus share the RancingMode ratio table and Knockout uses PhaseOutModel;
		// any other mode leaves None, which makes ConfirmShootByRank return without shooting.
		switch(Game_BCS.GameMode)
		{
		case Game_BCS.PlayMode.SpeedRace:
		case Game_BCS.PlayMode.Versus:
			gameModel=ModelType.RancingMode;
			break;
		case Game_BCS.PlayMode.Knockout:
			gameModel=ModelType.PhaseOutModel;
			break;
		default:
			gameModel=ModelType.None;
			break;
		}
		#endregion
	}
	void OnGUI()
	{
		AIShowMissileicon ();
	}

	void AIShowMissileicon()
	{
		if (StartAIMissile) {
			screenPos = cameraMain.WorldToScreenPoint (CarMove_FENRATRA.User.transform.position);
			// GUI space has y growing downward while screen space grows upward, hence
			// Screen.height minus y; subtracting half the size centres the icon on the car.
			GUI.DrawTexture (new Rect (screenPos.x - warningSize / 2, Screen.height - screenPos.y - warningSize / 2, warningSize, warningSize), warning);
		}
	}

	// Update is called once per frame
	void Update () {
		// No automatic missile flow in tutorials; there StartTutorialShootUser drives the warning
		// and hit.
		if (!Tutorial_BCS.isTutorial) {
			CheckCarMissile ();
		}
		// The spin also runs in tutorials, since TutorialShootUser reaches UserCarSlowDown too.
		if (missiledRotateEnable) {
			UserCarMissileRotation (CarMove_FENRATRA.User.transform);
		}
	}
	#region 判断是否停止AI导弹攻击随即时间携程
	/// <summary>
	/// With AI missiles present and no loop running, it starts RandomShootTime. When missiles run
	/// out or the race reaches Win_Idle, it clears the warning and its sound and sets isMissile, so
	/// the loop ends at its next check.
	/// </summary>
	void CheckCarMissile()
	{
		if (Game_BCS.Step != Game_BCS.GameStep.Win_Idle) {
			//维护AI为主的游戏逻辑
			if (CarAICtr_BCS.aIMissileDic.Count <= 0) {
				if (StopRandomShootTimeCoroutine) {
	
					StopCoroutine (RandomShootTime ());
					StopCoroutine (AIShootUser ());
					StopRandomShootTimeCoroutine = false;
				}
				if (StartAIMissile) {
					StartAIMissile = false;
					SoundMgr_BCS.StopSE ("sightWarning");
				}
				if (!isMissile) {
					isMissile=true;
				}
			} else {
				StopRandomShootTimeCoroutine=true;
				if (isMissile) {
					isMissile=false;

					// Starts only when isMissile was true, so one loop runs at a time while
					// missiles remain.
					StartCoroutine (RandomShootTime ());

				}
			}

		} else {
			if (StopRandomShootTimeCoroutine) {
				
				StopCoroutine (RandomShootTime ());
				StopCoroutine (AIShootUser ());
				StopRandomShootTimeCoroutine = false;
			}
			if (StartAIMissile) {
				StartAIMissile = false;
				SoundMgr_BCS.StopSE ("sightWarning");
			}
			if (!isMissile) {
				isMissile = true;
			}
		}
	}
	#endregion
	#region 被导弹射中随即时间协程
	
	bool allowRandomtime=false;
	bool isShootting=false;
	/// <summary>
	/// Loops until isMissile becomes true. Each pass waits a random delay and then lets
	/// ConfirmShootByRank decide whether to fire, skipping the shot if the race reached Win_Idle
	/// during the wait.
	/// </summary>
	IEnumerator RandomShootTime()//被导弹射中随即时间
	{
		while (!isMissile) {
			
			// With the missiles gone the loop ends here, and CheckCarMissile then marks it idle.
			if (CarAICtr_BCS.aIMissileDic.Count <= 0) {

				isMissile = false;

				yield break;
			}
			// A warning sequence is still running, so this holds for a fixed step before going on.
			if (isShootting) {
				yield return new WaitForFixedUpdate();
			}
			if (allowRandomtime) {
				yield return new WaitForFixedUpdate();
			} else {
				allowRandomtime = true;
				// Integer Range excludes the max, so with 10 and 15 the delay is 10 to 14 whole
				// seconds.
				tempTime = UnityEngine.Random.Range (randomTimeMin, randomTimeMax);
				yield return new WaitForSeconds (tempTime);
				allowRandomtime = false;

				if (Game_BCS.Step!=Game_BCS.GameStep.Win_Idle) {
					ConfirmShootByRank (CarMove_FENRATRA.User.Rank);

				}
				
			}
		}
	}
	#endregion
	/// <summary>
	/// Looks up the mode's ratio for the rank, lets Story or Free levels replace it, then fires
	/// AIShootUser with that probability; rank must be a key of the mode's dictionary.
	/// </summary>
	void ConfirmShootByRank(int rank)//选出对用户构成威胁的车辆
	{
		float ratio = 0;
		#region 判断主角此刻排位并将威胁值储存
		switch(gameModel)
		{
		case ModelType.RancingMode:
			ratio=CarAICtr_BCS.aIModel01Dic[rank];
			break;
		case ModelType.PhaseOutModel:
			ratio=CarAICtr_BCS.aIModel02Dic[rank];
			break;
		default:
			return;
		}
		
		#endregion
		#region 根据GSC状态进一步矫正对应该攻击词的攻率
		// Story and Free replace the ratio from the level's table, read at rank-1 (rank 1 reads
		// the first entry). A rank outside the table keeps the mode's ratio.
		if (Game_BCS.GameType == Game_BCS.PlayType.Story) {
			if (rank-1>=0) {
				if (rank-1<Value_BCS.Story.Current.Ary_AtkRatio.Length) {
					try{
						ratio = Value_BCS.Story.Current.Ary_AtkRatio[rank-1];}
					catch {
						// An index failure counts as a zero ratio, which never fires.
						ratio=0;
					}
				}
			}
		}
		else if (Game_BCS.GameType == Game_BCS.PlayType.Free) {

			if (rank-1>=0) {
				if (rank-1<Value_BCS.Free.Current.Ary_AtkRatio.Length) {
						try{

						ratio = Value_BCS.Free.Current.Ary_AtkRatio[rank-1];
					} catch {
						
						ratio=0;
					}
					
		
				}
			}
		}
		#endregion
		// A ratio of 0 never fires, and a ratio of 1 or more always fires.
		if (CalculationProbability (ratio)) {
			StartCoroutine (AIShootUser ());	
		}
	}
	/// <summary>
	/// Fires AIShootUser with a chance set by count: 1 in 3 for 1, 9 in 25 for 2 or 3, 1 in 2 for 4
	/// and 4 in 5 for 5; any other count does nothing.
	/// </summary>
	void ConfirmShootProability(int count)
	{
		switch(count)
		{
		case 1:
			if (UnityEngine.Random.Range(0,3)==0) {
				StartCoroutine (AIShootUser());
			}
			break;
		case 2:
		case 3:
			// The two draws are separate: 1/5 plus 4/5 × 1/5 gives 9/25.
			if (UnityEngine.Random.Range(0,5)==0||UnityEngine.Random.Range(0,5)==1) {
				StartCoroutine (AIShootUser());
			}
			break;
		case 4:
			if (UnityEngine.Random.Range(0,2)==0) {
				StartCoroutine (AIShootUser());
			}
			break;
		case 5:
			if (UnityEngine.Random.Range(0,5)!=0) {
				StartCoroutine (AIShootUser());
			}
			break;
		}
	}
	/// <summary>
	/// pro is a fraction: 0.25 gives Range(0,100) &lt; 25, so 25 of 100 values fire.
	/// </summary>
	bool CalculationProbability(float pro)
	{
		if (UnityEngine.Random.Range (0, 100) < pro * 100) {
			return true;
		} 	else {
			return false;
		}
	}
	public void StartTutorialShootUser()
	{
		StartCoroutine (TutorialShootUser());
	}
	/// <summary>
	/// Runs the same five one-second warning pulses as AIShootUser but checks no missiles, so the
	/// hit always lands after about five seconds.
	/// </summary>
	IEnumerator TutorialShootUser()
	{
		StartAIMissile = true;
		for (int i=0; i<5; i++) {
			SoundMgr_BCS.playSE("sightWarning",false);
			yield return new WaitForSeconds(0.1f);
			warningSize= (int)(Screen.width *0.12f);
			yield return new WaitForSeconds(0.9f);
			warningSize= (int)(Screen.width *0.10f);
		}
		UserCarSlowDown ();
	}
	/// <summary>
	/// Each of five cycles plays the warning sound, then enlarges the icon for 0.9 seconds and
	/// shrinks it, about five seconds in all. isShootting holds RandomShootTime meanwhile, and the
	/// hit lands only if missiles still exist at the end.
	/// </summary>
	IEnumerator AIShootUser()
	{
		if (CarAICtr_BCS.aIMissileDic.Count > 0) {
			isShootting=true;
			StartAIMissile = true;
			for (int i=0; i<5; i++) {
				// While paused, PauseMissile has cleared the flag, so the sound is skipped but the
				// pulses keep counting.
				if (StartAIMissile) {
						SoundMgr_BCS.playSE("sightWarning",false);
				}
				yield return new WaitForSeconds(0.1f);
				
				warningSize= (int)(Screen.width *0.12f);
				yield return new WaitForSeconds(0.9f);
				warningSize= (int)(Screen.width *0.10f);
			}
			isShootting=false;
			if (CarAICtr_BCS.aIMissileDic.Count > 0) {
				UserCarSlowDown ();
			}
		}				
	}
	/// <summary>
	/// Stores the warning state so ContinueMissile can restore it; a second call before
	/// ContinueMissile stores false, and the warning then does not come back.
	/// </summary>
	public static void PauseMissile()
	{
		tempAIMissile = StartAIMissile;
		if (StartAIMissile) {
			StartAIMissile = false;
			SoundMgr_BCS.StopSE("sightWarning");
		}
	}
	public static void ContinueMissile()
	{
		StartAIMissile = tempAIMissile;
		if (StartAIMissile) {
			SoundMgr_BCS.playSE("sightWarning",false);
		}
	}
	
	/// <summary>
	/// Ends the warning and always plays the hit effect and explosion. Only without an active
	/// shield does it cancel boost, call Slowdown with a tenth of the basic top speed and start the
	/// spin that Update applies.
	/// </summary>
	void UserCarSlowDown()
	{
		SoundMgr_BCS.StopSE ("sightWarning");
		StartAIMissile = false;
		if (!CarMove_FENRATRA.User.Shield.Enable)
		{
			if ( CarMove_FENRATRA.User.isBoost )
				CarMove_FENRATRA.User.Boost( false );
		
			CarMove_FENRATRA.User.Slowdown(CarMove_FENRATRA.User.Speed_Basic.Top*0.1f,1000,false);
			CarMove_FENRATRA.User.playAnimation("chara_underattack",false);
			SoundMgr_BCS.playSE("drift",false);
			FX_Mgr.playFX(typeof(FX_Bonus),"fx_stun",CarMove_FENRATRA.User.transform,Vector3.zero);
			SoundMgr_BCS.playSE("gamestun",false);
			FX_Screen.Dis_SpeedLine_Disappear();
			missiledRotateEnable = true;
			// The heading saved here is restored exactly when the spin ends.
			missiledRotateEulerAngles = CarMove_FENRATRA.User.transform.localEulerAngles;
			missiledRotateCurrentAngle = 0;
			currentRotateSpeed = missiledRotateSpeed01;
		}
		Transform tf = FX_Mgr.playFX(typeof(FX_AutoRelease),"fx_hit",CarMove_FENRATRA.User.transform,Vector3.forward+Vector3.up);
		tf.GetComponent<FX_AutoRelease>().Type="fx_hit";
		
		SoundMgr_BCS.playSE("explosion",false);
	}
	/// <summary>
	/// Turns the car about y in the negative direction at currentRotateSpeed and adds the same
	/// amount to the turned total. Below 100 degrees the speed is 200; from 100 to 260 it rises 30
	/// per frame up to 500; from 260 it falls 20 per frame back to 200. Past 356 degrees the saved
	/// angles come back and the spin stops. The ramps are per frame, so they run faster at higher
	/// frame rates.
	/// </summary>
	void UserCarMissileRotation(Transform tf)
	{
		Vector3 ea = tf.localEulerAngles;
		if (missiledRotateCurrentAngle > 0 && missiledRotateCurrentAngle < missiledRotateAngle01) {
			currentRotateSpeed=missiledRotateSpeed01;
				}
		else if (missiledRotateCurrentAngle >= missiledRotateAngle01 && missiledRotateCurrentAngle < missiledRotateAngle02) {
			currentRotateSpeed+=missiledAddSpeed;
			if(currentRotateSpeed>missiledRotateSpeed02)
			{
				currentRotateSpeed=missiledRotateSpeed02;
			}
				}
		else if (missiledRotateCurrentAngle >= missiledRotateAngle02) {
			currentRotateSpeed-=missiledDownSpeed;
			if(currentRotateSpeed<missiledRotateSpeed01)
			{
				currentRotateSpeed=missiledRotateSpeed01;
			}
			if (missiledRotateCurrentAngle > missiledRotateAngle03) {
				missiledRotateEnable = false;
				// Snaps the last few degrees to the saved heading instead of turning through them.
				tf.localEulerAngles = missiledRotateEulerAngles;
				return;
			}
				}
		// At 60 fps and 200 degrees per second each frame turns about 3.3 degrees, so the first
		// 100 degrees take 30 frames.
		ea.y -= currentRotateSpeed * Time.deltaTime;
		missiledRotateCurrentAngle += currentRotateSpeed * Time.deltaTime;
		tf.localEulerAngles = ea;
		
	}
	public static CameraSpeciallyEffect GetInstance()
	{
		
		return instance;
	}
	#region 载入变焦光圈数据
	/// <summary>
	/// Reads the resource as text, parses it and hands the root's children to LoadData; if the load
	/// fails, the defaults from InitCamera stay.
	/// </summary>
	void LoadCSEData( string p_path )
	{
		
		//直接通过路径进行解析数据
		StringBuilder sb = new StringBuilder();
		if ( QUALARA.String_QUALARA.Load_FromResources( p_path, sb ) )
		{
			QUALARA.iXmlNode_QUALARA xn,xn2;
			QUALARA.XmlReader_QUALARA parser = new QUALARA.XmlReader_QUALARA();
			xn = parser.Parse( sb );
			xn2 = xn.children();
			LoadData( xn2 );
		}
	}
	/// <summary>
	/// Only children named camreaEffectValue are read, each in order, so a later one overrides an
	/// earlier one.
	/// </summary>
	void LoadData( QUALARA.iXmlNode_QUALARA p_xn )
	{
		
		int cnt = p_xn.length();
		string sName;
		QUALARA.iXmlNode_QUALARA n;
		for( int i = 0; i < cnt; ++i ) {
			n = p_xn.eq(i);
			sName = n.name();
			switch( sName ) {
				
			case "camreaEffectValue":
				LoadDataEffectValue(n);
				break;
				
			}
		}
	}
	
	/// <summary>
	/// Each known child tag sets the matching field, and unknown tags are ignored.
	/// </summary>
	void LoadDataEffectValue( QUALARA.iXmlNode_QUALARA p_xn )
	{
		int cnt ;
		string sName;
		QUALARA.iXmlNode_QUALARA n=p_xn.children();
			{
				cnt = n.length();
				QUALARA.iXmlNode_QUALARA t;
				for (int j = 0; j < cnt; ++j) {
					t = n.eq (j);
						sName = t.name ();
					switch (sName) {
						
					case "camremMaxspeed"://加速镜头移动最大值
					camremMaxspeed=ParseTextInt (t);
						break;
							
					case "camremMinspeed"://加速镜头移动最小值
					camremMinspeed=ParseTextInt (t);
						break;
							
					case "positiveAccelerSpeed":
					positiveAccelerSpeed=ParseTextInt (t);
						break;
							
					case "negativeAccelerSpeed":
					negativeAccelerSpeed=ParseTextInt (t);
						break;
							
						case "cameraViewMax":
						cameraViewMax=ParseTextInt (t);
						break;
						
						case "cameraViewMin":
						cameraViewMin=ParseTextInt (t);
						break;
						
						case "cameraViewPos":
						cameraViewPos=ParseTextInt (t);
						break;
						
						case "cameraViewNeg":
						cameraViewNeg=ParseTextInt (t);
						break;

					}
				}
				
			}
	}

	/// <summary>
	/// Missing or empty text reads as 0 through GetText, and text that TryParse rejects also yields
	/// 0, so a present but bad tag sets the field to 0 instead of keeping its default.
	/// </summary>
	int ParseTextInt( QUALARA.iXmlNode_QUALARA p_xn )
	{
		int value;
		Int32.TryParse( GetText(p_xn), out value);
		return value;
	}


	
	void Test<T>(T t)  where T:struct
	{
		
		Debug_BCS.Log(t.ToString());
	}
	string GetText( QUALARA.iXmlNode_QUALARA p_xn )
	{
		string s = p_xn.text();
		if( s == null || s.Length == 0 ) { s = "0"; }
		return s;
	}
	#endregion

	#region 判断主相机，变焦光圈负责脚本是否存在

	void JudgeAutoNull()
	{
		if (autocam == null) {
			autocam=QUALARA.GO_QUALARA.Find(AUTONAME).GetComponent<AutoCam>();
		}
	}
	void JudgeCameraNull()
	{
		if (cameraMain == null) {
		
			cameraMain=QUALARA.GO_QUALARA.Find(CAMERANAME).GetComponent<Camera>();
		}
	}
	#endregion
	//调用变焦光圈入口
	public void BoostCameraEffect(float p_boostTime)
	{
		// Stops any running boost animation first, so two coroutines never drive field of view and
		// move speed at once.
		if (boostCoroutine != null) {
			StopCoroutine (boostCoroutine);
		}
		boostTime = p_boostTime;
		boostCoroutine = StartCoroutine(BoostCamEff());
	}
	//变焦光圈
	IEnumerator BoostCamEff()
	 {
		// Runs two phases, each stepped once per fixed update, where Time.deltaTime is the fixed
		// step. First, move speed falls by positiveAccelerSpeed per second while the view widens
		// by cameraViewPos, until move speed reaches camremMinspeed. After boostTime both ramp
		// back until move speed reaches camremMaxspeed. With the defaults, starting at move speed
		// 30 and view 60, phase one takes 1 second and widens the view to about 90. Phase two
		// takes 2 seconds and narrows it by 30.
		JudgeCameraNull ();
		bool boostPosEff=false;
		bool boostNegEff = false;
		// A tutorial past its race part gets no boost sound.
		if (Tutorial_BCS.isTutorial&&Tutorial_BCS.RaceTurtorialEnd) {

		} else if (CarMove_FENRATRA.User.GetSpeedBoos.isDashSkid) {
			SoundMgr_BCS.playSE("boostskid",false);
		} else {
			SoundMgr_BCS.playSE("boost",false);
		}
		while(!boostPosEff)
		 {
		 	yield return new WaitForFixedUpdate();
		 	// The clamp acts on the value from the previous step, before this step's increase.
		 	if (cameraMain.fieldOfView>= cameraViewMax) {
		 		cameraMain.fieldOfView=cameraViewMax;
		 	}
		 	if (autocam.m_MoveSpeed <= camremMinspeed) {
		 		autocam.m_MoveSpeed = camremMinspeed;
		 		boostPosEff=true;
		 	} else {
		 		autocam.m_MoveSpeed -=positiveAccelerSpeed*Time.deltaTime;
		 		cameraMain.fieldOfView += cameraViewPos * Time.deltaTime;
		 	}
		 }
		// Hold time set by the latest BoostCameraEffect call.
		yield return new WaitForSeconds (boostTime);
		SoundMgr_BCS.StopSE ("boost");
		SoundMgr_BCS.StopSE ("boostskid");
		FX_Screen.Disp_SpeedLine_Advanced = false;
		while(!boostNegEff)
		{
			yield return new WaitForFixedUpdate();
			if (cameraMain.fieldOfView<= cameraViewMin) {
				cameraMain.fieldOfView=cameraViewMin;
			}
			if (autocam.m_MoveSpeed >= camremMaxspeed)
				{
					autocam.m_MoveSpeed = camremMaxspeed;
					boostNegEff=true;
				}
			else {
				autocam.m_MoveSpeed += negativeAccelerSpeed*Time.deltaTime;
					cameraMain.fieldOfView -= cameraViewNeg * Time.deltaTime;
						}
		}
	}
	#region 切换镜头入口
	public void ChangeCameraSimple01()
	{
		ChangeCameraSimple(changeCameraPos01,changeCameraRot01,cameraView01);
	}
	public void ChangeCameraSimple02()
	{
		ChangeCameraSimple(changeCameraPos02,changeCameraRot02,cameraView02);
	}
	public void ChangeCameraSimple03()
	{
		ResetCameraMain ();
	}

	/// <summary>
	/// Puts the main camera under cameraDownTime with zero local pose and unit scale, places that
	/// parent at the route's first sampled point plus pos and turns it to eul in world space; the
	/// camera stays there until ResetCameraMain.
	/// </summary>
	void ChangeCameraSimple(Vector3 pos,Vector3 eul,float viewSize)
	{
		Vector3 tempPos=Route_FENRATRA.Default.RouteData.Sampled.getPosition(0)+pos;
		if (cameraMain == null) {
			cameraMain=QUALARA.GO_QUALARA.Find(CAMERANAME).GetComponent<Camera>();
		}
		if (cameraDownTime == null) {
			cameraDownTime = QUALARA.GO_QUALARA.New ("CameraDownTime", null);
		}
		cameraMain.transform.parent=cameraDownTime;
		cameraMain.transform.localEulerAngles=Vector3.zero;
		cameraMain.transform.localPosition=Vector3.zero;
		cameraMain.transform.localScale=Vector3.one;
		cameraMain.fieldOfView =viewSize;
		cameraDownTime.position=tempPos;
		cameraDownTime.eulerAngles=eul;
	}

	/// <summary>
	/// 入场动画，变更下落时间期cameraDownTime位置，使主相机变成子物体，
	/// cameraMain变化的只是父物体cameraDownTime
	/// </summary>
	/// <param name="cameraData">Camera_CD</param>
	/// <param name="pos">Position.</param>
	/// <param name="eul">Eul.</param>
	public void ChangeCameraDownTime(GameCfg_FENRATRA.Ready.CountDown.Camera_CD cameraData,Vector3 pos,Vector3 eul)
	{
		if (cameraMain == null) {
			cameraMain=QUALARA.GO_QUALARA.Find(CAMERANAME).GetComponent<Camera>();
		}
		if (cameraDownTime == null) {
			cameraDownTime= QUALARA.GO_QUALARA.New ("CameraDownTime", null);
		}
		
		cameraMain.transform.parent=cameraDownTime;
		cameraMain.transform.localEulerAngles=Vector3.zero;
		cameraMain.transform.localPosition=Vector3.zero;
		cameraMain.transform.localScale=Vector3.one;
		// Unlike ChangeCameraSimple, pos here is absolute and the field of view is left as it is.
		cameraDownTime.position=pos;
		cameraDownTime.eulerAngles=eul;
	}
	/// <summary>
	/// 镜头移动还原成初始状态，资源释放到游戏开始
	/// </summary>
	void ResetCameraMain()
	{
		if (cameraMain == null) {
			cameraMain=QUALARA.GO_QUALARA.Find(CAMERANAME).GetComponent<Camera>();
		}
		// Needs InitCamera to have run, since the pivot and the local pose come from there; 60
		// matches the cameraViewMin default.
		cameraMain.transform.parent=cameraParent;
		cameraMain.transform.localPosition=cameraMainPos;
		cameraMain.transform.localEulerAngles=cameraMainRot;
		cameraMain.fieldOfView =60;
	}
	#endregion
}
}
