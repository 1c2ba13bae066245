/*
 * Runs a daily-limited challenge mode in which the player faces one of three AI opponents, chosen
 * by uiAiIndex 0, 1 or 2. StartGo picks the opponent and reads today's play count from Perfs_BCS,
 * under a key made of the opponent key and the current date. The first playTimes plays each day
 * are free; later ones cost jade, and the buy dialog opens when jade is short. LoadShootGame sets
 * the mode, arena and values, resets round counters and enters the game. ReLoad and ReStart replay
 * the current opponent with its cached starting energy. For each opponent only the lowest best
 * time is stored.
 */
namespace FENRATRA
{
    using QUALARA;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class Shoot_BCS
    {
        public const string AICharaApeDoctorKey = "apedoctor";
        public const string AICharaApeDoctorPurKey = "apedoctorpur";
        public const string AICharaBearBoosKey = "bearboos";
        public const string AICharaBearBoosPurKey = "bearboospur";
        public const string AICharaOneEarKey = "oneear";
        public const string AICharaOneEarPurKey = "oneearpur";
        public const string shootPlayerBestTime = "shootplayerbesttime";
        public const string shootOneearBestTime = "shootOneearbesttime";
        public const string shootBearboosBestTime = "shootBearboosbesttime";
        public const string shootApedoctorBestTime = "shootApedoctorbesttime";
        /// <summary>
        /// Arena index for each opponent; StartGo passes the same numbers 1, 2 and 3 as literals to
        /// CheckTodayTimes.
        /// </summary>
        private const int oneEarAre = 1;
        private const int apeDoctorAre = 3;
        /// <summary>
        /// Character slot that LoadBlackCat puts into the player's selection.
        /// </summary>
        public const int blackCatIndex = 3;
        private const int bearBoosAre = 2;
        public static bool canShoot;
        private static int aiShootedTimes;
        public static ShootAI apeDoctor;
        /// <summary>
        /// apeBlood, bearBlood and earBlood cache each opponent's starting energy the first time
        /// StartGo finds the field at zero. ReStart copies it back into the AI, so a replay starts
        /// from that energy even after a round lowered it.
        /// </summary>
        private static int apeBlood;
        private static float apeBestTime;
        public static ShootAI bearBoos;
        private static int bearBlood;
        private static float bearBestTime;
        public static int charaSelectCurrent;
        public static bool gameGo;
        public static float hitslevel01 = 0.7f;
        public static float hitslevel02 = 1f;
        public static bool isMissiled;
        public static ShootAI oneEar;
        private static int earBlood;
        private static float oneBestTime;
        private static float playerUseTime;
        private static int playerShootTimes;
        public static int playerPC;
        public static int playercountTime;
        public static PlayType playType;
        /// <summary>
        /// Free plays per opponent per day; any play beyond this count costs timesPrice jade.
        /// </summary>
        public static int playTimes = 3;
        private static Dictionary<string, int> la = null;
        private static Dictionary<string, int> lb = null;
        public static int uiAiIndex = 0;
        private static ShootAI gameAI;
        public static int useTimelevel01 = 30;
        public static int useTimelevel02 = 15;
        public static int useTimelevel02_ape = 25;
        public static int useTimelevel02_bear = 20;
        public static int useTimelevel02_one = 15;
        public static int useTimelevel03 = 20;
        /// <summary>
        /// Jade charged for one extra play; a player holding 4 jade is sent to the buy dialog for
        /// the shortfall of 6.
        /// </summary>
        private static int timesPrice = 10;

        public static int ShootBlackCatIndex
        {
            // Gives slot 6 when role 6 is usable, otherwise 3, the same value as blackCatIndex.
            get =>
                (!Player_BCS.me.Role[6].Usable ? 3 : 6);
        }

        public static ShootAI GameAI
        {
            get =>
                gameAI;
            set
            {
                gameAI = value;
            }
        }

        public static int PlayerShootTimes
        {
            get =>
                playerShootTimes;
            set
            {
                playerShootTimes = value;
            }
        }

        public static int AIShootedTimes
        {
            get =>
                aiShootedTimes;
            set
            {
                aiShootedTimes = value;
            }
        }

        public static float PlayerUseTime
        {
            get =>
                playerUseTime;
            set
            {
                playerUseTime = value;
            }
        }

        public static float mOneBestTime
        {
            get
            {
                // Rereads storage on every access, so the cached field matches the saved value and
                // not just the last assignment.
                oneBestTime = Perfs_BCS.GetFloat(shootOneearBestTime);
                return oneBestTime;
            }
            set
            {
                // A stored 0 means no record yet, so the first time is saved as given; after that
                // only a lower time replaces it. With 42.5 stored, 40 is saved and 50 leaves 42.5.
                if (mOneBestTime != 0f)
                {
                    if (value >= mOneBestTime)
                    {
                        oneBestTime = mOneBestTime;
                    }
                    else
                    {
                        oneBestTime = value;
                    }
                }
                else
                {
                    oneBestTime = value;
                }
                Perfs_BCS.SetFloat(shootOneearBestTime, oneBestTime);
            }
        }

        public static float mBearBestTime
        {
            get
            {
                bearBestTime = Perfs_BCS.GetFloat(shootBearboosBestTime);
                return bearBestTime;
            }
            set
            {
                // Same keep-the-lowest rule as mOneBestTime, applied to the bear opponent's key.
                if (mBearBestTime != 0f)
                {
                    if (value >= mBearBestTime)
                    {
                        bearBestTime = mBearBestTime;
                    }
                    else
                    {
                        bearBestTime = value;
                    }
                }
                else
                {
                    bearBestTime = value;
                }
                Perfs_BCS.SetFloat(shootBearboosBestTime, bearBestTime);
            }
        }

        public static float mApeBestTime
        {
            get
            {
                apeBestTime = Perfs_BCS.GetFloat(shootApedoctorBestTime);
                return apeBestTime;
            }
            set
            {
                // Same keep-the-lowest rule, applied to the ape opponent's key.
                if (mApeBestTime != 0f)
                {
                    if (value >= mApeBestTime)
                    {
                        apeBestTime = mApeBestTime;
                    }
                    else
                    {
                        apeBestTime = value;
                    }
                }
                else
                {
                    apeBestTime = value;
                }
                Perfs_BCS.SetFloat(shootApedoctorBestTime, apeBestTime);
            }
        }

        /// <summary>
        /// Index 0 is the one-ear opponent, 1 the bear and 2 the ape, matching uiAiIndex; any other
        /// index is ignored.
        /// </summary>
        public static void SaveBestTime(int index, float time)
        {
            switch (index)
            {
                case 0:
                    mOneBestTime = time;
                    break;

                case 1:
                    mBearBestTime = time;
                    break;

                case 2:
                    mApeBestTime = time;
                    break;
            }
        }

        /// <summary>
        /// An index outside 0 to 2 returns 0, the same value as an opponent with no recorded time.
        /// </summary>
        public static float GetBestTime(int index)
        {
            float time = 0f;
            switch (index)
            {
                case 0:
                    time = mOneBestTime;
                    break;

                case 1:
                    time = mBearBestTime;
                    break;

                case 2:
                    time = mApeBestTime;
                    break;
            }
            return time;
        }

        /// <summary>
        /// Difference between playercountTime and the time used; with 30 and 12.5 it gives 17.5.
        /// </summary>
        public static float PlayerTakeTime =>
            (playercountTime - PlayerUseTime);

        public static void DebugStartGo()
        {
            // Forces the ape opponent before starting.
            uiAiIndex = 2;
            StartGo();
        }

        /// <summary>
        /// Reads the energy of oneEar, bearBoos or apeDoctor, so those fields must be assigned
        /// first; an index outside 0 to 2 does nothing.
        /// </summary>
        public static void StartGo()
        {
            switch (uiAiIndex)
            {
                case 0:
                    playType = PlayType.OneEar;
                    gameAI = oneEar;
                    // Only the first nonzero value seen is kept, so later restarts restore the
                    // energy the opponent had when it was first started.
                    if (earBlood == 0)
                    {
                        earBlood = oneEar.energy;
                    }
                    CheckTodayTimes("oneear", 1);
                    break;

                case 1:
                    playType = PlayType.BearBoos;
                    gameAI = bearBoos;
                    if (bearBlood == 0)
                    {
                        bearBlood = bearBoos.energy;
                    }
                    CheckTodayTimes("bearboos", 2);
                    break;

                case 2:
                    playType = PlayType.ApeDoctor;
                    gameAI = apeDoctor;
                    if (apeBlood == 0)
                    {
                        apeBlood = apeDoctor.energy;
                    }
                    CheckTodayTimes("apedoctor", 3);
                    break;
            }
        }

        /// <summary>
        /// Replays the current opponent. Under the daily free limit it restarts at once. Past the
        /// limit, p_ok false stops here. Enough jade pays timesPrice, records the purchase and
        /// restarts. Too little jade hides the fail label and opens the buy dialog with ReLoad as
        /// its callback, so the dialog's result re-enters here as p_ok.
        /// </summary>
        public static void ReLoad(bool p_ok, int p_cnt)
        {
            switch (playType)
            {
                case PlayType.OneEar:
                    if (GetPlayShootTimes(0) < playTimes)
                    {
                        ReStart();
                    }
                    else
                    {
                        if (!p_ok)
                        {
                            return;
                        }
                        if (Player_BCS.me.Data.Jade >= timesPrice)
                        {
                            Player_BCS.me.Data.Jade -= timesPrice;
                            Player_BCS.me.Data.JadeSpend += timesPrice;
                            SavePurShootTimes("oneearpur");
                        }
                        else
                        {
                            UI3D.Result.Img.font_chaseFail.Hide();
                            UIEV_BuyD.Run(timesPrice - Player_BCS.me.Data.Jade, true, new UIEV_BuyD.D_End(Shoot_BCS.ReLoad));
                            return;
                        }
                        ReStart();
                    }
                    break;

                case PlayType.BearBoos:
                    if (GetPlayShootTimes(1) < playTimes)
                    {
                        ReStart();
                    }
                    else
                    {
                        if (!p_ok)
                        {
                            return;
                        }
                        if (Player_BCS.me.Data.Jade >= timesPrice)
                        {
                            Player_BCS.me.Data.Jade -= timesPrice;
                            Player_BCS.me.Data.JadeSpend += timesPrice;
                            SavePurShootTimes("bearboospur");
                        }
                        else
                        {
                            UI3D.Result.Img.font_chaseFail.Hide();
                            UIEV_BuyD.Run(timesPrice - Player_BCS.me.Data.Jade, true, new UIEV_BuyD.D_End(Shoot_BCS.ReLoad));
                            return;
                        }
                        ReStart();
                    }
                    break;

                case PlayType.ApeDoctor:
                    if (GetPlayShootTimes(2) < playTimes)
                    {
                        ReStart();
                    }
                    else
                    {
                        if (!p_ok)
                        {
                            return;
                        }
                        if (Player_BCS.me.Data.Jade >= timesPrice)
                        {
                            Player_BCS.me.Data.Jade -= timesPrice;
                            Player_BCS.me.Data.JadeSpend += timesPrice;
                            SavePurShootTimes("apedoctorpur");
                        }
                        else
                        {
                            UI3D.Result.Img.font_chaseFail.Hide();
                            UIEV_BuyD.Run(timesPrice - Player_BCS.me.Data.Jade, true, new UIEV_BuyD.D_End(Shoot_BCS.ReLoad));
                            return;
                        }
                        ReStart();
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs gameAI set by StartGo. Restores the cached energy, counts the play for today and
        /// clears the round counters. It then reports the mode through TalkingData and calls the
        /// result screen's BuyShootAgainCallBack.
        /// </summary>
        private static void ReStart()
        {
            string str = "ReShootMode,";
            switch (playType)
            {
                case PlayType.OneEar:
                    gameAI.energy = earBlood;
                    SavePlayShootTimes("oneear");
                    str = str + "OneEar";
                    break;

                case PlayType.BearBoos:
                    gameAI.energy = bearBlood;
                    SavePlayShootTimes("bearboos");
                    str = str + "BearBoos";
                    break;

                case PlayType.ApeDoctor:
                    gameAI.energy = apeBlood;
                    SavePlayShootTimes("apedoctor");
                    str = str + "ApeDoctor";
                    break;
            }
            ResetShoot();
            AndroidStatic.TalkingDataEventValue("shoottype", str);
            UIEV_Result.BuyShootAgainCallBack();
        }

        /// <summary>
        /// Order matters: GameMode and the arena are set before LoadValue, which reads both to pick
        /// the free-mode data. The play is counted only after the game step begins, and for a
        /// bought play after its purchase.
        /// </summary>
        private static void LoadShootGame(int areIndex)
        {
            string str = "ShootMode,";
            UIEV_Chase.isGo = true;
            Game_BCS.GameType = Game_BCS.PlayType.Free;
            Game_BCS.GameMode = Game_BCS.PlayMode.Shoot;
            UIEV_Quick.setArena(areIndex);
            LoadValue();
            ResetShoot();
            Main_BCS.Step = Main_BCS.MainStep.Game_Enter;
            UIEV_FX.Fade_Begin();
            switch (playType)
            {
                case PlayType.OneEar:
                    SavePlayShootTimes(0);
                    str = str + "OneEar";
                    break;

                case PlayType.BearBoos:
                    SavePlayShootTimes(1);
                    str = str + "BearBoos";
                    break;

                case PlayType.ApeDoctor:
                    SavePlayShootTimes(2);
                    str = str + "ApeDoctor";
                    break;
            }
            AndroidStatic.TalkingDataEventValue("shoottype", str);
        }

        /// <summary>
        /// Saves the current selection in charaSelectCurrent, then replaces it with blackCatIndex.
        /// </summary>
        private static void LoadBlackCat()
        {
            charaSelectCurrent = Player_BCS.me.Data.Selected;
            Player_BCS.me.Data.Selected = blackCatIndex;
        }

        public static void RecoveryChara()
        {
        }

        private static void LoadValue()
        {
            // The game mode's integer value and the arena set by setArena select the free-mode
            // data, which becomes current together with its arena.
            int mode = (int)Game_BCS.GameMode;
            Value_Free_BCS.FreeData data = Value_BCS.Free.getData(mode, UIEV_Quick.getArena());
            Value_BCS.Free.Current = data;
            Arena_BCS.Current = data.Arena;
        }

        /// <summary>
        /// Clears the per-round state; it runs both when a game loads and on each restart.
        /// </summary>
        private static void ResetShoot()
        {
            isMissiled = false;
            PlayerShootTimes = 0;
            AIShootedTimes = 0;
            ShootCarAICtr_BCS.intResult = 0;
        }

        /// <summary>
        /// Builds a day stamp from the local clock: the year, then the month and the day, each
        /// padded to two digits. Every count key is scoped to one local calendar day, so counts
        /// start over when the day changes.
        /// </summary>
        private static string GetNowTime()
        {
            string str = string.Empty;
            object obj2 = str;
            str = string.Concat(new object[] { obj2, DateTime.Now.Year, "" });
            object[] objArray1 = new object[] { str, DateTime.Now.Month.ToString("00"), "" };
            str = string.Concat(objArray1);
            object[] objArray2 = new object[] { str, DateTime.Now.Day.ToString("00"), "" };
            return string.Concat(objArray2);
        }

        /// <summary>
        /// Under playTimes plays today the game loads free. Past that it also loads without charge
        /// when today's play count equals today's purchase count; otherwise a purchase is tried.
        /// With 3 plays and none bought, the fourth attempt goes to purchase.
        /// </summary>
        private static void CheckTodayTimes(string aikey, int areIndex)
        {
            if (GetPlayShootTimes(aikey) < playTimes)
            {
                LoadShootGame(areIndex);
            }
            else if (GetPlayShootTimes(aikey) == GetPurShootTimesByAi(aikey))
            {
                LoadShootGame(areIndex);
            }
            else
            {
                PurPlayTimesByAI(aikey, areIndex);
            }
        }

        /// <summary>
        /// Maps the opponent key to its purchase key; an unknown key does nothing.
        /// </summary>
        private static void PurPlayTimesByAI(string aikey, int areanIndex)
        {
            switch (aikey)
            {
                case "oneear":
                    PurPlayTimes("oneearpur", areanIndex);
                    break;

                case "bearboos":
                    PurPlayTimes("bearboospur", areanIndex);
                    break;

                case "apedoctor":
                    PurPlayTimes("apedoctorpur", areanIndex);
                    break;
            }
        }

        /// <summary>
        /// With enough jade it charges, records the purchase and loads the game, in that order.
        /// Otherwise it opens the buy dialog for the shortfall with CallBack, which does not start
        /// the game.
        /// </summary>
        private static void PurPlayTimes(string aiPurkey, int areIndex)
        {
            if (Player_BCS.me.Data.Jade >= timesPrice)
            {
                Player_BCS.me.Data.Jade -= timesPrice;
                Player_BCS.me.Data.JadeSpend += timesPrice;
                SavePurShootTimes(aiPurkey);
                LoadShootGame(areIndex);
            }
            else
            {
                UIEV_BuyD.Run(timesPrice - Player_BCS.me.Data.Jade, false, new UIEV_BuyD.D_End(Shoot_BCS.CallBack));
            }
        }

        /// <summary>
        /// Buy dialog callback for PurPlayTimes; on success it only logs a message.
        /// </summary>
        public static void CallBack(bool p_ok, int p_cnt)
        {
            if (p_ok)
            {
                Debug_BCS.Log("购买成功");
            }
        }

        /// <summary>
        /// Price that grows with today's purchases: 10 with none, 30 after one, 50 after two.
        /// </summary>
        private static int GetCurrentJadeNum(string aiPurkey) =>
            ((GetPurShootTimes(aiPurkey) * 20) + 10);

        /// <summary>
        /// Ends the run on the user's car, then adds a CameraControl child with identity local
        /// position, rotation and scale, so it sits at the car's origin and carries
        /// ShootEndCameras.
        /// </summary>
        public static void ShootEndCreatCam()
        {
            CarMove_FENRATRA.User.SlopeGameOver();
            Transform parent = CarMove_FENRATRA.User.transform;
            Transform cameraControl = GO_QUALARA.New("CameraControl", parent);
            cameraControl.localPosition = Vector3.zero;
            cameraControl.localEulerAngles = Vector3.zero;
            cameraControl.localScale = Vector3.one;
            cameraControl.gameObject.AddComponent<ShootEndCameras>();
        }

        public static void Init()
        {
        }

        public static void LoadLevel()
        {
        }

        public static void Result()
        {
        }

        /// <summary>
        /// Today's play count for storage index 0 to 2; any other index gives 0.
        /// </summary>
        public static int GetPlayShootTimes(int index)
        {
            int num = 0;
            switch (index)
            {
                case 0:
                    num = GetPlayShootTimes("oneear");
                    break;

                case 1:
                    num = GetPlayShootTimes("bearboos");
                    break;

                case 2:
                    num = GetPlayShootTimes("apedoctor");
                    break;
            }
            return num;
        }

        /// <summary>
        /// The key is the opponent key followed by today's stamp, so each day reads a separate
        /// count.
        /// </summary>
        private static int GetPlayShootTimes(string aikey) =>
            Perfs_BCS.GetInt(aikey + GetNowTime());

        public static void SavePlayShootTimes(int index)
        {
            switch (index)
            {
                case 0:
                    SavePlayShootTimes("oneear");
                    break;

                case 1:
                    SavePlayShootTimes("bearboos");
                    break;

                case 2:
                    SavePlayShootTimes("apedoctor");
                    break;
            }
        }

        /// <summary>
        /// Reads, adds one and writes back under today's key; two calls in one day raise the count
        /// by two.
        /// </summary>
        public static void SavePlayShootTimes(string aikey)
        {
            int values = GetPlayShootTimes(aikey);
            values++;
            Perfs_BCS.SetInt(aikey + GetNowTime(), values);
        }

        /// <summary>
        /// Same index mapping as GetPlayShootTimes(int), applied to purchase counts.
        /// </summary>
        public static int GetPurShootTimes(int index)
        {
            int num = 0;
            switch (index)
            {
                case 0:
                    num = GetPurShootTimes("oneearpur");
                    break;

                case 1:
                    num = GetPurShootTimes("bearboospur");
                    break;

                case 2:
                    num = GetPurShootTimes("apedoctorpur");
                    break;
            }
            return num;
        }

        /// <summary>
        /// Takes a base opponent key and reads the matching purchase count; an unknown key gives 0.
        /// </summary>
        public static int GetPurShootTimesByAi(string aikey)
        {
            int num = 0;
            switch (aikey)
            {
                case "oneear":
                    num = GetPurShootTimes("oneearpur");
                    break;

                case "bearboos":
                    num = GetPurShootTimes("bearboospur");
                    break;

                case "apedoctor":
                    num = GetPurShootTimes("apedoctorpur");
                    break;
            }
            return num;
        }

        public static int GetPurShootTimes(string aiPurkey) =>
            Perfs_BCS.GetInt(aiPurkey + GetNowTime());

        /// <summary>
        /// Same read-increment-write as SavePlayShootTimes, applied to the purchase key.
        /// </summary>
        public static void SavePurShootTimes(string aiPurkey)
        {
            int values = GetPurShootTimes(aiPurkey);
            values++;
            Perfs_BCS.SetInt(aiPurkey + GetNowTime(), values);
        }

        /// <summary>
        /// Settings for one AI opponent. In this class only energy is used: StartGo caches it and
        /// ReStart restores it.
        /// </summary>
        public class ShootAI
        {
            public int initPos;
            public int trackIndex;
            public int energy;
            public int disMax;
            public int disMin;
            public int laneFre;
            public int raceAdd;
        }

        /// <summary>
        /// Values run 1 to 3, one above the 0 to 2 indices used by uiAiIndex and the storage
        /// methods.
        /// </summary>
        public enum PlayType : int
        {
            Unknown = 0,
            OneEar = 1,
            BearBoos = 2,
            ApeDoctor = 3,
            Counts = 4
        }
    }
}
