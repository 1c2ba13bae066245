/*
 * Declares the enumerations shared by the game: lottery target levels, game states, item and skill
 * types, bonus and message IDs, network states and tutorial script commands. No member has an
 * explicit value, so each is numbered by position from zero and every Count member equals the
 * number of members above it.
 */
namespace FENRATRA{
using UnityEngine;

/// <summary>
/// ロト確立の対象を限定するための@enum
/// </summary>
public enum LotteryLevel
{
	None,										// ロト対象レベル：無し
	Leve1,										// ロト対象レベル：Ｇ・Ｄ・金メダル・Ｎitro・missile
	Leve2,										// ロト対象レベル：Ｇ・Ｄ・金メダル
	Leve3,										// ロト対象レベル：Ｇ・Ｄ・
}

/// <summary>
/// ゲームの状態。
/// Unknownは、未初期化等の理由で状態が不明なことを示す。
/// Loadingは、ゲームに入ったタイミング。タイトル、メニュー、チームビルド、結果表示など。
/// Readyは、ロード後のゲームシーンで、ボタンなどの操作が何も出来ない待つだけの状態。
/// Matchは、操作プレイヤーが入力操作をできるようになっている状態。
/// </summary>
public enum GameState_BCS {
	/// <summary>
	/// Unknown is the first member, so it is the 0 value a GameState_BCS field holds before
	/// anything is assigned.
	/// </summary>
	Unknown,
	Loading,
	Ready,
	Match,
}


/// <summary>
/// 入手手段別に、入手対象アイテムの属性分けを行っている。
/// 
/// Boostとmissileは、もともとシップの自由度を狭めるものとして運営より設定されたもの。
/// Boostとmissileは互いに切磋琢磨してゲーム性を高めたいから、必ず同時に出現し必ず同時に消滅する
/// ことで、ゲーム性を直接変更しようとするものではない。
/// 当然、Boostを消失Missileの搭載率の増減もそのポリシーに基づく。
/// その意味で、ターゲットモードの報酬vs登場率の考え方とは少し解釈が違う。
/// 
/// </summary>
/// <remarks>
/// 2014年09月25日	ターゲットモードが入ったので、
/// 個別対応することに。。
/// 1行の冗長記述の代わりに、フレームワーク、シンプルに、最小で最後
/// の確立変動のための記述が必要になる。
/// </remarks>
public enum ItemType_BCS {
	/// <summary>ブーストを示す。</summary>
	Boost,
	/// <summary>ミサイルを示す。</summary>
	Missile,
	/// <summary>
	/// Stealth and Shield follow Missile, so Boost through Shield are 0 to 3 and Count is 4.
	/// </summary>
	Stealth,
	Shield,
	/// <summary>アイテムのタイプ全体を母数とした命令の対象に使う。</summary>
	Count,										// アイテムの数（ユーザーの持ち数の補正の数）
}
/// <summary>
/// スキル用タイプ
/// </summary>
public enum SkillType_BCS {
	Unknown,

	MissileLifeTime,
	BoostLifeTime,
	StealthLifeTime,
	ShieldLifeTime,

	ItemNoCost,

	/// <summary>
	/// Count here is 6: Unknown, four lifetime skills and ItemNoCost.
	/// </summary>
	Count,
}
/// <summary>
/// MTOのミスを抑える、表示とIDを結びつける。
/// </summary>
public enum MessageBonusType_BCS {
	Unknown,

	Gold,
	Diamond,
	Medal,

	Boost,
	Missile,
	Stealth,	// *1.11
	Shield,		// *1.11

	C0000,
	C0001,
	C0002,
	C0003,
	C0004,
	C0005,
	C0006,

	Story,
	Free,

	/// <summary>
	/// Count is 17 here, counting Unknown as member 0.
	/// </summary>
	Count,
}

/// <summary>
/// MTOのミスを抑える、表示とIDを結びつける。
/// </summary>
public enum MessageDescrip_BCS {
	/// <summary>
	/// Members are numbered by position, so inserting or moving one renumbers every member after
	/// it.
	/// </summary>
	Unknown,
	Buy,
	Obtain_Extra,
	Employ,
	Obtain,
	Obtain_Login_SP,
	Mission,
	Achieve,
	Lottery,
	Obtain_Unlock,
	Gift_SupremeItem,
	Gift_ValueItem,
	Gift_Novice,
	Gift_Chara,
	Gift_Experience,
	Gift_Sergeant,
	Clear_1,
	Clear_2,
	Clear_3,
	Clear_4,
	
	UnlockStage,				// ステージ選択等で新ステージが開く際のメッセージ
	MedalLow,
	
	NeedChapter2,				// チャプター解放がナンチャラ
	NeedChapter3,
	NeedChapter4,				// チャプター解放がナンチャラ
	
	ChaseReady_1,				// 章1のBC追尾開始前メッセージ
	ChaseReady_2,				// 章2のBC追尾開始前メッセージ
	ChaseReady_3,				// 章3のBC追尾開始前メッセージ

	Double,
	/// <summary>
	/// NeedChapter1 sits after Double, so it is numbered above NeedChapter2 to NeedChapter4 rather
	/// than just before them.
	/// </summary>
	NeedChapter1,				// チャプター解放がナンチャラ
	UnlockDeposer,
	Gift_Sergeant2,
	NotEmployed,				// クルーが制限枚数に達し編成ができない

	InvalidCode,				// 入力した特典コードが無効です
	Present_Gold,				// おみやげBOXに入っていたお金受け取り
	Present_Item,				// おみやげBOXに入っていたアイテム受け取り
	Present_Medal,				// おみやげBOXに入っていたメダル受け取り
	
	NeedChaseUnlock_11,
	NeedChaseUnlock_13,
	NeedChaseUnlock_22,
	NeedChaseUnlock_23,
	
	/// <summary>
	/// These are numbered in listed order, so ChallengeReady_A03 gets the highest value of the
	/// four, not the one after A02.
	/// </summary>
	ChallengeReady_A02,
	ChallengeReady_A04,
	ChallengeReady_A05,
	ChallengeReady_A03,

	InvalidScore,				// 入力したスコアが正しくありません
	TooMuch,					// 持ち金Overの処理

	Count,
}
/// <summary>
/// ネットワークの状態
/// </summary>
public enum NetState {
	Unknown,
	Wait,
	Succ,
	Fail,
}
/// <summary>
/// チュートリアルスクリプトのコマンド種別
/// </summary>
public enum TutorialScriptType {
	/// <summary>
	/// Commands are numbered in listed order; Count follows waitSelect and equals the number of
	/// command kinds including Unknown.
	/// </summary>
	Unknown,
	Arrow,
	Arrow_Dir,
	BG,
	BP_Elapsed,
	BP_End,
	Button_Hide,
	Button_Highlight,
	Button_Restore,
	Button_Show,
	Delay,
	End,
	FadeIn,
	FadeOut,
	Gold,
	Image_Hide,
	Image_Show,
	ItemCount_Boost,
	ItemCount_Missile,
	ItemCount_Shield,
	ItemCount_Stealth,
	Jade,
	Jump,
	Mask_Hide,
	Mask_Show,
	Message,
	Pause,
	Photo,
	Press,
	Prologue,
	Resume,
	Serif,
	Setup_ON,
	Scroll,
	Tip_Descrip,
	Tip_Item,
	Touch,
	UI_Hide,
	UI_Show,
	Wait,
	Shock,
	Music,
	ShootUser,
	Drift,
	NPC,
	FxBlack,
	Unlock,
	Skip,
	CanSkip,
	CharaLoad,
	TutroialBlueCatVoice,
	TutroialBlackCatVoice,
	PlayuImenu,
	HideSkipBtn,
	BP_BeforeEnd,
	BP_BCGo,
	Mask_ShowBlack,
	TipBeen_Descrip,
	HideTipBeen_Descrip,
	typeSelect,
	waitSelect,

	Count,
}
}
