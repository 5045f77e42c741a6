/*
 * Defines the player sprite's state and builds a new player. The constructor first resets the
 * defaults in InitProperties, then records the character type and who controls it. InitPlayer then
 * sets per-character names, sound prefixes, offsets and ability values, and creates the
 * animations, the shadow, the charge-attack effect, the UI and the shop. It starts the idle
 * animation, turns on keyboard or gamepad input for local players and schedules per-frame updates.
 * The Position and Visible setters copy their values to ShadowSprite, and the Energy setter spends
 * a life when a negative energy value arrives during a game.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ExitGames.Client.Photon;

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        #region Internal Declarations
        /// <summary>
        /// Backing field for CurrentPlayerAction. The property setter adds side effects when the
        /// action changes.
        /// </summary>
        PlayerActions PCurrentPlayerAction;
        public PlayerActions CurrentPlayerAction
        {
            get
            {
                return PCurrentPlayerAction;
            }
            set
            {
                // The side effects run only on a real change. Entering Idle restarts the idle
                // counter, and leaving Idle hides the speech bubble. Assigning the current value
                // again only stores it.
                if (PCurrentPlayerAction != value)
                {
                    if (value == PlayerActions.Idle)
                    {
                        ResetIdleCounter();
                    }

                    if (PCurrentPlayerAction == PlayerActions.Idle)
                    {
                        HideSpeechBubble();
                    }
                }
                PCurrentPlayerAction = value;
            }
        }

        /// <summary>
        /// Holds an AttackButtons value cast to int. InitProperties sets it to ButtonA.
        /// </summary>
        public int NextAttack { get; set; }
        public CCPoint MoveRatio { get; set; }
        public CCPoint LastMoveRatio { get; set; }
        public CCPoint TumbleRatio { get; set; }

        public PlayerTypes Player { get; set; }
        public int PlayerIndex { get; set; }
        public PlayerManagers PlayerManager { get; set; }
        public int MultiPlayerNo { get; set; }

        protected Hashtable MyMPData = new Hashtable();
        protected byte MyMPMessageNo;
        protected int MyThrownItemId;

        protected bool MyJumpPaused;

        protected bool MyShouldCreateSlideShadow;

        public float MoveAngleDiff { get; set; }
        public CCSprite ShadowSprite { get; set; }
        /// <summary>
        /// Converts between the node Position and the ground point the player stands on. With
        /// MyPlayerAnchorDiff (0,5), JumpOffset 10 and Position (100,50), the getter gives (100,
        /// 50+5-10) = (100,45). Setting (100,45) gives Position (100, 45-5+10) = (100,50), so the
        /// two directions are exact inverses.
        /// </summary>
        public override CCPoint RealPosition
        {
            get
            {
                return new CCPoint(Position.X + MyPlayerAnchorDiff.X, Position.Y + MyPlayerAnchorDiff.Y - JumpOffset);
            }
            set
            {
                Position = new CCPoint(value.X - MyPlayerAnchorDiff.X, value.Y - MyPlayerAnchorDiff.Y + JumpOffset);
            }
        }
        private CCRect PUIBoundingBox = CCRect.Zero;
        public CCRect UIBoundingBox { get { return PUIBoundingBox; } }

        protected float MyAttackPauseCounter;
        #endregion

        #region Item Properties
        public string PlayerTypePrefix = string.Empty;
        protected string PlayerSoundPrefix = string.Empty;
        public bool IsMPReady { get; set; }
        public ItemAnimations PlayerAnimation = ItemAnimations.Idle;
        protected CCPoint MyPlayerAnchorDiff = CCPoint.Zero;
        protected CCPoint MyPlayerWeaponDiff = CCPoint.Zero;
        /// <summary>
        /// Places the shadow at Position + MyPlayerAnchorDiff - (0, JumpOffset), the same point
        /// RealPosition returns. The shadow therefore stays on the ground while a jump raises the
        /// sprite. The update is skipped while the shadow runs its own actions, so those actions
        /// are not overridden.
        /// </summary>
        public override CCPoint Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;
                if (ShadowSprite != null && ShadowSprite.NumberOfRunningActions() == 0)
                {
                    ShadowSprite.Position = value + MyPlayerAnchorDiff - new CCPoint(0, JumpOffset);
                }
            }
        }

        /// <summary>
        /// Copies visibility to the shadow under the same rule as Position: only when the shadow
        /// has no running actions.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                if (ShadowSprite != null && ShadowSprite.NumberOfRunningActions() == 0)
                {
                    ShadowSprite.Visible = value;
                }
            }
        }

        /// <summary>
        /// Vertical lift of the sprite above its ground point. RealPosition and the shadow
        /// placement both subtract it.
        /// </summary>
        public float JumpOffset { get; set; }
        protected float MyJumpTimer = -1;
        protected float MyJumpSpeed = 1;
        public PlayerMoveState PlayerMoveState { get; set; }

        /// <summary>
        /// In a game (GameType not None), a negative value spends one life if any are left. The
        /// label is updated and energy refills to MyFullEnergy, with value replaced so the checks
        /// below see full energy. Example: one life, value -5 → lives 0, energy full. No lives,
        /// campaign play, local player, value -5 → energy clamped to 0. Outside a game, or for a
        /// non-negative value, the value is stored unchanged.
        /// </summary>
        public override int Energy
        {
            get
            {
                return base.Energy;
            }
            set
            {
                if (General.GameType != GameType.None && value < 0)
                {
                    if (MyLifeCount > 0)
                    {
                        MyLifeCount--;
                        UpdateLifeLabel();
                        base.Energy = MyFullEnergy;
                        value = MyFullEnergy;
                    }

                    // Outside campaign play, or for a remote player whose id is missing from
                    // CNMultiPlayer.Players, a negative value is stored as is. Otherwise only
                    // values at or below zero are clamped to 0.
                    if (!Settings.IsCampaignPlay() || (PlayerManager == PlayerManagers.Remote && !CNMultiPlayer.Players.ContainsKey(GetPlayerId())))
                    {
                        base.Energy = value;
                    }
                    else if (value <= 0)
                    {
                        base.Energy = 0;
                    }
                }
                else
                {
                    base.Energy = value;
                }

                // The energy bar is refreshed only during a game.
                if (General.GameType != GameType.None)
                {
                    UpdateEnergyBar();
                }
            }
        }

        public bool IsWaitingRevival { get; set; }

        protected CCPoint MyLastSlideShadowPosition = CCPoint.Zero;

        protected CCPoint MyLastWalkPositionDiff = CCPoint.Zero;

        /// <summary>
        /// Collection fields here start empty or with the literal values shown. The per-character
        /// ones are filled by InitPlayer.
        /// </summary>
        protected List<CNEnemySpriteBase> MyAttackPauseEnemies = new List<CNEnemySpriteBase>();
        protected ChargeAttackState MyChargeAttackState;
        protected float MyChargeAttackCountDown;
        protected int MyChargeAttackCount;
        protected CCSprite MyChargeAttackSprite;
        protected CCAction MyChargeAttackAction;
        protected int MyChargeAttackLoopSoundId = -1;
        protected ChargeMeterState MyChargeMeterState;
        protected float MyChargeAttackFallCountDown;
        protected int MySpecialAttackLevel;
        protected bool MySpecialAttackRunning;
        protected int MySpecialAttackPower = 200;
        protected List<CNItemSpriteBase> MyDaikiTornados = new List<CNItemSpriteBase>();
        protected CCRepeatForever MyThrowItemAction;
        protected float MyThrowSpeed = 320;
        /// <summary>
        /// InitPlayer fills this with one entry per Buttons value, each starting as Released.
        /// </summary>
        protected Dictionary<Buttons, CCGamePadButtonStatus> MyButtonStates = new Dictionary<Buttons, CCGamePadButtonStatus>();
        protected KeyboardState MyKeyboardState;
        private List<AttackType> MyRecentAttacks = new List<AttackType>();
        private AttackType MyCurrentAttackType;
        private float MyAttackFlyOffRatio;
        protected int MyHitEnergy = 20;
        protected Dictionary<int, GroundPunchState> MyGroundPunchStates = new Dictionary<int, GroundPunchState>();
        protected Dictionary<int, DragonFlameState> MyDragonFlameStates = new Dictionary<int, DragonFlameState>();
        #endregion

        #region Shop UI
        protected CNShopSprite MyShop;
        bool MyShopActive;
        private int MyShopSelectionIndex = -1;
        private string MyShopColor = string.Empty;
        private CCColor3B MyBeforeShopTint = CCColor3B.Black;
        private CCSprite MyShopBackgroundSprite;
        private CCSprite MyShopBackExitButton;
        private CCLabelBMFont MyShopPowerCountLabel;
        private CCLabelBMFont MyShopBackExitButtonLabel;
        Dictionary<PortraitAnimations, CCAction> MyPortraitAnimations = new Dictionary<PortraitAnimations, CCAction>();
        private ShopMenu MyShopCurrentMenu;
        private CCSprite MyShopSelectionFrameSprite;
        private CCSprite MyShopSelectionArrowSprite;
        private CNMobileStoreLayer MyMobileShop;
        #endregion

        #region UI Interface
        /// <summary>
        /// Default lives. InitPlayer overrides this on mobile and in non-campaign play.
        /// </summary>
        private int MyLifeCount = 2;
        private CCLabelBMFont MyUserNameLabel;
        private CCSprite MyPortraitSprite;
        private CCSprite MyEnergyBarSprite;
        private CCLayerColor MyEnergyBarLayer;
        private CCSprite MyChargeAttackMeterBackgroundSprite;
        private CCSprite MyChargeAttackMeterTimer;
        private CCSpriteFrame MyChargeAttackFrame;
        private CCSprite MyThrowItemSprite;
        private CCSprite MySpecialAttackMeterSprite;
        private CCLabelBMFont MyScoreLabel;
        private CCLabelBMFont MyLifeLabel;
        private CCLabelBMFont MyNameLabel;
        private CCLabelBMFont MyHitCountLabel;
        private CCLabelBMFont MyThrowItemXLabel;
        private CCLabelBMFont MyThrowItemCountLabel;
        private DateTime MyLastHitTime = DateTime.MinValue;
        private int MyScore = 0;
        private int MyHitCount = 0;
        private List<ICCRGBAProtocol> MyUIElements = new List<ICCRGBAProtocol>();
        private CCSequence MyHitStateAnimation;
        private CCSequence MyHitStateAnimation2;
        private CCSequence MyHitCountAnimation;
        private CCSequence MyHitCountAnimation2;
        private CCRepeatForever MySpecialAttackAnimation;
        private CCLabelBMFont MyContinueLabel;
        private CCLabelBMFont MyContinueCountLabel;
        private CCLabelBMFont MyContinueYesLabel;
        private CCLabelBMFont MyContinueNoLabel;
        private CCSprite MyContinueYesInput;
        private CCSprite MyContinueNoInput;
        private bool MyGameOverTextShown;

        private CCSprite MySoulSprite;
        #endregion

        #region Bonus Declarations
        /// <summary>
        /// Default continues. InitPlayer sets it to 0 on mobile and in non-campaign play.
        /// </summary>
        private int MyContinueCount = 3;
        public float MySkillScore;
        public int MySkillPurchaseCount;

        public int MyTempSpecialAttackCount;
        public int MyTempThrownItemCount;
        public int MyTempLifeCount;

        /// <summary>
        /// InitPlayer adds a zero entry for every PlayerAbilities value to both dictionaries.
        /// Because it uses Add, running it twice on one instance would throw on the duplicate keys.
        /// </summary>
        public Dictionary<PlayerAbilities, int> MyPlayerAbilities = new Dictionary<PlayerAbilities, int>();
        public Dictionary<PlayerAbilities, int> MyTempPlayerAbilities = new Dictionary<PlayerAbilities, int>();
        #endregion

		#region Dragon
		bool MyIsDragonFlapping;
		bool MyIsDragonRaising;
		float MyBridgeRunnerLeftStickY;
		#endregion

		#region Dragon Fall / Cliff Jump
		float MyDragonFallRatio = 1.25f;
		CliffJumpState MyCliffJumpState = CliffJumpState.FreeFall;
		float MyCliffJumpFallRatio = 1.25f;
		private int MyAirAttackEnemyId = -1;
		private float MyPlayerRunDelayCounter = 30;
		private float MyIdleCounter;
		#endregion

		#region Motion Climb
		private float MyWallGap;
		private int MyRopeCounter;
		private bool MySkipNextThrow;
        WallJumpState MyWallJumpState;
        CNEnemySpriteBase MyRopeAttachedEnemy;
		private CCSprite MyEnemyAttachedRope;
		#endregion

        #region Ground Punch
        private CCSprite MyGroundPunchEffectSprite;
        private CCRepeatForever MyGroundPunchEffectAnimation;
        #endregion

        #region Multiplayer Data
        private CCPoint MyLastMultiplayerWalkRatio = new CCPoint(0, 0);
        #endregion

        #region Mobile Data
        float MyPlayerWalkDelayCounter = 0;
        int MyMobileHitBonus = 0;
        int MyMobileStartEnergy = 0;
        public float MyMobileStartSkillScore;
        private float MyMobileAutoAirAttackTimer = -1;
        private bool MyDidReviveBefore = false;
        private List<CCNode> MyBotReviveItems = new List<CCNode>();
        #endregion

        #region Base Methods
        /// <summary>
        /// InitProperties must run before the player type is stored and before InitPlayer reads it.
        /// InitProperties sets MultiPlayerNo to -1, so a local player keeps -1 there. A non-local
        /// player stores playerNo in MultiPlayerNo and leaves PlayerIndex at its default 0, which
        /// InitPlayer then passes to IsPrimaryPlayerIndex.
        /// </summary>
        public CNPlayerSprite(PlayerTypes player, int playerNo, CNLevel levelLayer, PlayerManagers playerManager)
            : base(levelLayer)
        {
            InitProperties();

            Player = player;
            PlayerManager = playerManager;
            if (playerManager == PlayerManagers.Local)
            {
                PlayerIndex = playerNo;
            }
            else
            {
                MultiPlayerNo = playerNo;
            }

            InitPlayer();
        }

        /// <summary>
        /// Energy is written through base.Energy, which skips the life logic and the
        /// UpdateEnergyBar call in the Energy setter. The UI elements are created later, in
        /// InitPlayer.
        /// </summary>
        private void InitProperties()
        {
            CurrentPlayerAction = PlayerActions.Idle;
            NextAttack = (int)AttackButtons.ButtonA;
            MoveRatio = CCPoint.Zero;
            LastMoveRatio = CCPoint.Zero;
            TumbleRatio = CCPoint.Zero;
            Direction = ItemDirections.Right;
            base.Energy = MyFullEnergy;
            MyLastWalkPositionDiff = CCPoint.Zero;
            MoveAngleDiff = 0;
            // Starting throw-item count. It is reset here for every new player.
            MyThrowItemCount = 20;
            MySpecialAttackLevel = 1;
			MyRopeCounter = 0;
            JumpOffset = 0;
            // Players start in walk move state, facing right, at full energy and not ready for
            // multiplayer.
            this.PlayerMoveState = SyteVik.PlayerMoveState.Walk;

            MultiPlayerNo = -1;
            IsMPReady = false;
            IsWaitingRevival = false;
        }

        /// <summary>
        /// Choices here depend on the game mode and on PlayerIndex. The steps must come after
        /// InitProperties and after the constructor stores Player, PlayerManager and PlayerIndex.
        /// </summary>
        private void InitPlayer()
        {
            if (General.IsMobileGame)
            {
                // Mobile players get 2 lives, or 3 with Settings.PreOrdered. Continues and score
                // start at 0.
                MyLifeCount = 2 + (Settings.PreOrdered ? 1 : 0);
                MyContinueCount = 0;
                MyScore = 0;
            }
            else if (!Settings.IsCampaignPlay())
            {
                // In non-campaign play on other platforms, full energy becomes 100. There are no
                // lives or continues, and energy is set directly for the same reason as in
                // InitProperties.
                MyFullEnergy = 100;
                base.Energy = MyFullEnergy;
                MyLifeCount = 0;
                MyContinueCount = 0;
                MyScore = 0;
            }

            // Every ability starts at 0. The switch below then overwrites the permanent values per
            // character.
            foreach (var abilityType in Enum.GetValues(typeof(PlayerAbilities)))
            {
                MyPlayerAbilities.Add((PlayerAbilities)abilityType, 0);
                MyTempPlayerAbilities.Add((PlayerAbilities)abilityType, 0);
            }
            switch (this.Player)
            {
                case PlayerTypes.Ninja:
                    {
                        PlayerTypePrefix = "Ninja";
                        PlayerSoundPrefix = "Male1";
                        MyPlayerAnchorDiff = new CCPoint(0, 5);
                        MyPlayerWeaponDiff = new CCPoint(0, -5);

                        // This condition reduces to "not mobile, or not the primary player index".
                        // Only the primary mobile player keeps all-zero abilities. For every other
                        // player, each of the four characters gets values that sum to 16; for
                        // example, Ninja gets 4+4+3+2+3.
                        if (!General.IsMobileGame || (General.IsMobileGame && !General.IsPrimaryPlayerIndex(PlayerIndex)))
                        {
                            MyPlayerAbilities[PlayerAbilities.Speed] = 4;
                            MyPlayerAbilities[PlayerAbilities.Strength] = 4;
                            MyPlayerAbilities[PlayerAbilities.Endurance] = 3;
                            MyPlayerAbilities[PlayerAbilities.Special] = 2;
                            MyPlayerAbilities[PlayerAbilities.Charge] = 3;
                        }

                        // Only Ninja and Daiki build a looping shuriken throw animation here. For
                        // Reina and Tarou, MyThrowItemAction stays null.
                        CCAnimate throwAnimation = CreateAnimation("Shuriken", "Throw", "All", 0.05f, 0, 1);
                        MyThrowItemAction = new CCRepeatForever(throwAnimation);
                        break;
                    }
                case PlayerTypes.Reina:
                    {
                        PlayerTypePrefix = "Reina";
                        PlayerSoundPrefix = "Female1";
                        MyPlayerAnchorDiff = new CCPoint(0, 5);
                        MyPlayerWeaponDiff = new CCPoint(0, -5);

                        if (!General.IsMobileGame || (General.IsMobileGame && !General.IsPrimaryPlayerIndex(PlayerIndex)))
                        {
                            MyPlayerAbilities[PlayerAbilities.Speed] = 5;
                            MyPlayerAbilities[PlayerAbilities.Strength] = 2;
                            MyPlayerAbilities[PlayerAbilities.Endurance] = 2;
                            MyPlayerAbilities[PlayerAbilities.Special] = 3;
                            MyPlayerAbilities[PlayerAbilities.Charge] = 4;
                        }
                        break;
                    }
                case PlayerTypes.Daiki:
                    {
                        PlayerTypePrefix = "Daiki";
                        PlayerSoundPrefix = "Male2";
                        MyPlayerAnchorDiff = new CCPoint(0, 5);
                        MyPlayerWeaponDiff = new CCPoint(0, -5);

                        if (!General.IsMobileGame || (General.IsMobileGame && !General.IsPrimaryPlayerIndex(PlayerIndex)))
                        {
                            MyPlayerAbilities[PlayerAbilities.Speed] = 3;
                            MyPlayerAbilities[PlayerAbilities.Strength] = 5;
                            MyPlayerAbilities[PlayerAbilities.Endurance] = 4;
                            MyPlayerAbilities[PlayerAbilities.Special] = 2;
                            MyPlayerAbilities[PlayerAbilities.Charge] = 2;
                        }

                        CCAnimate throwAnimation = CreateAnimation("Shuriken", "Throw", "All", 0.05f, 0, 1);
                        MyThrowItemAction = new CCRepeatForever(throwAnimation);
                        break;
                    }
                case PlayerTypes.Tarou:
                    {
                        if (!General.IsMobileGame || (General.IsMobileGame && !General.IsPrimaryPlayerIndex(PlayerIndex)))
                        {
                            MyPlayerAbilities[PlayerAbilities.Speed] = 2;
                            MyPlayerAbilities[PlayerAbilities.Strength] = 3;
                            MyPlayerAbilities[PlayerAbilities.Endurance] = 3;
                            MyPlayerAbilities[PlayerAbilities.Special] = 4;
                            MyPlayerAbilities[PlayerAbilities.Charge] = 4;
                        }

                        PlayerTypePrefix = "Tarou";
                        PlayerSoundPrefix = "Male3";
                        MyPlayerAnchorDiff = new CCPoint(0, 5);
                        MyPlayerWeaponDiff = new CCPoint(0, -5);
                        break;
                    }
            }
            // The first frame name comes from the prefix chosen above, for example
            // "Ninja_Idle_Right_0.png". A player type not matched by the switch would leave the
            // prefix empty.
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_Idle_Right_0.png"));

            this.IsAntialiased = false;
            // A bottom-center anchor makes Position the sprite's foot point, which RealPosition
            // then adjusts by MyPlayerAnchorDiff.
            this.AnchorPoint = new CCPoint(0.5f, 0f);

            // Every button starts released, so input handling has an entry for each Buttons value
            // from the first frame.
            foreach (var button in Enum.GetValues(typeof(Buttons)))
            {
                this.MyButtonStates.Add((Buttons)button, CCGamePadButtonStatus.Released);
            }

            // Animation sets are built for five directions and stored in the per-direction
            // dictionaries.
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            // The shadow is created centered. The Position and Visible setters keep it placed and
            // shown along with the player.
            ShadowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow.png"));
            ShadowSprite.IsAntialiased = false;
            ShadowSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);

            #region Create Charge Attack
            // The charge-attack effect is a hidden child drawn from the player's origin, slightly
            // lowered.
            MyChargeAttackSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("PowerAttack_StartUp_All_0.png"));
            MyChargeAttackSprite.AnchorPoint = CCPoint.Zero;
            MyChargeAttackSprite.Position = new CCPoint(0, -2);
            MyChargeAttackSprite.Visible = false;
            AddChild(MyChargeAttackSprite);

            CCShow showAction = new CCShow();
            CNPlaySound playStartSoundAction = new CNPlaySound("PowerAttackStart", Settings.PlaySound);
            CCAnimate startUpAnimation = CreateAnimation("PowerAttack", "StartUp", "All", 0.075f, 0, 3);
            CCCallFunc action = new CCCallFunc(PlayChargeAttackLoopSound);
            CCRepeatForever loopAnimation = new CCRepeatForever(CreateAnimation("PowerAttack", "Loop", "All", 0.075f, 0, 3));

            // The sequence shows the effect, plays the start sound, runs startup frames 0–3, then
            // calls PlayChargeAttackLoopSound before looping frames forever. The loop sound starts
            // only after the startup animation ends. Because the last step never finishes, the
            // sequence runs until it is stopped.
            MyChargeAttackAction = new CCSequence(showAction, playStartSoundAction, startUpAnimation, action, loopAnimation);
            // The ground-punch effect is hidden, with a looping 8-frame animation kept ready to
            // run.
            MyGroundPunchEffectSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GroundPunch_Effect_0.png"));
            MyGroundPunchEffectSprite.IsAntialiased = false;
            MyGroundPunchEffectSprite.AnchorPoint = new CCPoint(0.5f, 0);
            MyGroundPunchEffectSprite.Visible = false;
            MyGroundPunchEffectAnimation = new CCRepeatForever(CreateAnimation("GroundPunch_Effect", 0.05f, 0, 7));
            #endregion

            // The UI and shop are built after the animations and after the life and score values
            // above, which they may display.
            InitUIElements();
            InitShopUI();

            // Starts the idle animation facing right, matching the Direction set in
            // InitProperties.
            this.RunAction(this.MyRightAnimations[ItemAnimations.Idle]);

            if (this.PlayerManager == PlayerManagers.Local)
            {
                #region Initialize User Inputs
                // The local player whose index matches General.KeyboardPlayerIndex reads the
                // keyboard state. Every other local player uses a gamepad. Remote players get
                // neither.
                if (this.PlayerIndex == General.KeyboardPlayerIndex)
                {
                    this.KeyboardMode = CCKeyboardMode.KeyboardState;
                    this.KeyboardEnabled = true;
                }
                else
                {
                    this.GamePadEnabled = true;
                }
                #endregion
            }
            // Registers the sprite for per-frame update calls. It is done last, so updates begin
            // only after all the state above exists.
            this.ScheduleUpdate();
        }
        #endregion
    }
}
