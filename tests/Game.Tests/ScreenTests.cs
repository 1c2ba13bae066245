/*
 * Drives the menu dialogs and the shoot mode through button clicks on UI3D pages. Each test checks
 * which pages are shown, the Player_BCS data, saved Perfs_BCS values and the Main_BCS and Game_BCS
 * steps. P_Reset must run first, because these classes hold their state in statics.
 * AndroidStatic.Paid decides whether a buy click succeeds: tests set it before the click and clear
 * it afterwards. Shoot counters are saved per day, under an AI key followed by Today.
 */
using System;
using System.IO;
using FENRATRA;
using QUALARA;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ScreenTests
	{
		/// <summary>
		/// The date suffix in yyyyMMdd form, the same one used by the daily shoot counter keys.
		/// </summary>
		static string Today { get { return DateTime.Now.ToString("yyyyMMdd"); } }

		// Scene and PlayerPrefs, the player, the pay stand-in, the dialogs' callbacks, messages, fade.
		static void P_Reset()
		{
			Engine.Clear();
			Player_BCS.me = new Player_BCS();
			AndroidStatic.Paid = false;
			UIEV_BuyG.E_End_Once = null;
			UIEV_BuyD.E_End_Once = null;
			UIEV_Unlock.E_End_Once = null;
			MessageS_FENRATRA.Queue.Clear();
			MessageS_FENRATRA.Current = null;
			UIEV_FX.Fade_End();
			Main_BCS.Step = Main_BCS.MainStep.Main_Enter;
			// Runs after Engine.Clear, like the rest of the reset, so the shoot AI data is loaded
			// fresh for every test.
			ShootCarAICtr_BCS.Load();
		}

		/// <summary>
		/// activeSelf reads only the object's own flag, not whether its parents are active.
		/// </summary>
		static bool P_Shown(Component p_c) { return p_c.gameObject.activeSelf; }

		[Fact]
		public void AboutShowsVersionOverSetupAndToCharaEntersCharaThatReturnsToSetup()
		{
			P_Reset();
			UIEV_About.Init();
			Assert.True(P_Shown(UI3D.About.Page));
			Assert.Equal("2.4.7", UI3D.About.Num.Version.Value);
			UI3D.Setup.Hide();
			UIEV_Chara.Step_Back = Main_BCS.MainStep.Main_Enter;

			// To_Chara hides About, shows Setup and moves to Chara_Enter. It sets the Chara back
			// step to Setup_Enter, so leaving Chara returns to Setup.
			UIEV_About.To_Chara();
			Assert.False(P_Shown(UI3D.About.Page));
			Assert.True(P_Shown(UI3D.Setup.Page));
			Assert.Equal(Main_BCS.MainStep.Chara_Enter, Main_BCS.Step);
			Assert.Equal(Main_BCS.MainStep.Setup_Enter, UIEV_Chara.Step_Back);
		}

		[Fact]
		public void BuyGoldShowsCheapestGradeAndUnpaidAnswerClosesWithFalse()
		{
			P_Reset();
			bool? ok = null;
			// For a shortfall of 50000 the cheapest grade costs 6 and gives 60000. The fade stays
			// at 0.5 while the dialog is open.
			UIEV_BuyG.Run(50000, (p_ok, p_cnt) => { ok = p_ok; Assert.Equal(0, p_cnt); });
			Assert.True(P_Shown(UI3D.BuyG.Page));
			Assert.Equal("50000", UI3D.BuyG.Num.Lack.Value);
			Assert.Equal("6", UI3D.BuyG.Num.Price.Value);
			Assert.Equal("60000", UI3D.BuyG.Num.Gold.Value);
			Assert.Equal(0.5f, UIEV_FX.Alpha);

			// Unpaid: the callback gets false with a count of 0, the page and fade close, and no
			// gold is added.
			UI3D.BuyG.Btn.Buy.Click();
			Assert.False(ok);
			Assert.False(P_Shown(UI3D.BuyG.Page));
			Assert.Equal(0f, UIEV_FX.Alpha);
			Assert.Equal(0, Player_BCS.me.Data.Gold);
			Assert.False(UIEV_BuyG.isActive);
		}

		// 130000: the first purchase's double makes grade 1 (2 x 120000) enough; without it grade 2.
		[Theory]
		[InlineData(false, "12", 240000, 120000)]
		[InlineData(true, "20", 200000, 200000)]
		public void BuyGoldPicksCheapestGradeCountingFirstDoubleAndPaysOnTestsCall(bool p_bought, string p_price, int p_gold, int p_cnt)
		{
			P_Reset();
			// Setting setFCD_Gold(i, 1) for grades 0 to 2 uses up their first-purchase double.
			// Gold gets the doubled amount, while the callback count reports only the grade's base
			// 120000 when the double applies.
			if (p_bought) for (int i = 0; i < 3; i++) Player_BCS.me.Data.setFCD_Gold(i, 1);
			int cnt = -1;
			UIEV_BuyG.Run(130000, (p_ok, p_c) => { Assert.True(p_ok); cnt = p_c; });
			Assert.Equal(p_price, UI3D.BuyG.Num.Price.Value);

			AndroidStatic.Paid = true;
			UI3D.BuyG.Btn.Buy.Click();
			Assert.Equal(p_gold, Player_BCS.me.Data.Gold);
			Assert.Equal(p_cnt, cnt);
			Assert.False(P_Shown(UI3D.BuyG.Page));
			AndroidStatic.Paid = false;
		}

		[Fact]
		public void UnlockUnpaidClosesAndPaidUnlocksAndQueuesMessages()
		{
			P_Reset();
			bool? ok = null;
			// Init(true) picks the in-game unlock page and Init(false) the main-menu one;
			// UI3D.Unlock points at the page that was picked. The end callback is set after each
			// Init.
			UIEV_Unlock.Init(true);
			UIEV_Unlock.E_End_Once = p_ok => ok = p_ok;
			Assert.Same(UI3D.Unlock_inGame, UI3D.Unlock);
			Assert.True(P_Shown(UI3D.Unlock_inGame.Page));
			UI3D.Unlock.Btn.Buy.Click();
			Assert.False(ok);
			Assert.False(P_Shown(UI3D.Unlock_inGame.Page));
			// A failed purchase leaves mUnLockBool at 0.
			Assert.Equal(0, UIEV_Unlock.mUnLockBool);

			UIEV_Unlock.Init(false);
			UIEV_Unlock.E_End_Once = p_ok => ok = p_ok;
			Assert.Same(UI3D.Unlock_inMain, UI3D.Unlock);
			AndroidStatic.Paid = true;
			// A paid unlock stores b-u as 1, sets both unlock flags, grants 120000 gold and shows
			// the obtain message. The three chase-ready messages are queued behind it; InGame is
			// false because this came from the main menu.
			UI3D.Unlock.Btn.Buy.Click();
			AndroidStatic.Paid = false;
			Assert.True(ok);
			Assert.Equal(1, Perfs_BCS.GetInt("b-u"));
			Assert.Equal(1, Player_BCS.me.Data.Unlock_Free);
			Assert.Equal(1, Player_BCS.me.Data.Unlock_Story);
			Assert.Equal(120000, Player_BCS.me.Data.Gold);
			Assert.False(MessageS_FENRATRA.InGame);
			Assert.Equal(MessageDescrip_BCS.Obtain_Unlock, MessageS_FENRATRA.Current.Descrip);
			Assert.Equal(new object[] { MessageBonusType_BCS.Gold, 120000 }, MessageS_FENRATRA.Current.Args);
			Assert.Equal(new[] { MessageDescrip_BCS.ChaseReady_1, MessageDescrip_BCS.ChaseReady_2, MessageDescrip_BCS.ChaseReady_3 },
				Array.ConvertAll(MessageS_FENRATRA.Queue.ToArray(), m => m.Descrip));
		}

		[Fact]
		public void UnlockChaseNoMarksItsStepOverAndYesReturnsToMain()
		{
			P_Reset();
			// true shows the chase title and false the deposer title. Each No answer marks only
			// its own step over: Success13 on the first run, the raider tutorial on the second.
			UIEV_UnlockChase.Init(true);
			Assert.True(P_Shown(UI3D.UnlockChase.Img.Font_Chase));
			Assert.False(P_Shown(UI3D.UnlockChase.Img.Font_Deposer));
			UI3D.UnlockChase.Btn.No.Click();
			Assert.Equal(UIEV_Main.Success13.Over, UIEV_Main.mSuccess13);
			Assert.Equal(Raiders_FENRATRA.RaiderTutorialStep.None, Raiders_FENRATRA.mRaiderTutorialStep);

			UIEV_UnlockChase.Init(false);
			Assert.True(P_Shown(UI3D.UnlockChase.Img.Font_Deposer));
			UI3D.UnlockChase.Btn.No.Click();
			Assert.Equal(Raiders_FENRATRA.RaiderTutorialStep.Over, Raiders_FENRATRA.mRaiderTutorialStep);

			UIEV_UnlockChase.Init(false);
			// Yes closes the dialog, ends the game and sets the return step to Main_Enter.
			UI3D.UnlockChase.Btn.Yes.Click();
			Assert.False(UIEV_UnlockChase.isActive);
			Assert.False(P_Shown(UI3D.UnlockChase.Page));
			Assert.Equal(Game_BCS.GameStep.End, Game_BCS.Step);
			Assert.Equal(Main_BCS.MainStep.Main_Enter, Main_BCS.Next_BackFromGame);
		}

		[Theory]
		[InlineData(0, "oneear", 1, 3)]
		[InlineData(2, "apedoctor", 3, 5)]
		public void ShootStartGoPlaysFreeAndEntersTheGame(int p_ai, string p_key, int p_arena, int p_energy)
		{
			P_Reset();
			Shoot_BCS.uiAiIndex = p_ai;
			Shoot_BCS.StartGo();
			Assert.Equal(p_energy, Shoot_BCS.GameAI.energy);
			Assert.Equal(Game_BCS.PlayMode.Shoot, Game_BCS.GameMode);
			Assert.Equal(Game_BCS.PlayType.Free, Game_BCS.GameType);
			Assert.Equal(p_arena, Arena_BCS.Current.ID);
			Assert.Same(Value_BCS.Free.getData((int)Game_BCS.PlayMode.Shoot, p_arena), Value_BCS.Free.Current);
			Assert.Equal(Main_BCS.MainStep.Game_Enter, Main_BCS.Step);
			// The free play is counted under key plus Today, while the purchase counter under key
			// + "pur" + Today stays 0.
			Assert.Equal(1, Perfs_BCS.GetInt(p_key + Today));
			Assert.Equal(0, Perfs_BCS.GetInt(p_key + "pur" + Today));
		}

		[Fact]
		public void ShootPastFreePlaysTakesTenJadeAndCountsThePurchase()
		{
			P_Reset();
			// With 3 plays already made today, the next play is no longer free. It takes 10 jade
			// (25 to 15), adds 10 to JadeSpend, and counts one purchase and a fourth play.
			Perfs_BCS.SetInt("bearboos" + Today, 3);
			Player_BCS.me.Data.Jade = 25;
			Shoot_BCS.uiAiIndex = 1;
			Shoot_BCS.StartGo();
			Assert.Equal(15, Player_BCS.me.Data.Jade);
			Assert.Equal(10, Player_BCS.me.Data.JadeSpend);
			Assert.Equal(1, Shoot_BCS.GetPurShootTimes(1));
			Assert.Equal(4, Shoot_BCS.GetPlayShootTimes(1));
			Assert.Equal(Main_BCS.MainStep.Game_Enter, Main_BCS.Step);
		}

		// The page is hidden by the time StartGo's callback hears the unpaid answer.
		[Fact]
		public void ShootShortOfJadeShowsBuyJadePageAndUnpaidBuyHidesItWithFalse()
		{
			P_Reset();
			Perfs_BCS.SetInt("oneear" + Today, 3);
			// Four jade falls short of the 10 needed, so the buy-jade page opens with 60 jade for
			// price 6. The lack is 6 (10 - 4), and the main step is unchanged.
			Player_BCS.me.Data.Jade = 4;
			Shoot_BCS.uiAiIndex = 0;
			Shoot_BCS.StartGo();
			Assert.True(P_Shown(UI3D.BuyD.Page));
			Assert.Equal("60", UI3D.BuyD.Num.Jade.Value);
			Assert.Equal("6", UI3D.BuyD.Num.Lack.Value);
			Assert.Equal("6", UI3D.BuyD.Num.Price.Value);
			Assert.Equal(Main_BCS.MainStep.Main_Enter, Main_BCS.Step);
			bool? ok = null, shown = null;
			// Wraps the pending callback to record whether the page is visible at the moment of
			// the answer, then forwards to the original so StartGo's own handling still runs.
			UIEV_BuyD.D_End cb = UIEV_BuyD.E_End_Once;
			UIEV_BuyD.E_End_Once = (p_ok, p_cnt) => { ok = p_ok; shown = P_Shown(UI3D.BuyD.Page); cb(p_ok, p_cnt); };

			UI3D.BuyD.Btn.Buy.Click();
			Assert.False(ok);
			Assert.False(shown);
			Assert.False(P_Shown(UI3D.BuyD.Page));
			Assert.False(UIEV_BuyD.isActive);
			Assert.Equal(4, Player_BCS.me.Data.Jade);
			// Nothing is charged, and the play count stays at 3.
			Assert.Equal(3, Shoot_BCS.GetPlayShootTimes(0));
			Assert.Equal(Main_BCS.MainStep.Main_Enter, Main_BCS.Step);
		}

		// In game, a retry short of jade buys jade; once paid (the test's own call) ReLoad charges and restarts.
		[Fact]
		public void ShootReLoadShortOfJadeChargesAfterPaidTopUp()
		{
			P_Reset();
			Shoot_BCS.uiAiIndex = 0;
			// The first StartGo is a free play that enters the game. The counters and the step are
			// then set back, so ReLoad is the only thing that can move the step to Game_Enter.
			Shoot_BCS.StartGo();
			Perfs_BCS.SetInt("oneear" + Today, 3);
			Player_BCS.me.Data.Jade = 4;
			Main_BCS.Step = Main_BCS.MainStep.Main_Enter;

			// ReLoad(true, 0) finds the player 6 jade short and opens the buy-jade page.
			Shoot_BCS.ReLoad(true, 0);
			Assert.True(UIEV_BuyD.isActive);
			Assert.Equal(6, UIEV_BuyD.Lack);

			AndroidStatic.Paid = true;
			UI3D.BuyD.Btn.Buy.Click();
			AndroidStatic.Paid = false;
			// The 60 bought are added to the 4 held, then the 10 for the play are charged, leaving
			// 54.
			Assert.Equal(4 + 60 - 10, Player_BCS.me.Data.Jade);
			Assert.Equal(1, Shoot_BCS.GetPurShootTimes(0));
			Assert.Equal(4, Shoot_BCS.GetPlayShootTimes(0));
			Assert.False(UIEV_BuyD.isActive);
			Assert.Equal(Main_BCS.MainStep.Game_Enter, Main_BCS.Step);
		}

		[Fact]
		public void ShootBestTimeKeepsTheLower()
		{
			P_Reset();
			// An AI with no saved time reads 0. Only a lower time replaces the stored one, so 45
			// is ignored, and times are kept per AI index.
			Assert.Equal(0f, Shoot_BCS.GetBestTime(1));
			Shoot_BCS.SaveBestTime(1, 42.5f);
			Shoot_BCS.SaveBestTime(1, 45f);
			Assert.Equal(42.5f, Shoot_BCS.GetBestTime(1));
			Shoot_BCS.SaveBestTime(1, 40.1f);
			Assert.Equal(40.1f, Shoot_BCS.GetBestTime(1));
			Assert.Equal(0f, Shoot_BCS.GetBestTime(0));
		}

		[Fact]
		public void ShootEndCreatCamPutsTheEndCameraUnderTheUserCar()
		{
			P_Reset();
			// Builds the Cameras/CarCameraRig/Pivot/Camera_Main chain and a disabled user car,
			// cha001, under Car_1.
			Transform cam = GO_QUALARA.New("Camera_Main", GO_QUALARA.New("Pivot", GO_QUALARA.New("CarCameraRig", GO_QUALARA.New("Cameras", null))));
			CarMove_FENRATRA car = GO_QUALARA.New("cha001", GO_QUALARA.New("Car_1", null)).gameObject.AddComponent<CarMove_FENRATRA>();
			car.isUser = true;
			car.enabled = false;

			Shoot_BCS.ShootEndCreatCam();
			// ShootEndCreatCam adds a CameraControl child at the car's origin carrying
			// ShootEndCameras. After one frame Camera_Main hangs under it at (0, 2, -6), and the
			// control has turned 1 degree about y.
			Transform ctl = car.transform.Find("CameraControl");
			Assert.Equal(Vector3.zero, ctl.localPosition);
			Assert.NotNull(ctl.GetComponent<ShootEndCameras>());
			Engine.Frame();
			Assert.Same(ctl, cam.parent);
			Assert.Equal(new Vector3(0f, 2f, -6f), cam.localPosition);
			Assert.Equal(1f, ctl.localEulerAngles.y, 3);
		}

		[Fact]
		public void LogSavesToLogFileThenToNumberedFileAfterNew()
		{
			// Each logged line ends in CRLF. Save writes log_bcs.txt; after New, it writes only
			// the later lines to log_bcs_1.txt. Both files go in the working directory and are
			// deleted at the end.
			Log_BCS.Log("first");
			Log_BCS.Save();
			Assert.Equal("first\r\n", File.ReadAllText("log_bcs.txt"));
			Log_BCS.New();
			Log_BCS.Log("second");
			Log_BCS.Save();
			Assert.Equal("second\r\n", File.ReadAllText("log_bcs_1.txt"));
			File.Delete("log_bcs.txt");
			File.Delete("log_bcs_1.txt");
		}
	}
}
