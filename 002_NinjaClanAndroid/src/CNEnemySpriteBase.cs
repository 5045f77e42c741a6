/*
 * Runs one enemy in a cocos2d level: walking and facing, taking hits or blocking, striking players
 * and other enemies, scripted level commands, a sine-shaped jump with a ground shadow, and network
 * sync through a Photon hashtable. Work is queued as cocos2d action sequences whose callbacks
 * (AnimateHitEnded, ActionEnded, ProcessCommands) move the enemy to its next state. CurrentAction
 * records that state, and it decides which incoming network messages are accepted. Outgoing sync
 * goes through SendMultiPlayerData, which adds position, target, id and a wrapping message counter
 * to the shared MultiplayerData table, sends it and clears it, so callers add their own keys right
 * before calling it. Incoming messages pass PreProcessMultiPlayerCommand and then
 * ProcessMultiPlayerCommand, which snaps the position when drift is large or a message was lost,
 * and then replays the action locally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cocos2D;
using ExitGames.Client.Photon;

namespace SyteVik
{
	public class CNEnemySpriteBase : CNItemSpriteBase
	{
		/// <summary>
		/// Backing field for CurrentAction; it is written directly nowhere else, so every change
		/// goes through the setter's hit-timer logic.
		/// </summary>
		private EnemyActions PCurrentAction = EnemyActions.Idle;
		private List<CCPoint> PNextTargetPaths = new List<CCPoint>();
		private CNPlayerSprite PTargetPlayer;
		protected float PTargetAngle;
		/// <summary>
		/// Outgoing message table shared by every send path. Hashtable.Add throws on a duplicate
		/// key, so each key added here must be sent and cleared by SendMultiPlayerData before the
		/// same key is added again.
		/// </summary>
		private Hashtable PMultiPlayerData = new Hashtable();
		/// <summary>
		/// Damage this enemy deals per melee hit, truncated to int: DifficultyRatio 1.5 gives 30 -
		/// 7.5 = 22.5, stored as 22.
		/// </summary>
		protected int MyHitEnergy = (int)(30 - Settings.DifficultyRatio * 5);
		/// <summary>
		/// Damage dealt by this enemy's thrown items: DifficultyRatio 2 gives 15 - 4 = 11.
		/// </summary>
		protected int MyThrownHitEnergy = (int)(15 - Settings.DifficultyRatio * 2);
		/// <summary>
		/// Remembers whether the current walk animation runs reversed, so WalkItem restarts the
		/// animation only when this changes.
		/// </summary>
		protected bool MyWalkingReverse;
		protected bool MyAttackCausesPlayerMove = true;
		protected bool MyAttackCausesFallDown = false;
		protected bool MyAttackCanBeBlocked = true;
		protected bool MyAttackDiscardsPlayerFacing = false;
		/// <summary>
		/// Wait-command state read by WaitForEnemyCountUpdate: true counts all enemies through AI,
		/// false counts only this enemy's own AI group.
		/// </summary>
		private bool MyWaitAllEnemies = true;
		private int MyWaitEnemyCount = 0;
		private float MySightRange;
		protected float MyJumpDuration;
		protected float MyJumpHeight;
		/// <summary>
		/// Message counter, raised on each send and overwritten by each received message. It is a
		/// byte, so it wraps from 255 to 0.
		/// </summary>
		protected byte MyMPMessageNo = 0;

		protected string MyHitSound = string.Empty;
		protected string MyBlockSound = string.Empty;
		protected string MyThrowItemHitSound = string.Empty;

		/// <summary>
		/// Jump clock: -1 means no jump, 0 means the jump lands on the next update, and a positive
		/// value is the jump time still left.
		/// </summary>
		protected float MyJumpTime = -1;
		/// <summary>
		/// Height at which a jump is held with JumpPaused set; -1 turns the hold off.
		/// </summary>
		protected float MyJumpStopHeight = -1;

		/// <summary>
		/// For every enemy except level-end bosses, entering Hit schedules FixHitFreezeState every
		/// half second and leaving Hit unschedules it. A Hit that no animation callback ends is
		/// then resolved. Setting Hit again while already in Hit unschedules and reschedules, which
		/// restarts the half-second wait.
		/// </summary>
		public virtual EnemyActions CurrentAction 
		{ 
			get { return PCurrentAction; }
			set 
			{
				if (!(this is CNLevelEndBossBase))
				{
					if (PCurrentAction == EnemyActions.Hit)
					{
						Unschedule(FixHitFreezeState);
					}

					if (value == EnemyActions.Hit)
					{
						Schedule(FixHitFreezeState, 0.5f);
					}
				}
				PCurrentAction = value; 
			}
		}

		/// <summary>
		/// Keeps AI.PlayerAIStates[player].CurrentEnemyCount in step with who is targeted: the old
		/// target's count drops and the new one's rises. Assigning the same player gives no net
		/// change. Both players must have an entry in PlayerAIStates, because the indexer is used.
		/// </summary>
		public CNPlayerSprite TargetPlayer 
		{ 
			get { return PTargetPlayer; }
			set 
			{ 
				if (PTargetPlayer != null)
				{
					AI.PlayerAIStates[PTargetPlayer].CurrentEnemyCount--;
				}
				PTargetPlayer = value;
				// A new target makes any remembered last target position stale, so it is reset.
				TargetLastPosition = CCPoint.Zero;
				if (PTargetPlayer != null)
				{
					AI.PlayerAIStates[PTargetPlayer].CurrentEnemyCount++;
				}
			}
		}
		public byte TargetRingNo { get; set; }

		/// <summary>
		/// Normalises the angle into [0, 360): -30 gives -30 % 360 = -30, which becomes 330; 725
		/// gives 5.
		/// </summary>
		public float TargetAngle 
		{ 
			get { return PTargetAngle; }
			set 
			{
				PTargetAngle = value % 360;
				if (PTargetAngle < 0)
				{
					PTargetAngle += 360;
				}
			}
		}

		public CCPoint TargetPosition { get; set; }

		public CCPoint TargetLastPosition { get; set; }

		public List<CCPoint> NextTargetPaths { get { return PNextTargetPaths; } }

		public float CurrentAngle { get; set; }

		public float MoveSpeed { get; set; }

		public float NextActionCounter { get; set; }

		public WalkDestinations WalkDestination { get; set; }

		public float ActionPauseTimer { get; set; }

		public CCSprite Shadow { get; set; }

		/// <summary>
		/// Moving the sprite also moves the shadow to the ground point (Position plus anchor
		/// offset, minus JumpOffset), so the shadow stays on the floor during a jump. The shadow is
		/// left alone while it runs its own actions.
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
				if (Shadow != null && Shadow.NumberOfRunningActions() == 0)
				{
					Shadow.Position = base.Position + MyAnchorDiff - new CCPoint(0f, JumpOffset);
				}
			}
		}

		/// <summary>
		/// Shows or hides the shadow with the sprite, unless the shadow is running its own actions.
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
				if (Shadow != null && Shadow.NumberOfRunningActions() == 0)
				{
					Shadow.Visible = value;
				}
			}
		}

		/// <summary>
		/// Ground point of the enemy: the anchor offset is added and the jump height taken out.
		/// Example: Position (100,120), anchor offset (0,-20) and JumpOffset 10 give (100,90).
		/// Setting (100,90) back restores Position (100,120). A NaN coordinate is ignored.
		/// </summary>
		public override CCPoint RealPosition 
		{ 
			get 
			{ 
				return new CCPoint(Position.X + MyAnchorDiff.X, Position.Y + MyAnchorDiff.Y - JumpOffset); 
			}
			set 
			{ 
				if (!float.IsNaN(value.X) && !float.IsNaN(value.Y))
				{
					Position = new CCPoint(value.X - MyAnchorDiff.X, value.Y - MyAnchorDiff.Y + JumpOffset);
				}
			}
		}

		/// <summary>
		/// Point that attack logic aims at; subclasses may override it, and the default is the
		/// ground point.
		/// </summary>
		public virtual CCPoint AttackPosition 
		{ 
			get { return RealPosition; }
		}

		#region Jump

		/// <summary>
		/// Current height above the ground. It is also added into PositionY, so code that moves the
		/// sprite vertically must take it out and put it back.
		/// </summary>
		public float JumpOffset { get; set; }
		public float JumpSpeed { get; set; }
		public bool JumpPaused { get; set; }

		#endregion

		public Hashtable MultiplayerData { get { return PMultiPlayerData; } }

		public bool InAttackSight { get; set; }

		/// <summary>
		/// Starts with ring 1, walk speed 48 and the close walk destination. The shadow is added to
		/// the level's GroundLayer rather than to this sprite, so Cleanup must remove it
		/// separately.
		/// </summary>
		public CNEnemySpriteBase(CNLevel levelLayer)
			: base(levelLayer)
		{
			TargetRingNo = 1;
			TargetAngle = 0;
			MoveSpeed = 48;
			CurrentAngle = 0;
			TargetPosition = CCPoint.Zero;
			TargetLastPosition = CCPoint.Zero;
			NextActionCounter = 0;
			WalkDestination = WalkDestinations.Close;

			MyHitSound = "SwordHit1";
			MyBlockSound = "SwordBlock";
			MyThrowItemHitSound = "ShurikenHit";

			JumpOffset = 0;
			JumpSpeed = 1;
			JumpPaused = false;

			InAttackSight = true;
			
			Shadow = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow.png"));
			Shadow.IsAntialiased = false;
			Shadow.AnchorPoint = new CCPoint(0.5f, 0.5f);
			// The shadow gets its own parent layer, which draws it independently of this sprite's
			// z-order.
			LevelLayer.GroundLayer.AddChild(Shadow);
		}

		#region Move

		/// <summary>
		/// Takes one step by (moveX, moveY). The facing comes from the step ratio unless a
		/// direction is given, and reverse turns the facing around and plays the walk backwards.
		/// Before the step is applied, the level's border check is used.
		/// </summary>
		public virtual void WalkItem(float moveX, float moveY, float moveSpeedRatio, ItemDirections direction = ItemDirections.None, bool reverse = false, bool omitBorders = false)
		{
			ItemDirections moveDir = direction == ItemDirections.None ? GetDirectionFromRatio(moveX, moveY) : direction;
			if (reverse) { moveDir = GetFacingDirection(moveDir); }
			// The walk animation must be a CCSpeed. Its speed is set on every call, even when the
			// animation is not restarted, so speed changes take effect while already walking.
			var animationList = GetActionListFromDirection(moveDir)[ItemAnimations.Walk] as CCSpeed;
			animationList.Speed = moveSpeedRatio;
			
			// Repeated calls at each frame keep the running walk cycle. It is restarted only when
			// the facing, the reverse flag or the action changes, or when nothing is running.
			if (Direction != moveDir || reverse != MyWalkingReverse || CurrentAction != EnemyActions.Walk || NumberOfRunningActions() == 0)
			{
				UpdateWalkAction(moveDir, reverse ? animationList.ReverseSpeed() : animationList);
				MyWalkingReverse = reverse;
			}

			CCPoint moveDiff = new CCPoint(moveX, moveY);
			if (!omitBorders)
			{
				// The border check gives three outcomes: a coming collision applies the minimum
				// translation vector, an existing collision blocks the step, and otherwise the
				// full step is applied.
				CollisionResult borderResult = LevelLayer.CheckBorderCollision(RealPosition, moveDiff, jumping: false);
				if (borderResult.WillCollide)
				{
					RealPosition += borderResult.MinimumTranslationVector;
				}
				else if (!borderResult.Collided)
				{
					RealPosition += moveDiff;
				}
			}
			else
			{
				RealPosition += moveDiff;
			}

			// Z-order falls as Y rises, so an enemy lower on the screen draws in front: Y 200 gets
			// a higher order than Y 300.
			Parent.ReorderChild(this, General.ZOrderStart - (int)RealPosition.Y);
		}

		/// <summary>
		/// Stops every running action, including move actions, before starting the walk animation.
		/// Left-facing directions use the mirrored sprite.
		/// </summary>
		protected void UpdateWalkAction(ItemDirections direction, CCAction animation)
		{
			StopAllActions();
			RunAction(animation);
			Direction = direction;
			if (direction == ItemDirections.Left || direction == ItemDirections.DownLeft || direction == ItemDirections.UpLeft)
			{
				FlipX = true;
			}
			else
			{
				FlipX = false;
			}
			// Set after the animation starts; if the previous action was Hit, the setter also
			// drops the hit timer.
			CurrentAction = EnemyActions.Walk;
		}

		/// <summary>
		/// A call to IdleItem() with no arguments binds to this overload, because C# prefers the
		/// candidate that needs no default arguments.
		/// </summary>
		public virtual void IdleItem()
		{
			IdleItem(remoteRequest: false, idleAnimation: ItemAnimations.Idle, runTimes: 1);
		}

		/// <summary>
		/// Faces the target player when there is one, otherwise keeps the current facing, and
		/// starts the idle animation. In network play the AI decider also broadcasts Idle with the
		/// current NextActionCounter.
		/// </summary>
		public virtual void IdleItem(bool remoteRequest = false, ItemAnimations idleAnimation = ItemAnimations.Idle, byte runTimes = 1)
		{
			// Does nothing once the node has been cleaned up.
			if (m_bCleaned)
				return;

			var direction = TargetPlayer == null ? Direction : GetDirectionFromRatio(TargetPlayer.RealPosition.X - RealPosition.X, TargetPlayer.RealPosition.Y - RealPosition.Y);
			Direction = direction;
			CurrentAction = EnemyActions.Idle;
			StopAllActions();
			// The key is checked before indexing because a sprite may have no idle animation for a
			// direction.
			if (GetActionListFromDirection(direction).ContainsKey(ItemAnimations.Idle))
			{
				RunAction(GetActionListFromDirection(direction, true)[ItemAnimations.Idle]);
			}

			if (Settings.IsAIDecider() && !Settings.IsLocalPlay())
			{
				// Uses the player sprite's key for NextActionCounter; the receiving Idle handler
				// reads the same key.
				MultiplayerData.Add(CNPlayerSprite.MultiPlayerDataCode.NextActionCounter, NextActionCounter);
				SendMultiPlayerData(MultiPlayerDataCode.Idle);
			}
		}

		#endregion

		#region Hit

		/// <summary>
		/// Reports Block only when the enemy is in its block state, blocking is allowed, and the
		/// attacker is in front. Every other case counts as a hit.
		/// </summary>
		public virtual EnemyActions CheckPlayerHit(CNItemSpriteBase player, bool canBlock = true)
		{
			if (CurrentAction == EnemyActions.Block & canBlock && CheckOpponentInFacingDirection(RealPosition, player.RealPosition))
			{
				return EnemyActions.Block;
			}
			return EnemyActions.Hit;
		}

		/// <summary>
		/// Plays the reaction to a melee hit. A block costs no energy; shouldFall turns the block
		/// into a short hit stagger. An unblocked hit takes energy (not below 0) and either knocks
		/// the enemy down or staggers it. The fall and fly-off variants add a jump and a push away
		/// from the attacker. Each path that sets Hit or Fall ends in AnimateHitEnded.
		/// </summary>
		public virtual void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall = false, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0f)
		{
			// On the AI decider, the attacker becomes the new target, which keeps the per-player
			// enemy counts right.
			if (player is CNPlayerSprite && Settings.IsAIDecider())
			{
				UpdateTargetPlayer((CNPlayerSprite)player);
			}

			StopAllActions();
			// The facing is taken from the attacker's direction, not from the two positions.
			Direction = GetFacingDirection(player.Direction);
			if (CurrentAction == EnemyActions.Block & canBlock && CheckOpponentInFacingDirection(RealPosition, player.RealPosition))
			{
				Direction = GetFacingDirection(player.Direction);
				if (shouldFall)
				{
					CCDelayTime delayDuration = new CCDelayTime(0.15f);
					CCCallFunc callback = new CCCallFunc(AnimateHitEnded);
					RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Hit], delayDuration, callback));
					CurrentAction = EnemyActions.Hit;
				}
				else
				{
					RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Block]);
				}

				if (Settings.PlaySound)
				{
					CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect(MyBlockSound);
				}
			}
			else
			{
				// Energy is clamped at 0; AnimateHitEnded treats 0 as dead.
				Energy -= energy;
				if (Energy <= 0)
				{
					Energy = 0;
				}

				if (shouldFall)
				{
					CCDelayTime delayDuration = new CCDelayTime(0.25f);
					CCCallFunc animationCallback = new CCCallFunc(AnimateHitEnded);
					CNPlaySound playFallSound = new CNPlaySound("BodyFall", Settings.PlaySound, -1.0f);
					CCFiniteTimeAction animation = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Fall];
					if (shouldFlyOff)
					{
						CCFiniteTimeAction hitAnimation = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
						// The fall waits flyOffRatio times the hit animation length: a 0.4 s hit
						// with ratio 1 waits 0.4 s, and the jump and push last 0.8 s.
						CCDelayTime fallDelayDuration = new CCDelayTime(flyOffRatio * hitAnimation.Duration);
						RunAction(new CCSequence(hitAnimation, fallDelayDuration, playFallSound, animation, delayDuration, animationCallback));
						if (flyOffRatio > 0)
						{
							CCPoint throwDirection = RealPosition - player.RealPosition;
							throwDirection = throwDirection / throwDirection.Length;
							// Push length works out to half the attacker's height times
							// flyOffRatio. Example: attacker height 80 and ratio 1 give a 40-unit
							// push and a jump height of 20.
							CCPoint throwPoint = throwDirection * (ContentSize.Height / 2) * (player.ContentSize.Height / ContentSize.Height) * flyOffRatio;
							JumpEnemy(hitAnimation.Duration + fallDelayDuration.Duration, (throwPoint.Length / 2), 0, 1, -1);
							CNMoveBy moveAction = new CNMoveBy(hitAnimation.Duration + fallDelayDuration.Duration, throwPoint, LevelLayer);
							RunAction(moveAction);
						}
						else
						{
							JumpEnemy(hitAnimation.Duration + fallDelayDuration.Duration, ContentSize.Height / 4, 0, 1, -1);
						}
					}
					else
					{
						RunAction(new CCSequence(playFallSound, animation, delayDuration, animationCallback));
					}
					// Order int.MinValue draws the fallen body behind everything else in the
					// parent.
					Parent.ReorderChild(this, int.MinValue);
					CurrentAction = EnemyActions.Fall;
					// The shadow is hidden while the enemy lies down. It is shown again after
					// standing up, or by the next processed network message.
					Shadow.Opacity = 0;
				}
				else
				{
					CCDelayTime delayDuration = new CCDelayTime(0.25f);
					CCCallFunc animationCallback = new CCCallFunc(AnimateHitEnded);
					CCFiniteTimeAction animation = (CCFiniteTimeAction)GetActionListFromDirection(Direction, true)[ItemAnimations.Hit];
					RunAction(new CCSequence(animation, delayDuration, animationCallback));
					CurrentAction = EnemyActions.Hit;
					if (shouldFlyOff)
					{
						// Enemy jump back
						JumpEnemy(animation.Duration * 2, ContentSize.Height / 4, 0, 1, -1);
						if (flyOffRatio > 0)
						{
							// Enemy fly back
							CCPoint throwDirection = RealPosition - player.RealPosition;
							throwDirection = throwDirection / throwDirection.Length;
							// Push a quarter of the sprite's height times flyOffRatio, spread over
							// the hit animation.
							CCPoint throwPoint = throwDirection * (ContentSize.Height / 4) * flyOffRatio;
							CNMoveBy moveAction = new CNMoveBy(animation.Duration, throwPoint, LevelLayer);
							RunAction(moveAction);
						}
					}
				}
			}
		}

		/// <summary>
		/// Thrown items are blocked whenever the enemy is in its block state, whatever the side
		/// they come from.
		/// </summary>
		public virtual EnemyActions CheckThrownItemHit()
		{
			if (CurrentAction == EnemyActions.Block)
			{
				return EnemyActions.Block;
			}
			return EnemyActions.Hit;
		}

		/// <summary>
		/// The sender must be a CNThrowItem. It is taken out of ThrownItems and removed from the
		/// scene with cleanup.
		/// </summary>
		protected virtual void RemoveThrownItem(CCNode sender)
		{
			var item = (CNThrowItem)sender;
			ThrownItems.Remove(item);
			item.RemoveFromParentAndCleanup(true);
		}

		/// <summary>
		/// Reaction to a thrown item: the thrower becomes the target. A block plays the block
		/// animation, and a hit takes energy (not below 0). The hit stagger plays only when
		/// CanMoveByHit allows it.
		/// </summary>
		public virtual void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
		{
			UpdateTargetPlayer((CNPlayerSprite)item.Thrower);

			StopAllActions();
			if (enemyAction == EnemyActions.Block)
			{
				RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Block]);
				if (Settings.PlaySound)
				{
					CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordBlock");
				}
			}
			else
			{
				Energy -= energy;
				if (Energy <= 0)
				{
					Energy = 0;
				}

				if (CanMoveByHit())
				{
					CCDelayTime delayDuration = new CCDelayTime(0.15f);
					CCCallFunc callback = new CCCallFunc(AnimateHitEnded);
					RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Hit], delayDuration, callback));
					CurrentAction = EnemyActions.Hit;
				}
			}
		}

		/// <summary>
		/// Runs after a hit or fall animation. At 0 energy the enemy dies: it falls if it was only
		/// staggered, waits 0.5 s, blinks 6 times over 1 s, and ActionEnded then removes it. A
		/// living fallen enemy stands up. Any other enemy idles, unless a jump is still running;
		/// then UpdateJumpState idles it on landing.
		/// </summary>
		protected virtual void AnimateHitEnded()
		{
			if (Energy <= 0)
			{
				if (CurrentAction == EnemyActions.Hit)
				{
					RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Fall]);
					Parent.ReorderChild(this, int.MinValue);
					if (Settings.PlaySound)
					{
						CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("BodyFall");
					}
				}

				CurrentAction = EnemyActions.Death;
				CCDelayTime delayDuration = new CCDelayTime(0.5f);
				CCBlink blink = new CCBlink(1f, 6);
				CCCallFuncND callback = new CCCallFuncND(ActionEnded, ItemAnimations.Fall);
				RunAction(new CCSequence(delayDuration, blink, callback));
				Shadow.Opacity = 0;

				// A jump held at its stop height is released, so the body can come back down.
				if (JumpPaused)
				{
					SetJumpPauseState(false);
				}

				if (!Settings.IsLocalPlay())
				{
					// Sent reliably. The receiver forces energy to 0 and runs this same method, so
					// the death plays on every client.
					SendMultiPlayerData(MultiPlayerDataCode.Fall, true);
				}
			}
			else if (CurrentAction == EnemyActions.Fall)
			{
				var callback = new CCCallFuncND(ActionEnded, ItemAnimations.Stand);
				RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Stand], callback));
				Shadow.Opacity = 255;
			}
			else if (MyJumpTime <= 0)
			{
				IdleItem();
			}			
		}

		/// <summary>
		/// When a different attacker hits, the old target's enemy count is lowered here and the
		/// backing field is cleared. This keeps the TargetPlayer setter from lowering the count a
		/// second time; the setter then raises the new target's count.
		/// </summary>
		protected void UpdateTargetPlayer(CNPlayerSprite attackedPlayer)
		{
			if (attackedPlayer != TargetPlayer)
			{
				if (TargetPlayer != null && AI.PlayerAIStates.ContainsKey(TargetPlayer))
				{
					AI.PlayerAIStates[TargetPlayer].CurrentEnemyCount--;
					PTargetPlayer = null;
				}
				TargetPlayer = attackedPlayer;	// Update target
				AI.CheckPlayerEnemies();
			}
		}

		#endregion

		#region Attack

		/// <summary>
		/// Needs a non-null TargetPlayer. Turns toward it, and empties HitItems so each victim can
		/// be struck only once per attack. The host sends the offset to the target, not the
		/// target's absolute position, so the receiver rebuilds the attack relative to its own copy
		/// of the enemy.
		/// </summary>
		public virtual void AttackItem()
		{
			StopAllActions();
			CCPoint playerDistanceDifference = new CCPoint(TargetPlayer.RealPosition.X - RealPosition.X, TargetPlayer.RealPosition.Y - RealPosition.Y);
			Direction = GetDirectionFromRatio(playerDistanceDifference.X, playerDistanceDifference.Y);
			HitItems.Clear();
			CurrentAction = EnemyActions.Attack;
			BeginAttack(playerDistanceDifference);	// Can be overridden to add specific action to attack (ie dog jump attack)

			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
			{
				MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerPosX, playerDistanceDifference.X);
				MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerPosY, playerDistanceDifference.Y);
				SendMultiPlayerData(MultiPlayerDataCode.Attack);
			}
		}

		/// <summary>
		/// Hook called at the start of each attack with the offset from the enemy to its target.
		/// </summary>
		protected virtual void BeginAttack(CCPoint playerDistance) { }

		/// <summary>
		/// The data must be an AttackData. Dust is raised only when the attack covers more than
		/// half of General.SizeConstant.
		/// </summary>
		protected virtual void BeginAttackPart2(CCNode sender, Object data)
		{
			if (((AttackData)data).TargetDistance.Length > General.SizeConstant / 2.0f)
			{
				UpdateDust(1);
			}
		}

		/// <summary>
		/// Animation supplied is used in 3 case; Attack, Hit, NoTarget
		/// </summary>
		public virtual void ActionEnded(CCNode sender, Object data)
		{
			// A dead enemy is finished off here, and any other enemy returns to idle. After an
			// attack in local play, a new NextActionCounter is drawn. When the target is within
			// this enemy's ring distance, it switches to walking away with a chance of 49 in 100,
			// since Next(100) > 50 matches 51 to 99.
			StopAllActions();
			if (CurrentAction == EnemyActions.Death)
			{
				ProcessPostDeathAndCollectible();
			}
			else
			{
				if (Settings.IsLocalPlay() && CurrentAction == EnemyActions.Attack)
				{
					CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
					NextActionCounter = (float)random.NextDouble();
					if (random.Next(100) > 50 && CCPoint.Distance(TargetPlayer.RealPosition, Position) < GetTargetRingDistance(TargetRingNo))
					{
						WalkDestination = WalkDestinations.Away;
					}
				}
				RunAction(GetActionListFromDirection(Direction)[ItemAnimations.Idle]);
				CurrentAction = EnemyActions.Idle;
			}
		}

		/// <summary>
		/// The one-argument overload tests players only, never other enemies.
		/// </summary>
		public virtual void UpdateAttackState(float time)
		{
			UpdateAttackState(time, false);
		}

		/// <summary>
		/// Called each frame while attacking, with the frame time. It tests the attack shapes
		/// against each eligible player, and on the AI decider optionally against other enemies.
		/// Every hit is recorded in HitItems, so it counts once per attack. Players in HitItems are
		/// then pushed away while the attack lasts.
		/// </summary>
		public virtual void UpdateAttackState(float time, bool includeEnemies)
		{
			foreach (CNPlayerSprite player in AI.Players)
			{
				CNPlayerSprite playerSprite = player;
				if (playerSprite.PlayerManager == PlayerManagers.None)
				{
					switch (playerSprite.CurrentPlayerAction)
					{
						case PlayerActions.Idle:
						case PlayerActions.Walk:
						case PlayerActions.Attack:
						case PlayerActions.Tumble:
						case PlayerActions.Block:
							// Only players in one of these states, not paused, not yet hit this
							// attack, and at a similar height qualify: jump offsets that differ by
							// a quarter of General.SizeConstant or more miss.
							if (!playerSprite.Paused && !HitItems.Contains(playerSprite) && Math.Abs(JumpOffset - playerSprite.JumpOffset) < General.SizeConstant / 4)
							{
								// The cheap bounding-box test comes first; the polygon test runs
								// only when the boxes overlap.
								var enemyBB = BoundingBox;
								if (enemyBB.IntersectsRect(playerSprite.BoundingBox) &&
									CheckShapeCollision(Position, playerSprite.Position, this.Collision, playerSprite.Collision, FlipX, playerSprite.FlipX, GetAttackPolygons(), playerSprite.GetBodyPolygons())) // Detect collision
								{
									// The victim must be in front of the enemy, unless
									// MyAttackDiscardsPlayerFacing lets the attack hit from any
									// side.
									if (MyAttackDiscardsPlayerFacing || CheckOpponentInFacingDirection(RealPosition, playerSprite.RealPosition))
									{
										PlayerActions playerAction = playerSprite.CheckEnemyHit(MyAttackCanBeBlocked);
										if (playerAction != PlayerActions.None)
										{
											// Life and energy are read before AnimateEnemyHit
											// changes them. Receivers restore these pre-hit values
											// and then apply the same hit, so both sides end
											// equal.
											var playerLifeCount = playerSprite.GetPlayerLifeCount();
											var playerEnergy = playerSprite.Energy;
											playerSprite.AnimateEnemyHit(playerAction, GetFacingDirection(Direction), MyHitEnergy, MyAttackCausesFallDown);
											ProcessPlayerAttack(playerSprite, playerAction);

											if (!Settings.IsLocalPlay())
											{
												MultiplayerData.Add(MultiPlayerDataCode.AttackedPlayerNo, playerSprite.MultiPlayerNo);
												MultiplayerData.Add(MultiPlayerDataCode.PlayerAction, (int)playerAction);
												MultiplayerData.Add(MultiPlayerDataCode.AttackEnergy, MyHitEnergy);
												MultiplayerData.Add(MultiPlayerDataCode.AttackCauseFall, MyAttackCausesFallDown);
												MultiplayerData.Add(CNPlayerSprite.MultiPlayerDataCode.PlayerEnergy, playerEnergy);
												MultiplayerData.Add(CNPlayerSprite.MultiPlayerDataCode.PlayerLife, playerLifeCount);
												MultiplayerData.Add(MultiPlayerDataCode.AttackMove, MyAttackCausesPlayerMove);
												MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerPosX, playerSprite.RealPosition.X);
												MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerPosY, playerSprite.RealPosition.Y);
												// Sent reliably when the hit took the player's
												// energy to 0 or below.
												SendMultiPlayerData(MultiPlayerDataCode.ItemAttackedPlayer, playerSprite.Energy <= 0);
											}
										}
									}
								}
							}
							break;
					}
				}
			}
			// Enemy-on-enemy hits are decided only by the AI decider. Victims cannot block, always
			// fall, and fly off with ratio 1.
			if (includeEnemies && Settings.IsAIDecider())
			{
				foreach (AIBase ai in AI.Members)
				{
					if (ai is EnemyAIBase)
					{
						foreach (CNEnemySpriteBase enemy in ai.Members)
						{
							if (enemy != this && !enemy.Paused && !HitItems.Contains(enemy))
							{
								var enemyBB = BoundingBox;
								if (enemyBB.IntersectsRect(enemy.BoundingBox) &&
									CheckShapeCollision(Position, enemy.Position, this.Collision, enemy.Collision, FlipX, enemy.FlipX, GetAttackPolygons(), enemy.GetBodyPolygons())) // Detect collision
								{
									CCPoint thrownItemPosition = (Position - enemy.Position);
									// The victim is turned according to the offset toward this
									// enemy, raised by half the attacker's height.
									enemy.Direction = GetDirectionFromRatio(thrownItemPosition.X, thrownItemPosition.Y + ContentSize.Height / 2);
									EnemyActions enemyAction = enemy.CheckPlayerHit(this);
									enemy.AnimatePlayerHit(this, MyHitEnergy, true, false, true, 1);

									if (Settings.PlaySound && enemyAction == EnemyActions.Hit)
									{
										CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect(MyHitSound);
									}

									HitItems.Add(enemy);
									CreateAttackHitAnimation((this.Collision.Center + enemy.Collision.Center) / 2, (ZOrder + enemy.ZOrder) / 2, CurrentAngle, enemyAction == EnemyActions.Block ? 0.5f : 1, enemyAction != EnemyActions.Block && enemy.CanBleed());

									if (!Settings.IsLocalPlay())
									{
										MultiplayerData.Add(MultiPlayerDataCode.AttackEnergy, MyHitEnergy);
										MultiplayerData.Add(MultiPlayerDataCode.AttackCauseFall, true);
										MultiplayerData.Add(MultiPlayerDataCode.AttackedEnemyId, enemy.ItemId);
										MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerPosX, enemy.PositionX);
										MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerPosY, enemy.PositionY);
										// On the receiver, the presence of this key turns on
										// fly-off, with this value as the fly-off ratio, matching
										// the local ratio of 1.
										MultiplayerData.Add(MultiPlayerDataCode.ItemHeight, 1f);
										SendMultiPlayerData(MultiPlayerDataCode.ItemAttackedEnemy);
									}
								}
							}
						}
					}
				}
			}

			// HitItems can hold enemies as well, but only players are pushed. A hit player that is
			// not paused, not fallen and on the ground moves away from the enemy at half of
			// General.SizeConstant per second: at 60 frames per second that is SizeConstant / 120
			// per frame. The border check limits the push as it does in WalkItem.
			if (MyAttackCausesPlayerMove)
			{
				foreach (CNItemSpriteBase player in HitItems)
				{
					if (player is CNPlayerSprite)
					{
						CNPlayerSprite playerSprite = player as CNPlayerSprite;
						if (!playerSprite.Paused && playerSprite.CurrentPlayerAction != PlayerActions.Fall && playerSprite.JumpOffset == 0)
						{
							CCPoint moveDistance = CCPoint.Zero;
							CCPoint throwDirection = playerSprite.RealPosition - RealPosition;
							moveDistance += throwDirection / throwDirection.Length * time * General.SizeConstant / 2;
							CollisionResult borderResult = LevelLayer.CheckBorderCollision(playerSprite.RealPosition, moveDistance, jumping: false);
							if (borderResult.WillCollide)
							{
								playerSprite.UpdatePosition(borderResult.MinimumTranslationVector);
							}
							else if (!borderResult.Collided)
							{
								playerSprite.UpdatePosition(moveDistance);
							}
							playerSprite.Parent.ReorderChild(playerSprite, General.ZOrderStart - (int)playerSprite.RealPosition.Y);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shared by local hits and replayed network hits. The hit sound plays only for the first
		/// victim of an attack, because HitItems is still empty then. The spark appears midway
		/// between the two collision centres, at half scale for a block.
		/// </summary>
		public void ProcessPlayerAttack(CNPlayerSprite player, PlayerActions playerAction, bool playSound = true)
		{
			PlayerAttackOccured(player, playerAction);

			if (playSound && Settings.PlaySound)
			{
				if (playerAction == PlayerActions.Hit && HitItems.Count == 0)
				{
					CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect(MyHitSound);
				}
			}
			if (!HitItems.Contains(player))
			{
				HitItems.Add(player);
			}

			CreateAttackHitAnimation((this.Collision.Center + player.Collision.Center) / 2, (ZOrder + player.ZOrder) / 2, -CurrentAngle, playerAction == PlayerActions.Block ? 0.5f : 1, playerAction != PlayerActions.Block);
		}

		/// <summary>
		/// Hook for subclasses that runs before the sound and effect of each player hit.
		/// </summary>
		protected virtual void PlayerAttackOccured(CNPlayerSprite player, PlayerActions action)
		{
		}

		#endregion

		/// <summary>
		/// true starts the block pose. false goes through ActionEnded, which returns to idle, or
		/// finishes a dead enemy. The host broadcasts the change.
		/// </summary>
		public void BlockItem(bool shouldBlock)
		{
			StopAllActions();
			if (shouldBlock)
			{
				RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Block]);
				CurrentAction = EnemyActions.Block;
			}
			else
			{
				ActionEnded(this, EnemyActions.Block);
			}

			if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost)
			{
				MultiplayerData.Add(MultiPlayerDataCode.ShouldBlock, shouldBlock);
				SendMultiPlayerData(MultiPlayerDataCode.BlockItem);
			}
		}

		/// <summary>
		/// Atan2 measures counter-clockwise from +X. Negating it and adding 90 measures clockwise
		/// from straight up, wrapped into [0, 360). A target to the right gives 90, above gives 0,
		/// below gives 180, and left gives -90 + 360 = 270.
		/// </summary>
		public void CalculateCurrentAngle()
		{
			float angle = -1 * CCMathHelper.ToDegrees((float)Math.Atan2(TargetPlayer.RealPosition.Y - Position.Y, TargetPlayer.RealPosition.X - Position.X)) + 90;
			if (angle < 0)
			{
				angle += 360;
			}
			CurrentAngle = angle;
		}

		/// <summary>
		/// Rings are 0.75 of General.SizeConstant apart: ring 2 lies 1.5 × SizeConstant away.
		/// </summary>
		public virtual float GetTargetRingDistance(int ringNo)
		{
			return General.SizeConstant * 0.75f * ringNo;
		}

		#region Command

		/// <summary>
		/// Handles level script commands. "Action" values are comma-separated, with distances
		/// written as XxY, and numbers are parsed with the invariant culture, so "1.5" reads the
		/// same on any device locale. Each recognised Action form starts its own sequence, which
		/// later calls ProcessCommands, and returns true. "Delay" and unknown Action forms go to
		/// the base class.
		/// </summary>
		override protected bool ProcessSingleCommand(CNCommand command)
		{
			switch (command.Name)
			{
				case "Action":
					// Form: Smoke[,delay], where the delay defaults to 0.
					if (command.Value.StartsWith("Smoke"))
					{
						string[] values = command.Value.Split(',');
						float delay;
						if (values.Length > 1)
						{
							delay = Convert.ToSingle(values[1], CultureInfo.InvariantCulture);
						}
						else
						{
							delay = 0;
						}
						CreateSmokeAction(delay);
						return true;
					}
					else if (command.Value.StartsWith("Walk"))
					{
						// Form: Walk,speed,XxY[,fromDark[,reverse]]. Example:
						// "Walk,1.5,100x-20,True" walks (100,-20) at speed 1.5, fading in from
						// black, not reversed.
						string[] values = command.Value.Split(',');
						string[] distances = values[2].Split('x');
						CreateWalkAction(Convert.ToSingle(values[1], CultureInfo.InvariantCulture), new CCPoint(Convert.ToSingle(distances[0], CultureInfo.InvariantCulture), Convert.ToSingle(distances[1], CultureInfo.InvariantCulture)), values.Length > 3 ? Convert.ToBoolean(values[3], CultureInfo.InvariantCulture) : false, values.Length > 4 ? Convert.ToBoolean(values[4], CultureInfo.InvariantCulture) : false);
						return true;
					}
					else if (command.Value.StartsWith("Wait"))
					{
						string[] values = command.Value.Split(',');
						// A scroll point with PlayerBurst adds one enemy to the count being waited
						// for.
						int enemyCount = LevelLayer.ScrollPoints[LevelLayer.CurrentScrollPointIndex].PlayerBurst ? 1 : 0;
						// With more than three fields, the count is chosen by the number of
						// players, at index 1 + player count: "Wait,All,2,4" with two players
						// reads 4. With three fields, index 2 is used. Only "All" in the second
						// field counts every enemy; any other word counts this enemy's AI group.
						if (values.Length > 3)
						{
							enemyCount += Convert.ToInt32(values[1 + AI.Players.Count], CultureInfo.InvariantCulture);
						}
						else
						{
							enemyCount += Convert.ToInt32(values[2], CultureInfo.InvariantCulture);
						}
						WaitForEnemyCountAction(values[1] == "All" ? true : false, enemyCount);
						return true;
					}
					else if (command.Value.StartsWith("Delay"))
					{
						// The enemy goes idle first; the base class then runs the delay itself.
						CurrentAction = EnemyActions.Idle;
						return base.ProcessSingleCommand(command);
					}
					else if (command.Value.StartsWith("StandUp"))
					{
						// Form: StandUp[,fromDark].
						string[] values = command.Value.Split(',');
						CreateStandUpAction(values.Length > 1 ? Convert.ToBoolean(values[1], CultureInfo.InvariantCulture) : false);
						return true;
					}
					else if (command.Value.StartsWith("Tumble"))
					{
						// Form: Tumble,XxY.
						string[] distances = command.Value.Split(',')[1].Split('x');
						CreateTumbleAction(new CCPoint(Convert.ToSingle(distances[0], CultureInfo.InvariantCulture), Convert.ToSingle(distances[1], CultureInfo.InvariantCulture)));
						return true;
					}
					else if (command.Value.StartsWith("Ladder"))
					{
						// Form: Ladder,Direction,count,duration, with the direction given by its
						// enum name.
						string[] values = command.Value.Split(',');
						CreateLadderHang((ItemDirections)Enum.Parse(typeof(ItemDirections), values[1]), Convert.ToInt32(values[2], CultureInfo.InvariantCulture), Convert.ToSingle(values[3], CultureInfo.InvariantCulture));
						return true;
					}
					else if (command.Value.StartsWith("Climb"))
					{
						// Form: Climb,speed,XxY.
						string[] values = command.Value.Split(',');
						string[] distances = values[2].Split('x');
						CreateClimbAction(Convert.ToSingle(values[1], CultureInfo.InvariantCulture), new CCPoint(Convert.ToSingle(distances[0], CultureInfo.InvariantCulture), Convert.ToSingle(distances[1], CultureInfo.InvariantCulture)));
						return true;
					}
					else if (command.Value.StartsWith("JumpDown"))
					{
						// Form: JumpDown,XxY.
						string[] distances = command.Value.Split(',')[1].Split('x');
						CreateJumpDownAction(new CCPoint(Convert.ToSingle(distances[0], CultureInfo.InvariantCulture), Convert.ToSingle(distances[1], CultureInfo.InvariantCulture)));
						return true;
					}
					else if (command.Value.StartsWith("Sight"))
					{
						// Form: Sight,range. The enemy stays paused until a player comes within
						// range.
						string[] values = command.Value.Split(',');
						CreateSightAction(Convert.ToSingle(values[1], CultureInfo.InvariantCulture));
						return true;
					}
					else if (command.Value.StartsWith("Door"))
					{
						// Form: Door,Tag,Open|other[,animate[,wait]]. The flags match only the
						// exact text "True", so "true" counts as false. The tag must name a
						// CNDoorSprite in the level's tagged items.
						string[] doorInfo = command.Value.Split(',');
						ItemTags doorTag = (ItemTags)Enum.Parse(typeof(ItemTags), doorInfo[1]);
						CNDoorSprite door = (CNDoorSprite)LevelLayer.TaggedItems[doorTag];
						CreateDoorAction(door, doorInfo[2] == "Open", doorInfo.Length > 3 ? doorInfo[3] == "True" : false, doorInfo.Length > 4 ? doorInfo[4] == "True" : false);
						return true;
					}
					break;
				case "EnemyAction":
					// Sets the action by its enum name. Unlike the other handled commands, this
					// one returns false.
					EnemyActions action = (EnemyActions)Enum.Parse(typeof(EnemyActions), command.Value);
					CurrentAction = action;
					return false;
			}

			return base.ProcessSingleCommand(command);
		}

		#endregion

		#region MultiPlayer

		/// <summary>
		/// A paused enemy returns false and leaves the message unprocessed. In fight modes, attack
		/// messages are applied at once. A dead enemy returns true without processing the message.
		/// An enemy in Attack, Hit, Fall, HorsePrance or Tumble returns false, so its current
		/// animation is not cut off; any other state processes the message.
		/// </summary>
		public override bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
		{
			if (Paused)
			{
				return false;
			}

            if (General.GameType == GameType.DojoFight || General.GameType == GameType.LevelEndBossFight)
			{
				// In fight mode incoming attack commands need to be processed before local execution.
				if (eventData.No == MultiPlayerDataCode.ItemAttackedPlayer ||
					eventData.No == MultiPlayerDataCode.PlayerItemThrownHit)
				{
					ProcessMultiPlayerCommand(eventData);
					return true;
				}
			}

			if (CurrentAction != EnemyActions.Death)
			{
				switch (CurrentAction)
				{
					case EnemyActions.Attack:
					case EnemyActions.Hit:
					case EnemyActions.Fall:
					case EnemyActions.HorsePrance:
					case EnemyActions.Tumble:
						return false;
					default:
						ProcessMultiPlayerCommand(eventData);
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs the base class first and handles the message only if the base did not. It checks
		/// message order, corrects position drift, updates the target, clears ActionPauseTimer for
		/// every message except pause updates, then replays the action. At the end the shadow comes
		/// back unless the enemy is fallen or dead.
		/// </summary>
		public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
		{
			MultiPlayerProcessState processed = base.ProcessMultiPlayerCommand(eventData);
			if (processed == MultiPlayerProcessState.NotProcessed)
			{
				processed = MultiPlayerProcessState.Processed;
				byte creationType = (byte)eventData.Data[MultiPlayerDataCode.CreationType];
				byte messageNo = (byte)eventData.Data[MultiPlayerDataCode.MessageNo];
				// The byte cast makes wrapping count as in order: after 255, the next expected
				// number is 0.
				bool messageLost = (byte)(MyMPMessageNo + 1) != messageNo;
				MyMPMessageNo = messageNo;

				bool updatePosition = false;
				switch (creationType)
				{
					case MultiPlayerDataCode.Walk:
					case MultiPlayerDataCode.Idle:
					case MultiPlayerDataCode.DirectionChanged:
					case CNPlayerSprite.MultiPlayerDataCode.PauseTimerUpdated:
						updatePosition = true;
						break;
				}
				CCPoint thisPosition = RealPosition;
				float posX = (float)eventData.Data[CNItemSpriteBase.MultiPlayerDataCode.PosX];
				float posY = (float)eventData.Data[CNItemSpriteBase.MultiPlayerDataCode.PosY];
				// Position snaps only for walk, idle, direction or pause messages, or after a lost
				// message, and only when drift on either axis exceeds General.SizeConstant: 1.2 ×
				// SizeConstant on X snaps, 0.5 and 0.9 × SizeConstant do not.
				if ((updatePosition || messageLost) && (Math.Abs(thisPosition.X - posX) > General.SizeConstant || Math.Abs(thisPosition.Y - posY) > General.SizeConstant))
				{
					RealPosition = new CCPoint(posX, posY);
					if (Parent != null)
					{
						Parent.ReorderChild(this, General.ZOrderStart - (int)posY);
					}
				}

				int playerNo = (int)eventData.Data[MultiPlayerDataCode.TargetPlayerNo];
				// Player number 0 means the sender had no target; it never replaces an existing
				// target.
				if (TargetPlayer == null || (playerNo != 0 && TargetPlayer.MultiPlayerNo != playerNo))
				{
					TargetPlayer = AI.GetMultiPlayerPlayer(playerNo);
				}

				if (creationType != CNPlayerSprite.MultiPlayerDataCode.PauseTimerUpdated && ActionPauseTimer > 0)
				{
					ActionPauseTimer = 0;
				}
				switch (creationType)
				{
					// The enemy is made idle before turning; SetDirection also sets Idle.
					case MultiPlayerDataCode.DirectionChanged:
						ItemDirections direction = (ItemDirections)eventData.Data[CNItemSpriteBase.MultiPlayerDataCode.Direction];
						if (CurrentAction != EnemyActions.Idle)
						{
							IdleItem();	// Reset to idle when changing directions
						}
						SetDirection(direction);
						break;
					case MultiPlayerDataCode.Idle:
						// The sender's idle has usually been mirrored already. IdleItem runs again
						// only if this copy is not idle, or if the message names a specific idle
						// animation.
						if (CurrentAction != EnemyActions.Idle || eventData.Data.ContainsKey(CNPlayerSprite.MultiPlayerDataCode.IdleAnimation))
						{
							// Idle action is done before message is received. Run idle action only if animation info in the message.
							ItemAnimations idleAnimation = ItemAnimations.Idle;
							byte runCount = 1;
							if (eventData.Data.ContainsKey(CNPlayerSprite.MultiPlayerDataCode.IdleAnimation))
							{
								idleAnimation = (ItemAnimations)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.IdleAnimation];
								runCount = (byte)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.IdleRunTimes];
							}

							IdleItem(remoteRequest: true, idleAnimation: idleAnimation, runTimes: runCount);
						}
						if (eventData.Data.ContainsKey(CNPlayerSprite.MultiPlayerDataCode.ActionPauseTimer))
						{
							ActionPauseTimer = (float)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.ActionPauseTimer];
						}
						if (eventData.Data.ContainsKey(CNPlayerSprite.MultiPlayerDataCode.NextActionCounter))
						{
							NextActionCounter = (float)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.NextActionCounter];
						}
						break;
					// Only the walk parameters and state are stored; nothing here moves the
					// sprite.
					case MultiPlayerDataCode.Walk:
						WalkDestination = (WalkDestinations)eventData.Data[MultiPlayerDataCode.WalkDestination];
						TargetAngle = (float)eventData.Data[MultiPlayerDataCode.TargetPlayerAngle];
						TargetRingNo = (byte)eventData.Data[MultiPlayerDataCode.TargetPlayerRing];
						CurrentAction = EnemyActions.Walk;
						break;
					case MultiPlayerDataCode.Attack:
						if (TargetPlayer != null)
						{
							// The target is placed at the sender's offset from this enemy for the
							// length of AttackItem, so both sides aim the same way. Example:
							// offset (40,0) and RealPosition (100,50) place the target at
							// (140,50); its position is then restored.
							CCPoint playerDistanceDifference = new CCPoint((float)eventData.Data[MultiPlayerDataCode.TargetPlayerPosX], (float)eventData.Data[MultiPlayerDataCode.TargetPlayerPosY]);
							CCPoint playerPosition = TargetPlayer.RealPosition;
							TargetPlayer.RealPosition = RealPosition + playerDistanceDifference;
							AttackItem();
							TargetPlayer.RealPosition = playerPosition;
						}
						break;
					// Replays a hit decided remotely. The life count and pre-hit energy are
					// restored first, then AnimateEnemyHit applies the damage again, so both sides
					// end with the same energy.
					case MultiPlayerDataCode.ItemAttackedPlayer:
						PlayerActions playerAction = (PlayerActions)eventData.Data[MultiPlayerDataCode.PlayerAction];
						CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)eventData.Data[MultiPlayerDataCode.AttackedPlayerNo]);
						int energy = (int)eventData.Data[MultiPlayerDataCode.AttackEnergy];
						int playerEnergy = (int)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.PlayerEnergy];
						int playerLifeCount = (int)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.PlayerLife];
						bool attackCausesFall = (bool)eventData.Data[MultiPlayerDataCode.AttackCauseFall];
						if (player != null)
						{
							MyAttackCausesPlayerMove = (bool)eventData.Data[MultiPlayerDataCode.AttackMove];
							CheckShapeCollision(Position, player.Position, this.Collision, player.Collision, FlipX, player.FlipX, GetAttackPolygons(), player.GetBodyPolygons());
							player.SetPlayerLifeCount(playerLifeCount);
							if (player.Energy != playerEnergy)
							{
								player.Energy = playerEnergy;
							}
							player.AnimateEnemyHit(playerAction, GetFacingDirection(Direction), energy, attackCausesFall);
							ProcessPlayerAttack(player, playerAction);
						}
						break;
					// Replays a thrown-item hit with a fixed 5 energy and removes the item
					// locally. Nothing happens when the player or the item id cannot be found.
					case MultiPlayerDataCode.PlayerItemThrownHit:
						PlayerActions thrownItemPlayerAction = (PlayerActions)eventData.Data[MultiPlayerDataCode.PlayerAction];
						CNPlayerSprite thrownItemPlayer = AI.GetMultiPlayerPlayer((int)eventData.Data[MultiPlayerDataCode.AttackedPlayerNo]);
						CNThrowItem item = GetThrownItemFromId((int)eventData.Data[MultiPlayerDataCode.ThrownItemId]);
						if (thrownItemPlayer != null && item != null)
						{
							CheckShapeCollision(item.Position, thrownItemPlayer.Position, item.Collision, thrownItemPlayer.Collision, item.FlipX, thrownItemPlayer.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey(item.ShapeName), thrownItemPlayer.GetBodyPolygons());
							thrownItemPlayer.AnimateThrownItemHit(thrownItemPlayerAction, GetFacingDirection(GetDirectionFromRatio(item.ThrowDirection.X, item.ThrowDirection.Y)), 5, true);
							ProcessPlayerThrownItemHit(item, thrownItemPlayer, thrownItemPlayerAction);
							RemoveThrownItem(item);
						}
						break;
					// Forces a death. The state is set to Hit, so AnimateHitEnded plays the fall
					// animation before the death blink.
					case MultiPlayerDataCode.Fall:
						if (CurrentAction != EnemyActions.Death)
						{
							Energy = 0;
							StopAllActions();
							if (CurrentAction != EnemyActions.Hit)
							{
								CurrentAction = EnemyActions.Hit;
							}
							AnimateHitEnded();
						}
						break;
					// The sender sent the victim's Position, not its ground point, so it is
					// assigned to Position. The hit is then replayed as in UpdateAttackState.
					case MultiPlayerDataCode.ItemAttackedEnemy:
						CNEnemySpriteBase enemy = AI.GetMultiPlayerItem((int)eventData.Data[MultiPlayerDataCode.AttackedEnemyId]) as CNEnemySpriteBase;
						if (enemy != null)
						{
							int energy2 = (int)eventData.Data[MultiPlayerDataCode.AttackEnergy];
							CCPoint position2 = new CCPoint((float)eventData.Data[MultiPlayerDataCode.TargetPlayerPosX], (float)eventData.Data[MultiPlayerDataCode.TargetPlayerPosY]);
							bool attackCausesFall2 = (bool)eventData.Data[MultiPlayerDataCode.AttackCauseFall];
							bool canBlockAttack = false;
							float height = 1f;
							if (eventData.Data.ContainsKey(MultiPlayerDataCode.ItemHeight))
							{
								canBlockAttack = true;
								height = (float)eventData.Data[MultiPlayerDataCode.ItemHeight];
							}
							enemy.Position = position2;
							CCPoint thrownItemPosition = (Position - enemy.Position);
							enemy.Direction = GetDirectionFromRatio(thrownItemPosition.X, thrownItemPosition.Y + ContentSize.Height / 2);
							EnemyActions enemyAction = enemy.CheckPlayerHit(this);
							enemy.AnimatePlayerHit(this, energy2, attackCausesFall2, false, canBlockAttack, height);

							if (Settings.PlaySound && enemyAction == EnemyActions.Hit)
							{
								CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect(MyHitSound);
							}

							HitItems.Add(enemy);
							CreateAttackHitAnimation((this.Collision.Center + enemy.Collision.Center) / 2, (ZOrder + enemy.ZOrder) / 2, CurrentAngle, enemyAction == EnemyActions.Block ? 0.5f : 1, enemyAction != EnemyActions.Block && enemy.CanBleed());
						}
						break;
					case MultiPlayerDataCode.BlockItem:
						bool shouldBlock = (bool)eventData.Data[MultiPlayerDataCode.ShouldBlock];
						BlockItem(shouldBlock);
						break;
					case CNPlayerSprite.MultiPlayerDataCode.PauseTimerUpdated:
						ActionPauseTimer = (float)eventData.Data[CNPlayerSprite.MultiPlayerDataCode.ActionPauseTimer];
						break;
					default:
						processed = MultiPlayerProcessState.NotProcessed;
						break;
				}
				if (Shadow != null && Shadow.Opacity == 0 && CurrentAction != EnemyActions.Fall && CurrentAction != EnemyActions.Death)
				{
					Shadow.Opacity = 255;
				}
			}
			return processed;
		}

		/// <summary>
		/// Adds message number, ground position, target number (0 for none), item id and event
		/// code, sends the table, then empties it. Hashtable.Add throws on duplicates, so callers
		/// must not add any of these keys themselves.
		/// </summary>
		public virtual void SendMultiPlayerData(byte eventCode, bool reliable = false, bool sendAll = false)
		{
			MyMPMessageNo++;
			MultiplayerData.Add(MultiPlayerDataCode.MessageNo, MyMPMessageNo);
			CCPoint pos = RealPosition;
			MultiplayerData.Add(MultiPlayerDataCode.PosX, pos.X);
			MultiplayerData.Add(MultiPlayerDataCode.PosY, pos.Y);
			MultiplayerData.Add(MultiPlayerDataCode.TargetPlayerNo, TargetPlayer != null ? TargetPlayer.MultiPlayerNo : 0);
			MultiplayerData.Add(MultiPlayerDataCode.ItemId, ItemId);
			MultiplayerData.Add(MultiPlayerDataCode.CreationType, eventCode);
			CNMultiPlayer.SendData(reliable, MultiplayerData, MultiPlayerDataCode.MultiPlayerCode, sendAll);
			MultiplayerData.Clear();
		}

		#endregion

		#region Actions

		/// <summary>
		/// The enemy is hidden and paused, with no action, and the enemy count is checked every
		/// frame until it drops to the threshold.
		/// </summary>
		private void WaitForEnemyCountAction(bool allKind, int enemyCount)
		{
			MyWaitEnemyCount = enemyCount;
			MyWaitAllEnemies = allKind;
			Paused = true;
			Visible = false;
			CurrentAction = EnemyActions.None;
			Schedule(WaitForEnemyCountUpdate);
		}

		private void WaitForEnemyCountUpdate(float time)
		{
			// The wait ends once the chosen count is at or below the threshold. The enemy then
			// reappears idle and continues its command queue.
			if ((MyWaitAllEnemies && AI.GetEnemyCount(true) <= MyWaitEnemyCount) || (!MyWaitAllEnemies && ((EnemyAIBase)ItemAI).GetEnemyCount(true) <= MyWaitEnemyCount))
			{
				Unschedule(WaitForEnemyCountUpdate);
				Paused = false;
				Visible = true;
				CurrentAction = EnemyActions.Idle;
				if (Commands.Count > 0)
				{
					ProcessCommands();
				}
			}
		}

		/// <summary>
		/// A smoke sprite drawn just in front of the enemy waits for the delay, plays 6 frames at
		/// 0.1 s each, and then removes itself. The enemy appears 0.2 s after the delay and holds
		/// 0.5 s more. Then the next command runs, or CNPause ends the script when none is left.
		/// </summary>
		private void CreateSmokeAction(float delay)
		{
			CCSprite smoke = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Smoke_All_0.png"));
			smoke.AnchorPoint = new CCPoint(0.5f, 0);
			smoke.Position = Position;
			smoke.Visible = false;
			LevelLayer.PlayAreaLayer.AddChild(smoke, General.ZOrderStart - (int)smoke.Position.Y + 1);
			CCDelayTime smokeDelay = new CCDelayTime(delay);
			CCShow smokeShow = new CCShow();
			CCAnimate smokeAnimation = CreateAnimation("Common", "Smoke", "All", 0.1f, 0, 6);
			CCRemoveSelf smokeRemoveAction = new CCRemoveSelf();
			CCSequence smokeSequence = new CCSequence(smokeDelay, smokeShow, smokeAnimation, smokeRemoveAction);
			smoke.RunAction(smokeSequence);

			Paused = true;
			// With no delay the enemy keeps its current visibility; with a delay it is hidden
			// until CCShow.
			Visible = delay <= 0 && Visible;
			CurrentAction = EnemyActions.Idle;
			CCDelayTime itemDelay = new CCDelayTime(delay + 0.2f);
			CCShow itemShow = new CCShow();
			CCDelayTime itemDelayAfterVisible = new CCDelayTime(0.5f);
			CCFiniteTimeAction processNextCommand = null;
			// In this branch, the same choice used by every Create action, the argument to CNPause
			// is always false, since Commands.Count is 0.
			if (Commands.Count == 0)
			{
				processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
			}
			else
			{
				processNextCommand = new CCCallFunc(ProcessCommands);
			}
			CCSequence itemSequence = new CCSequence(itemDelay, itemShow, itemDelayAfterVisible, processNextCommand);
			RunAction(itemSequence);

			if (Settings.PlaySound)
			{
				CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("MagicalAppearance");
			}
		}

		/// <summary>
		/// Walk time is length / MoveSpeed / speed. Example: distance (100,-20) is about 102 units;
		/// at MoveSpeed 48 and speed 1.5 that is about 1.42 s. The animation and the move run as
		/// separate actions, and only the move sequence continues the script.
		/// </summary>
		protected void CreateWalkAction(float speed, CCPoint distance, bool fromDark, bool reverse = false)
		{
			ItemDirections walkDirection = GetDirectionFromRatio(distance.X, distance.Y);

			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Walk;
			// Reverse walking plays the backward animation from the opposite facing, while
			// Direction stays the real direction of travel.
			CCSpeed animationList = GetActionListFromDirection(reverse ? GetFacingDirection(walkDirection) : walkDirection, true)[reverse ? ItemAnimations.WalkBackward : ItemAnimations.Walk] as CCSpeed;
			animationList.Speed = speed;
			Direction = walkDirection;
			var moveDuration = new CNMoveBy(distance.Length / MoveSpeed / speed, distance, LevelLayer);
			CCFiniteTimeAction processNextCommand = null;
			if (Commands.Count == 0)
			{
				processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
			}
			else
			{
				processNextCommand = new CCCallFunc(ProcessCommands);
			}
			var walkSequence = new CCSequence(moveDuration, processNextCommand);
			RunAction(animationList);
			RunAction(walkSequence);

			if (fromDark)
			{
				// Only the red channel is read, so the tint ends at an even grey of that level.
				byte colorVal = Color.R;
				Color = new CCColor3B(0, 0, 0);
				var colorAction = new CCTintTo(moveDuration.Duration, colorVal, colorVal, colorVal);
				RunAction(colorAction);
			}
		}

		/// <summary>
		/// Stands the enemy up from its current pose, optionally fading in from black over the
		/// stand animation, and then continues the script.
		/// </summary>
		private void CreateStandUpAction(bool fromDark)
		{
			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;

			CCFiniteTimeAction processNextCommand = null;
			{
				if (Commands.Count == 0)
				{
					processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
				}
				else
				{
					processNextCommand = new CCCallFunc(ProcessCommands);
				}
			}
			CCFiniteTimeAction animation = (CCFiniteTimeAction)GetActionListFromDirection(Direction)[ItemAnimations.Stand];
			CCSequence standUpSequence = new CCSequence(animation, processNextCommand);
			RunAction(standUpSequence);
			// Stepping by zero right after starting applies the stand animation's first frame at
			// once.
			standUpSequence.Step(0);
			if (fromDark)
			{
				byte colorVal = Color.R;
				Color = new CCColor3B(0, 0, 0);
				CCTintTo colorAction = new CCTintTo(animation.Duration, colorVal, colorVal, colorVal);
				RunAction(colorAction);
			}
		}

		/// <summary>
		/// Tumbles at 1.5 times MoveSpeed: 72 units at speed 48 take 72 / 48 / 1.5 = 1 s. The
		/// tumble loop repeats until other actions stop it; the move sequence carries the script
		/// on.
		/// </summary>
		private void CreateTumbleAction(CCPoint distance)
		{
			Direction = GetDirectionFromRatio(distance.X, distance.Y);

			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;
			CNPlaySound tumbleSound = new CNPlaySound("PlayerTumble", Settings.PlaySound, -1f);
			CCRepeatForever tumbleAnimation = new CCRepeatForever(GetActionListFromDirection(Direction, true)[ItemAnimations.TumbleFront] as CCAnimate);
			var moveDuration = new CNMoveBy(distance.Length / MoveSpeed / 1.5f, distance, LevelLayer);
			CCFiniteTimeAction processNextCommand = null;
			{
				if (Commands.Count == 0)
				{
					processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
				}
				else
				{
					processNextCommand = new CCCallFunc(ProcessCommands);
				}
			}
			CCSequence tumbleSequence = new CCSequence(tumbleSound, moveDuration, processNextCommand);
			RunAction(tumbleAnimation);
			RunAction(tumbleSequence);
		}

		/// <summary>
		/// Creates count ladder segments stacked from the enemy's feet and slides all of them by
		/// count segment heights over the duration, while the enemy waits. Example with 3 segments
		/// going Up: they start at Y-h, Y-2h and Y-3h, and end at Y+2h, Y+h and Y.
		/// </summary>
		private void CreateLadderHang(ItemDirections direction, int amount, float duration)
		{
			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;
			CCSpriteFrame ladderFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ladder.png");
			float y = PositionY + (direction == ItemDirections.Up ? -ladderFrame.OriginalSize.Height : 0);
			for (int i = 0; i < amount; i++)
			{
				var ladder = new CCSprite(ladderFrame);
				ladder.AnchorPoint = new CCPoint(0.5f, 0);
				ladder.Position = new CCPoint(PositionX, y);
				LevelLayer.PlayAreaLayer.AddChild(ladder, -1);
				var moveLadder = new CNEaseSineOut(new CCMoveBy(duration, new CCPoint(0, amount * ladderFrame.OriginalSize.Height * (direction == ItemDirections.Down ? -1 : 1))));
				ladder.RunAction(moveLadder);
				y += direction == ItemDirections.Down ? ladderFrame.OriginalSize.Height : -ladderFrame.OriginalSize.Height;
			}
			CCDelayTime duration2 = new CCDelayTime(duration);
			CCFiniteTimeAction processNextCommand = null;
			if (Commands.Count == 0)
			{
				processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
			}
			else
			{
				processNextCommand = new CCCallFunc(ProcessCommands);
			}
			CCSequence ladderSequence = new CCSequence(duration2, processNextCommand);

			RunAction(ladderSequence);
		}

		/// <summary>
		/// The direction comes from the vertical distance only. Moving up uses the Climb animation,
		/// and any other direction uses ClimbSit, both taken from the Up animation list. Climbing
		/// takes twice as long as walking: 96 units at MoveSpeed 48 and speed 1 take 4 s.
		/// </summary>
		private void CreateClimbAction(float speed, CCPoint distance)
		{
			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;

			Direction = GetDirectionFromRatio(0, distance.Y);

			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;
			CCSpeed animationList = GetActionListFromDirection(ItemDirections.Up, true)[Direction == ItemDirections.Up ? ItemAnimations.Climb : ItemAnimations.ClimbSit] as CCSpeed;
			animationList.Speed = speed;
			var moveDuration = new CNMoveBy(distance.Length / MoveSpeed * 2 / speed, distance, LevelLayer);
			CCFiniteTimeAction processNextCommand = null;
			if (Commands.Count == 0)
			{
				processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
			}
			else
			{
				processNextCommand = new CCCallFunc(ProcessCommands);
			}
			var climbSequence = new CCSequence(moveDuration, processNextCommand);
			RunAction(animationList);
			RunAction(climbSequence);
		}

		/// <summary>
		/// Jump duration is length / MoveSpeed, and the arc is as high as the distance is long.
		/// Example: (0,-96) at speed 48 takes 2 s with a 96-unit arc, then the enemy stands facing
		/// down.
		/// </summary>
		private void CreateJumpDownAction(CCPoint distance)
		{
			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;

			CNPlaySound jumpSound = new CNPlaySound("PlayerJump", Settings.PlaySound, 0.5f);
			CCAnimate jumpAnimation = GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.JumpDown] as CCAnimate;
			CCJumpBy jump = new CCJumpBy(distance.Length / MoveSpeed, distance, distance.Length, 1);
			CNPlaySound landSound = new CNPlaySound("PlayerLand", Settings.PlaySound, 0.5f);
			CCAnimate standAnimation = GetActionListFromDirection(distance.Y < 0 ? ItemDirections.Down : ItemDirections.Up, true)[ItemAnimations.Stand] as CCAnimate;
			CCFiniteTimeAction processNextCommand = null;
			if (Commands.Count == 0)
			{
				processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
			}
			else
			{
				processNextCommand = new CCCallFunc(ProcessCommands);
			}
			CCSequence jumpSequence = new CCSequence(jumpSound, jumpAnimation, jump, landSound, standAnimation, processNextCommand);

			RunAction(jumpSequence);
		}

		/// <summary>
		/// Override hooks for subclasses; the base allows every case.
		/// </summary>
		public virtual bool CanMoveByHit()
		{
			return true;
		}

		public virtual bool CanJumpByHit()
		{
			// A hit may start a jump only when no jump is in progress.
			return MyJumpTime == -1;
		}

		public virtual bool CanUpdatePositionByPlayer()
		{
			return true;
		}

		/// <summary>
		/// The enemy is paused until UpdateSightState, checked every frame, finds a player within
		/// the range.
		/// </summary>
		private void CreateSightAction(float sightRange)
		{
			Paused = true;
			CurrentAction = EnemyActions.Idle;
			MySightRange = sightRange;
			Schedule(UpdateSightState);
		}

		/// <summary>
		/// Each player is checked against the sight range. A sitting or laying enemy stands up and
		/// then ends its pause through CNPause; otherwise it is simply unpaused.
		/// </summary>
		private void UpdateSightState(float dt)
		{
			foreach (CNPlayerSprite player in AI.Players)
			{
				if (CCPoint.Distance(player.RealPosition, RealPosition) <= MySightRange)
				{
					Unschedule(UpdateSightState);
					if (IsSittingOrLaying())
					{
						var animation = GetActionListFromDirection(Direction)[ItemAnimations.Stand];
						var pause = new CNPause(false);
						CCSequence sequence = new CCSequence(animation, pause);
						RunAction(sequence);
						sequence.Step(0);
					}
					else
					{
						Paused = false;
					}
				}
			}
		}

		/// <summary>
		/// The door moves at once. The script waits for the door animation only when both animate
		/// and wait are true; otherwise it continues without delay.
		/// </summary>
		private void CreateDoorAction(CNDoorSprite door, bool open, bool animate, bool wait)
		{
			Paused = true;
			Visible = true;
			CurrentAction = EnemyActions.Idle;
			door.MoveDoor(open, animate);
			CCDelayTime delay = new CCDelayTime(animate & wait ? door.DoorAnimationDuration : 0);
			CCFiniteTimeAction processNextCommand = null;
			{
				if (Commands.Count == 0)
				{
					processNextCommand = new CNPause(Commands.Count == 0 ? false : true);
				}
				else
				{
					processNextCommand = new CCCallFunc(ProcessCommands);
				}
			}
			CCSequence sequence = new CCSequence(delay, processNextCommand);

			RunAction(sequence);
		}

		#endregion

		/// <summary>
		/// On the AI decider, a collectible may be dropped at the ground point, synced in network
		/// play. The enemy is then removed with cleanup, which also removes its shadow.
		/// </summary>
		private void ProcessPostDeathAndCollectible()
		{
			if (Settings.IsAIDecider() && ShouldShowCollectible())
			{
				LevelLayer.CreateCollectibleItem(RealPosition, -1, -1, !Settings.IsLocalPlay());
			}
			RemoveFromParentAndCleanup(true);
		}

		/// <summary>
		/// Drop chance: rand.Next(100) gives 0 to 99. In a dojo fight with DifficultyRatio 1, the
		/// threshold is 90, a 10% chance. Elsewhere it is 90 on mobile (10%) and 80 otherwise at
		/// ratio 1 (20%). A drop is refused when the point lies inside any border polygon.
		/// </summary>
		public virtual bool ShouldShowCollectible()
		{
			CCFastRandom rand = new CCFastRandom((int)General.GetRandomSeed());
			bool result = rand.Next(100) >= (General.GameType == GameType.DojoFight
				? 92.5f - Settings.DifficultyRatio * 2.5f
				: 85 + (General.IsMobileGame ? 5 : 0) - Settings.DifficultyRatio * (General.IsMobileGame ? 0 : 5));
			if (result)
			{
				CCPoint pos = RealPosition;
				List<Collision> borders = LevelLayer.Polygons[PolygonTypes.Border];
				for (int i = 0; i < borders.Count; i++)
				{
					Collision border = borders[i];
					if (border.IsPointInPolygon(pos, border.CalculatedPoints.ToArray()))
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Starts or restarts a jump and is ignored while a jump is held. Any existing offset is
		/// removed from PositionY first. Remaining time starts at duration - (start / height) ×
		/// (duration / 2): duration 1, height 40 and start 20 give 0.75. The first update runs
		/// immediately.
		/// </summary>
		public void JumpEnemy(float duration, float height, float startheight = 0.0f, float speed = 1.0f, float jumpStopHeight = -1)
		{
			if (JumpPaused)
			{
				return;
			}

			if (JumpOffset > 0)
			{
				PositionY -= JumpOffset;
			}
			MyJumpDuration = duration;
			MyJumpHeight = height;
			MyJumpTime = duration - ((startheight / height) * (duration / 2.0f));
			JumpSpeed = speed;
			MyJumpStopHeight = jumpStopHeight;
			JumpOffset = startheight;
			PositionY += startheight;

			Schedule(UpdateJumpState);
			UpdateJumpState(0);
		}

		/// <summary>
		/// Height follows sin(π × elapsed / duration): it reaches MyJumpHeight halfway and returns
		/// to 0. Example: duration 1, height 40, 0.75 s left and a 0.25 s frame leave 0.5 s, so
		/// sin(0.5π) = 1 and the offset is 40, with the shadow at half scale. While the jump is
		/// held, the height stays frozen.
		/// </summary>
		protected virtual void UpdateJumpState(float time)
		{
			if (MyJumpTime > 0 && !JumpPaused)
			{
				float realTime = time * JumpSpeed;

				float difference = realTime;
				// When the frame is longer than the time left, the last step uses the old
				// remaining time and marks the clock 0; the next call lands the jump.
				if (MyJumpTime < difference)
				{
					difference = MyJumpTime;
					MyJumpTime = 0;
				}
				else
				{
					difference = MyJumpTime - difference;
				}

				PositionY -= JumpOffset;
				float sinRatio = (float)Math.Sin((double)(MyJumpDuration - difference) / MyJumpDuration * Math.PI);
				float newHeight = sinRatio * MyJumpHeight;
				// Once the height has reached the stop height, it is held there and the jump is
				// paused.
				if (MyJumpStopHeight != -1 && JumpOffset >= MyJumpStopHeight)
				{
					newHeight = MyJumpStopHeight;
					JumpPaused = true;
				}
				JumpOffset = newHeight;
				PositionY += JumpOffset;

				if (Shadow != null && Shadow.Visible)
				{
					Shadow.Position = new CCPoint(PositionX, PositionY - JumpOffset + MyAnchorDiff.Y);
					float shadowScale = 1 - sinRatio * 0.5f;
					Shadow.Scale = shadowScale < 0 ? 0 : shadowScale;
				}

				if (MyJumpTime > 0)
				{
					MyJumpTime -= realTime;
				}
			}
			else if (MyJumpTime == 0)
			{
				// Landing removes the offset, marks no jump, and stops the updates. An enemy still
				// in Hit and not paused goes idle.
				PositionY -= JumpOffset;
				JumpOffset = 0;
				MyJumpTime = -1;
				Unschedule(UpdateJumpState);

				if (CurrentAction == EnemyActions.Hit && !Paused)
				{
					IdleItem();
				}
			}

			// Z-order is refreshed from the ground point on every call, including after landing.
			int zOrder = General.ZOrderStart - (int)RealPosition.Y;
			if (ZOrder != zOrder)
			{
				Parent.ReorderChild(this, zOrder);
			}
		}

		/// <summary>
		/// On resume, a jump with more than half its time left is still rising; the remaining time
		/// is mirrored so it continues downward from the same height. With duration 1, 0.8 s left
		/// becomes 0.2 s, and sin(0.2π) equals sin(0.8π).
		/// </summary>
		public void SetJumpPauseState(bool paused)
		{
			JumpPaused = paused;
			if (!JumpPaused && MyJumpTime > MyJumpDuration / 2)
			{
				MyJumpTime = MyJumpDuration - MyJumpTime;
			}
		}

		public virtual void ProcessPlayerThrownItemHit(CNThrowItem item, CNPlayerSprite player, PlayerActions playerAction)
		{
			// The effect angle comes from the throw direction: a throw to the right, (1,0), gives
			// -0 - 90 = -90.
			float angle = -1 * CCMathHelper.ToDegrees((float)Math.Atan2(item.ThrowDirection.Y, item.ThrowDirection.X)) - 90;
			CreateAttackHitAnimation((item.Collision.Center + player.Collision.Center) / 2, (item.ZOrder + player.ZOrder) / 2, angle, 0.5f, playerAction != PlayerActions.Block ? true : false);
			if (playerAction == PlayerActions.Block)
			{
				// A blocked item stops in place.
				item.StopAllActions();
			}
			else if (playerAction == PlayerActions.Hit)
			{
				if (playerAction == PlayerActions.Hit && Settings.PlaySound)
				{
					CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect(MyThrowItemHitSound);
				}
			}
		}

		/// <summary>
		/// Any direction change also returns the enemy to idle.
		/// </summary>
		public override void SetDirection(ItemDirections direction)
		{
			base.SetDirection(direction);
			CurrentAction = EnemyActions.Idle;
		}

		/// <summary>
		/// Places the enemy and starts the counter ground punch with the jump released. JumpSpeed
		/// is multiplied, not set, so repeated calls compound: ratio 2 twice turns 1 into 4.
		/// </summary>
		public void BeginGroundPunch(CCPoint location, float speedRatio)
		{
			StopAllActions();
			CurrentAction = EnemyActions.None;
			RealPosition = location;
			JumpPaused = false;
			JumpSpeed *= speedRatio;
			RunAction(MyDownAnimations[ItemAnimations.CounterGroundPunch]);
		}

		/// <summary>
		/// Timer set by the CurrentAction setter. A jump held at its stop height is released and
		/// the enemy idles; otherwise the hit is finished as its animation callback would finish
		/// it.
		/// </summary>
		private void FixHitFreezeState(float time)
		{
			if (JumpPaused)
			{
				SetJumpPauseState(false);
				IdleItem();
			}
			else
			{
				AnimateHitEnded();
			}
		}

		/// <summary>
		/// The shadow lives on GroundLayer, so it is removed here. The target's backing field is
		/// cleared without the setter, so the AI enemy count is not lowered by cleanup.
		/// </summary>
		public override void Cleanup()
		{
			if (Shadow != null)
			{
				Shadow.RemoveFromParentAndCleanup(true);
				Shadow = null;
			}
			PTargetPlayer = null;
			PNextTargetPaths.Clear();

			base.Cleanup();
		}

		/// <summary>
		/// Hides the base class's code table. Some names share one value, such as AttackedPlayerNo
		/// and ItemAttackedPlayer, so a byte can act as both a data key and an event type. Keys put
		/// in the same message must still differ from each other.
		/// </summary>
		public new static class MultiPlayerDataCode
		{
			public const byte Attack = CNMultiPlayerData.AttackMove;
			public const byte AttackCauseFall = CNMultiPlayerData.HitFallDown;
			public const byte AttackEnergy = CNMultiPlayerData.Energy;
			public const byte AttackMove = CNMultiPlayerData.AttackMovesItem;
			public const byte AttackedEnemyId = CNMultiPlayerData.HitEnemyId;
			public const byte AttackedPlayerNo = CNMultiPlayerData.HitPlayer;
			public const byte BlockItem = CNMultiPlayerData.BlockMove;
			public const byte CreationType = CNMultiPlayerData.ItemActionType;
			public const byte DirectionChanged = CNMultiPlayerData.DirectionMove;
			public const byte Fall = CNMultiPlayerData.ItemDeath;
			public const byte Idle = CNMultiPlayerData.IdleMove;
			public const byte ItemAttackedEnemy = CNMultiPlayerData.EnemyHitMove;
			public const byte ItemAttackedPlayer = CNMultiPlayerData.HitPlayer;
			public const byte ItemHeight = 181;
			public const byte ItemId = CNMultiPlayerData.ItemId;
			public const byte MessageNo = CNMultiPlayerData.MessageNo;
			public const byte MultiPlayerCode = CNMultiPlayerData.ItemAction;
			public const byte PlayerAction = CNMultiPlayerData.PlayerAction;
			public const byte PlayerItemThrownHit = CNMultiPlayerData.ThrownItemHitMove;
			public const byte PosX = CNMultiPlayerData.PositionX;
			public const byte PosY = CNMultiPlayerData.PositionY;
			public const byte ShouldBlock = CNMultiPlayerData.BlockState;
			public const byte TargetPlayerAngle = CNMultiPlayerData.TargetAngle;
			public const byte TargetPlayerNo = CNMultiPlayerData.TargetPlayer;
			public const byte TargetPlayerPosX = CNMultiPlayerData.TargetX;
			public const byte TargetPlayerPosY = CNMultiPlayerData.TargetY;
			public const byte TargetPlayerRing = CNMultiPlayerData.TargetRingNo;
			public const byte ThrownItemId = CNMultiPlayerData.ThrownItemId;
			public const byte Walk = CNMultiPlayerData.WalkMove;
			public const byte WalkDestination = CNMultiPlayerData.WalkDestination;
		}
	}
}
