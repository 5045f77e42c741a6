/*
 * Controls an archer enemy that has animation sets for the up, up-right, right, down-right and
 * down directions. When it attacks, it shoots an arrow if the player is more than half a
 * SizeConstant away; otherwise it makes a two-part bow swing. Each arrow is a CNThrowItem kept in
 * ThrownItems. UpdateThrownItems sorts arrows by depth and removes any that leave the screen, hit
 * a player, hit a border or stop moving. When an arrow's flight ends, or a player blocks it,
 * ChangeArrowHurtState makes it harmless, bounces it, blinks it and removes it.
 */
#region Using Directives

using Cocos2D;
using Microsoft.Xna.Framework;

#endregion

namespace SyteVik
{
	public class CNArcherSprite : CNEnemySpriteBase
	{
		/// <summary>
		/// True during an arrow attack; while it is set, UpdateAttackState skips the base update.
		/// </summary>
		private bool                    MyIsArrowShot = false;
		/// <summary>
		/// Flight distance is this range plus up to 10% at random, so 80 to 88 points over
		/// MyShootingDuration.
		/// </summary>
		private float					MyShootingRange = 80;
		private float					MyShootingDuration = 0.5f;
		CCFastRandom					MyShootingRangeRandom = new CCFastRandom((int)General.GetRandomSeed());
		public CNArcherSprite(CNLevel levelLayer):base(levelLayer)
		{
			InitArcher();
		}
		private void InitArcher()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Archer_Walk_Right_0.png"));
			IsAntialiased = false;
			AnchorPoint = new CCPoint(0.5f, 0.0f);
			
			CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
			CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
			CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
			CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
			CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);
			
			Energy = 100;
			CurrentAction = EnemyActions.Idle;
			MyAnchorDiff = new CCPoint(0.0f, 5.0f);
			MyHitSound = "PunchHit2";
			MyThrowItemHitSound = "ShurikenHit";
		}
		
		protected override void CreateDirectionAnimations(System.Collections.Generic.Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
		{
			string prefix = GetDirectionPrefix(direction, true);
			// Idle and Walk share the Walk frames. Walk repeats forever inside a CCSpeed, so its
			// playback rate can be changed.
			animations.Add(ItemAnimations.Idle, this.CreateAnimation("Archer", "Walk", prefix, float.Epsilon, 0, 0));
			animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(this.CreateAnimation("Archer", "Walk", prefix, 0.075f, 0, 3)), 1.0f));
			animations.Add(ItemAnimations.Throw, this.CreateAnimation("Archer", "Shoot", prefix, 0.5f, 0, 0));
			animations.Add(ItemAnimations.Attack1Part1, this.CreateAnimation("Archer", "BowHit", prefix, 0.075f, 0, 0));
			animations.Add(ItemAnimations.Attack1Part2, this.CreateAnimation("Archer", "BowHit", prefix, 0.075f, 1, 3));
			animations.Add(ItemAnimations.Hit, this.CreateAnimation("Archer", "Hit", prefix, 0.15f, 0, 0));
			animations.Add(ItemAnimations.Fall, this.CreateAnimation("Archer", "Fall", prefix, 0.05f, 0, 4));
			animations.Add(ItemAnimations.Stand, this.CreateAnimation("Archer", "Stand", prefix, 0.5f, 0, 0));
			// Attack4 holds arrow frames, not archer frames; ChangeArrowHurtState plays a copy of
			// it on the arrow as its bounce.
			animations.Add(ItemAnimations.Attack4, CreateAnimation("Arrow", "Shoot", prefix, 0.125f, 1, 2));
			// Tumble and Lie exist only for Right, JumpDown and the ground-punch counter only for
			// Down, and Sit only for Up, Right and Down.
			if (direction == ItemDirections.Right)
			{
				animations.Add(ItemAnimations.TumbleFront, CreateAnimation("Archer", "Tumble", prefix, 0.05f, 0, 3));
				animations.Add(ItemAnimations.Lie, CreateAnimation("Archer", "Lie", prefix, float.Epsilon, 0, 0));
			}
			if (direction == ItemDirections.Down)
			{
				animations.Add(ItemAnimations.JumpDown, CreateAnimation("Archer", "Jump", prefix, float.Epsilon, 0, 0));
				animations.Add(ItemAnimations.CounterGroundPunch, new CCSpeed(new CCRepeatForever(CreateAnimation("Archer_GroundPunch_Counter", 0.05f, 0, 7)), 1.0f));
			}
			switch (direction)
			{
			case ItemDirections.Up:
			case ItemDirections.Right:
			case ItemDirections.Down:
				animations.Add(ItemAnimations.Sit, CreateAnimation("Archer", "Sit", prefix, float.Epsilon, 0, 0));
				break;
			}
		}
		
		/// <summary>
		/// playerDistance is the vector to the player. The far branch waits 0.5 s, fires along the
		/// unit vector, then reports Throw as ended; the Throw animation plays alongside. The near
		/// branch plays Attack1Part1, waits 0.425 s, then hands off to BeginAttackPart2.
		/// </summary>
		protected override void BeginAttack(CCPoint playerDistance)
		{
			if (playerDistance.Length > General.SizeConstant / 2)
			{
				CCDelayTime delay = new CCDelayTime(0.5f);
				// Normalised so the arrow speed does not depend on distance; for example, (30,-40)
				// becomes (0.6,-0.8).
				CCCallFuncND attackLand = new CCCallFuncND(ShootArrow, (playerDistance/playerDistance.Length));
				CCCallFuncND callEnd = new CCCallFuncND(ActionEnded, ItemAnimations.Throw);
				CCSequence seq = new CCSequence(delay, attackLand, callEnd);
				RunAction(seq);
				CCAction anim = GetActionListFromDirection(Direction, true)[ItemAnimations.Throw];
				RunAction(anim);
				MyIsArrowShot = true;
			}
			else
			{
				AttackData data = new AttackData(ItemAnimations.Attack1Part1, CCPoint.Zero);
				CCSequence seq = new CCSequence(
									(CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1],
									new CCDelayTime(0.425f),
									new CCCallFuncND(this.BeginAttackPart2, data));
				RunAction(seq);
				MyIsArrowShot = false;
			}
			// The swing sound plays for both branches.
			if (Settings.PlaySound)
			{
				CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
			}
		}
	
		/// <summary>
		/// Continues only the melee chain: Attack1Part2, then 0.525 s, then ActionEnded with
		/// Attack1. Other attack data gets just the base handling.
		/// </summary>
		protected override void BeginAttackPart2(CCNode sender, object data)
		{
			base.BeginAttackPart2(sender, data);
			AttackData attackData = (AttackData)data;
			if(attackData.AttackAnimation == ItemAnimations.Attack1Part1)
			{
				CCAnimate anim = (CCAnimate)GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2];
				CCSequence seq = new CCSequence(anim,
				                                new CCDelayTime(0.525f),
				                                new CCCallFuncND(ActionEnded, ItemAnimations.Attack1));
				RunAction(seq);
			}
		}
		public override void UpdateAttackState(float time)
		{
			if(!MyIsArrowShot)
				base.UpdateAttackState(time);
		}
		
		private void ShootArrow(CCNode sender, object data)
		{
			CCPoint direction = (CCPoint)data;
			// The direction prefix picks both the arrow's frame and its collision shape name.
			ItemDirections itemDirection = GetDirectionFromRatio(direction, false);
			string directionString = GetDirectionPrefix(itemDirection, true);
			CNThrowItem item = new CNThrowItem(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Arrow_Shoot_" + directionString + "_0.png"), this, new CCPoint(0, 12));
			item.ShapeName = "Arrow_" + directionString;
			item.ThrowDirection = direction;
			// The arrow starts half a SizeConstant above the archer's feet.
			item.Position = this.Position + new CCPoint(0, General.SizeConstant / 2);
			switch (itemDirection)
			{
				case ItemDirections.DownLeft:
				case ItemDirections.Left:
				case ItemDirections.UpLeft:
					item.FlipX = true;
					break;
			}
			item.Color = Color;
			// Depth falls as Y rises; the extra -1 draws the arrow behind anything at the same Y.
			// UpdateThrownItems later re-sorts it without the offset.
			Parent.AddChild(item, General.ZOrderStart - (int)item.PositionY - 1);
			// Example: a random value of 0.5 gives 80 + 0.5*8 = 84 points along the unit direction
			// in 0.5 s.
			CNMoveBy arrowMove = new CNMoveBy(MyShootingDuration, direction * (MyShootingRange + ((float)MyShootingRangeRandom.NextDouble() * (MyShootingRange/10))), LevelLayer, false, -2.1474836E+09f);
			//item is not hurting anymore
			CCCallFuncN changeState = new CCCallFuncN(this.ChangeArrowHurtState);
			CCSequence seq = new CCSequence(arrowMove, changeState);
			item.RunAction(seq);
			// Only arrows in ThrownItems are checked for hits each update.
			ThrownItems.Add(item);
		}
		/// <summary>
		/// Runs when an arrow's flight ends or a player blocks it. Taking the arrow out of
		/// ThrownItems stops hit checks. The arrow then bounces, waits 1.5 s, blinks 6 times over 1
		/// s and removes itself.
		/// </summary>
		private void ChangeArrowHurtState(CCNode sender)
		{
			CNThrowItem item = (CNThrowItem)sender;
			ItemDirections bounceDirection = GetDirectionFromRatio(item.ThrowDirection, true);
			item.CanHurt = false;
			ThrownItems.Remove(item);
			CCDelayTime delay = new CCDelayTime(1.5f);
			CCBlink blink = new CCBlink(1.0f, 6);
			CCRemoveSelf remove = new CCRemoveSelf();
			CCAnimate bounce = (CCAnimate)GetActionListFromDirection(bounceDirection, true)[ItemAnimations.Attack4];
			// The bounce is copied because the dictionary holds one shared action instance, and a
			// cocos2d action cannot run on two nodes at once.
			item.RunAction(new CCSequence((CCFiniteTimeAction)bounce.Copy(), delay, blink, remove));
		}
		/// <summary>
		/// Walks ThrownItems by index, so removals must step the index back.
		/// </summary>
		public override void UpdateThrownItems()
		{
			CCRect boundRect = LevelLayer.GetVisibleScreenRect();
			for (int i = 0 ; i < ThrownItems.Count; i++)
			{
				bool removeItem = false;
				CNThrowItem throwItem = ThrownItems[i];
				// Re-sorts depth by current Y so a flying arrow passes correctly in front of or
				// behind other nodes.
				throwItem.Parent.ReorderChild(throwItem, General.ZOrderStart - (int)throwItem.PositionY);
				if (throwItem.CanHurt)
				{
					// A hurting arrow that leaves the visible screen is dropped.
					if (!boundRect.ContainsPoint(throwItem.Position))
					{
						removeItem = true;
					}
					else
					{
						// Player hits are resolved only on the device where Settings.IsAIDecider()
						// holds. Players who are dead, already hit or falling are skipped.
						if(Settings.IsAIDecider())
						{
							foreach(CNPlayerSprite player in AI.Players)
							{
								if (player.CurrentPlayerAction != PlayerActions.Death &&
									player.CurrentPlayerAction != PlayerActions.Hit &&
									player.CurrentPlayerAction != PlayerActions.Fall &&
									CheckShapeCollision(throwItem.Position,
							                     player.Position,
							                     throwItem.Collision,
							                     player.Collision,
							                     throwItem.FlipX,
							                     player.FlipX,
													CNShapeCache.SharedShapeCache.ShapeFromKey(throwItem.ShapeName),
													player.GetBodyPolygons()))
								{
									
									PlayerActions action = player.CheckThrownItemHit(true);
									// None means the hit did not take; the arrow flies on and is
									// not removed.
									if (action == PlayerActions.None)
										break;
									player.AnimateThrownItemHit(action, GetFacingDirection(GetDirectionFromRatio(throwItem.ThrowDirection.X, throwItem.ThrowDirection.Y, false)), MyThrownHitEnergy, true);
									ProcessPlayerThrownItemHit(throwItem, player, action);
									// In networked play the hit, its action, energy and target
									// player number are sent to the other devices.
									if(!Settings.IsLocalPlay())
									{
										MultiplayerData.Add(MultiPlayerDataCode.ThrownItemId, throwItem.ItemId);
										MultiplayerData.Add(MultiPlayerDataCode.PlayerAction, (int)action);
										MultiplayerData.Add(MultiPlayerDataCode.AttackEnergy, MyThrownHitEnergy);
										MultiplayerData.Add(MultiPlayerDataCode.AttackedPlayerNo, player.MultiPlayerNo);
										SendMultiPlayerData(CNEnemySpriteBase.MultiPlayerDataCode.PlayerItemThrownHit, false, false);
									}
									removeItem = true;
									break;
								}
							}
						}
						if (!removeItem)
						{
							// If no player was hit, a border collision also ends the arrow.
							removeItem = LevelLayer.CheckBorderCollision(throwItem.Position - throwItem.AnchorDiff, CCPoint.Zero, false, false).Collided;
						}
					}
				}
				if(!removeItem)
					removeItem = throwItem.NumberOfRunningActions() == 0;
				if (removeItem)
				{
					ThrownItems.Remove(throwItem);
					throwItem.RemoveFromParentAndCleanup(true);
					// Steps back so the element shifted into slot i is not skipped.
					i--;
				}
			}
		}
		/// <summary>
		/// Ring distances grow linearly; for example, ring 2 is 3 * SizeConstant.
		/// </summary>
		public override float GetTargetRingDistance(int ringNo)
		{
			return General.SizeConstant*1.5f*ringNo;
		}
		public override void ProcessPlayerThrownItemHit(CNThrowItem item, CNPlayerSprite player, PlayerActions playerAction)
		{
			// A blocked arrow becomes harmless and bounces before the shared hit processing runs.
			if(playerAction == PlayerActions.Block)
				ChangeArrowHurtState(item);
			base.ProcessPlayerThrownItemHit(item, player, playerAction);
		}
	}
}
