/*
 * Implements a breakable barrel on the level that blocks movement, takes hits from human players,
 * breaks when its energy runs out and then turns into a flashing collectible that players pick up
 * by walking into it. While whole, the barrel keeps a blocking polygon registered in the level's
 * Border polygon list, and the Position setter keeps that polygon in step with the sprite.
 * CreateCollectible removes the blocking polygon and builds a separate collect border in its
 * place. Attacks, collectible rolls and pickups are mirrored to other players through
 * SendMultiPlayerData, and ProcessMultiPlayerCommand replays the same steps when those messages
 * arrive. Only the AI decider rolls the collectible and broadcasts it, so other peers receive the
 * decider's value rather than rolling their own.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using CocosDenshion;

using Microsoft.Xna.Framework;
using ExitGames.Client.Photon;
#endregion

namespace SyteVik
{
    public class CNBarrelSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Plays crash frames 1 to 4 at 0.1 s each and then calls CallBarrelCrashed. It is built
        /// once in InitBarrel and run when energy drops below zero.
        /// </summary>
        CCSequence MyCrashAnimation;
        /// <summary>
        /// Amount handed to CollectItem on pickup, set by CreateCollectible together with
        /// MyCollectible.
        /// </summary>
        int MyCollectibleValue;
        /// <summary>
        /// Category handed to CollectItem on pickup. A Trophy command can preset it before the
        /// barrel breaks, which pins BarrelCrashed's roll to that category's band.
        /// </summary>
        CollectibleTypes MyCollectible;
        /// <summary>
        /// Collect polygons, one per shape in Barrel_Border, offset by the barrel's position when
        /// the collectible is created and tested in UpdateCollectState.
        /// </summary>
        List<CCPoint[]> MyBarrelCollectBorder;
        /// <summary>
        /// Blocking polygon registered in the level's Border list while the barrel is whole; it is
        /// null after CreateCollectible removes it.
        /// </summary>
        Collision MyBarrelBorderCollision;
        CCSprite MyBarrelShadow;
        CNShake MyShakeAction;

        /// <summary>
        /// Per-item message counter. It is incremented before each send, so as a byte it wraps from
        /// 255 to 0, and it is overwritten with the sender's number when a message is received.
        /// </summary>
        protected byte MyMPMessageNo;

        public BarrelTypes BarrelType { get; set; }
        public ItemAnimations CurrentAnimation { get; set; }
        public override CCPoint Position
        {
            get
            {
                return base.Position;
            }
            // Besides moving the sprite, moves the shadow, creates and registers the blocking
            // polygon on first use, and rebuilds it from the first Barrel_Border shape at the new
            // position. Because CreateCollectible nulls MyBarrelBorderCollision, setting Position
            // after the barrel has broken registers a fresh blocking polygon.
            set
            {
                base.Position = value;
                if (MyBarrelShadow != null)
                {
                    MyBarrelShadow.Position = value;
                }
                if (MyBarrelBorderCollision == null)
                {
                    MyBarrelBorderCollision = new Collision();
                    LevelLayer.Polygons[PolygonTypes.Border].Add(MyBarrelBorderCollision);
                }
                MyBarrelBorderCollision.Points.Clear();
                List<CCPoint> barrelBorder = CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_Border")[0];
                for (int i = 0; i < barrelBorder.Count; i++)
                {
                    MyBarrelBorderCollision.Points.Add(this.Position + barrelBorder[i]);
                }
                MyBarrelBorderCollision.UpdateCollisionData();

                if (MyArrowSprite != null)
                {
                    // Keeps the location arrow sitting on top of the sprite, at its content
                    // height.
                    MyArrowSprite.Position = RealPosition + new CCPoint(0.0f, ContentSize.Height);
                }
            }
        }
        /// <summary>
        /// Scratch table for outgoing message parameters. Callers add their payload keys, then
        /// SendMultiPlayerData adds the header keys and clears the table after sending.
        /// </summary>
        Hashtable PMultiPlayerData = new Hashtable();
        public Hashtable MultiplayerData { get { return this.PMultiPlayerData; } }

        string MyBarrelPrefix = "Barrel";
        /// <summary>
        /// Roll value actually used, after CreateCollectible's remapping; it is -1 until the barrel
        /// has broken.
        /// </summary>
        public int RandomCollectible { get; set; }

        public CNBarrelSprite(BarrelTypes barrelType, CNLevel levelLayer) : base(levelLayer)
        {
            this.BarrelType = barrelType;
            InitBarrel();
        }

        private void InitBarrel()
        {
            // Interior barrels use their own frame set, while the shadow frame is shared by both
            // types.
            if (BarrelType == BarrelTypes.Interior)
            {
                MyBarrelPrefix = "Barrel_Interior";
            }
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(MyBarrelPrefix + "_0.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0.0f);
            
            MyBarrelShadow = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Barrel_0_Shadow.png"));
            MyBarrelShadow.IsAntialiased = false;
            MyBarrelShadow.AnchorPoint = new CCPoint(0, 0);
            // The shadow lives on the ground layer rather than as a child of the barrel, so its
            // position is driven by the Position setter.
            this.LevelLayer.GroundLayer.AddChild(MyBarrelShadow);

            MyBarrelCollectBorder = new List<CCPoint[]>();
            // Energy 1 means two hits are needed. The first hit leaves 0 and only shakes the
            // barrel; the second leaves -1 and breaks it (see ProcessPlayerAttack).
            this.Energy = 1;
            this.RandomCollectible = -1;

            List<CCSpriteFrame> crashFrames = new List<CCSpriteFrame>();
            for (int i = 1; i < 5; i++)
            {
                crashFrames.Add(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(MyBarrelPrefix + "_" + i + ".png"));
            }
            MyCrashAnimation = new CCSequence(new CCAnimate(new CCAnimation(crashFrames, 0.1f)), new CCCallFunc(CallBarrelCrashed));
            MyShakeAction = new CNShake(0.15f, 0, 0.5f);
            this.CreatedScrollPointIndex = this.LevelLayer.CurrentScrollPointIndex;

            this.CurrentAnimation = ItemAnimations.None;
        }

        /// <summary>
        /// Runs at the end of the crash animation. The AI decider rolls and announces the
        /// collectible. Other peers wait for the BarrelCollectible message and only hide the barrel
        /// here if CurrentAnimation is None; that message's handler makes the barrel visible again.
        /// </summary>
        private void CallBarrelCrashed()
        {
            if (Settings.IsAIDecider())
            {
                this.BarrelCrashed();
            }
            else
            {
                if (this.CurrentAnimation == ItemAnimations.None)
                {
                    this.Visible = false;
                    if (MyBarrelShadow != null)
                    {
                        MyBarrelShadow.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the shadow and arrow, chooses a roll value and turns the barrel into a
        /// collectible. With no preset category and no passed value it draws Next(350) over the
        /// full range. A preset MyCollectible replaces any passed value with a draw inside that
        /// category's band; for example, Weapon gives 25 + Next(75), which lands in
        /// CreateCollectible's 25 to 99 weapon band. A passed value with no preset category is used
        /// as is.
        /// </summary>
        public void BarrelCrashed(int randomCollectible = -1, bool wasBarrel = true)
        {
            if (MyBarrelShadow != null)
            {
                MyBarrelShadow.RemoveFromParentAndCleanup(true);
                MyBarrelShadow = null;
            }
            if (MyArrowSprite != null)
            {
                MyArrowSprite.RemoveFromParentAndCleanup(true);
                MyArrowSprite = null;
            }
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());
            
            if (randomCollectible == -1 && MyCollectible == CollectibleTypes.None)
            {
                randomCollectible = random.Next(350);
            }
            else
            {
                switch (MyCollectible)
                {
                    case CollectibleTypes.Life:
                        randomCollectible = random.Next(5);
                        break;
                    case CollectibleTypes.Magic:
                        randomCollectible = 5 + random.Next(20);
                        break;
                    case CollectibleTypes.Weapon:
                        randomCollectible = 25 + random.Next(75);
                        break;
                    case CollectibleTypes.Score:
                        randomCollectible = 100 + random.Next(150);
                        break;
                    case CollectibleTypes.Energy:
                        randomCollectible = 250 + random.Next(100);
                        break;
                }
            }
            this.CreateCollectible(randomCollectible);

            // Only the decider broadcasts, and only in networked play. It sends the raw roll
            // reliably so that receivers run CreateCollectible on the same number.
            if (wasBarrel)
            {
                if (Settings.IsAIDecider() && !Settings.IsLocalPlay())
                {
                    this.MultiplayerData.Add(CNMultiPlayerData.CollectibleValue, randomCollectible);
                    this.SendMultiPlayerData(MultiPlayerMessageTypes.BarrelCollectible, true);
                }
            }
        }

        /// <summary>
        /// Maps a roll to an item by bands: below 5 life, 5 to 14 orange potion, 15 to 24 blue
        /// potion, 25 to 99 weapon chest, 100 to 149 coin, 150 to 174 coins, 175 to 209 and 210 to
        /// 249 gems, 250 to 299 and 300 upward meat. Outside campaign play anything below 100
        /// becomes 101, so only score and energy items appear; for example, 40 becomes 101, a
        /// single coin worth 500.
        /// </summary>
        private void CreateCollectible(int randomCollectible)
        {
            string collectible = String.Empty;
            string animation = String.Empty;

            if(!Settings.IsCampaignPlay() && randomCollectible < 100)
            {
                randomCollectible = 101;
            }

            if (randomCollectible < 5)
            {
                collectible = "ExtraLife.png";
                animation = "ExtraLife_Flash.png";
                MyCollectible = CollectibleTypes.Life;
                MyCollectibleValue = 2;
            }
            else if (randomCollectible < 15)
            {
                collectible = "Potion_Orange.png";
                animation = "Potion_Flash.png";
                MyCollectible = CollectibleTypes.Magic;
                MyCollectibleValue = 2;
            }
            else if (randomCollectible < 25)
            {
                collectible = "Potion_Blue.png";
                animation = "Potion_Flash.png";
                MyCollectible = CollectibleTypes.Magic;
                MyCollectibleValue = 1;
            }
            else if (randomCollectible < 100)
            {
                collectible = "WeaponChest.png";
                animation = "WeaponChest_Flash.png";
                MyCollectible = CollectibleTypes.Weapon;
                MyCollectibleValue = 20;
            }
            else if (randomCollectible < 150)
            {               
                collectible = "Coin_0.png";
                animation = "Coin_1.png";
                MyCollectible = CollectibleTypes.Score;
                MyCollectibleValue = 500;
            }
            else if (randomCollectible < 175)
            {                
                collectible = "Coins_0.png";
                animation = "Coins_1.png";
                MyCollectible = CollectibleTypes.Score;
                MyCollectibleValue = 1000;
            }
            else if (randomCollectible < 210)
            {
                collectible = "Gem_0_0.png";
                animation = "Gem_0_1.png";
                MyCollectible = CollectibleTypes.Score;
                MyCollectibleValue = 1500;
            }
            else if (randomCollectible < 250)
            {
                collectible = "Gem_1_0.png";
                animation = "Gem_1_1.png";
                MyCollectible = CollectibleTypes.Score;
                MyCollectibleValue = 2500;
            }
            else if (randomCollectible < 300)
            {
                collectible = "Meat_0_0.png";
                animation = "Meat_0_1.png";
                MyCollectible = CollectibleTypes.Energy;
                MyCollectibleValue = 25;
            }
            else
            {
                collectible = "Meat_1_0.png";
                animation = "Meat_1_1.png";
                MyCollectible = CollectibleTypes.Energy;
                MyCollectibleValue = 50;
            }

            // Stores the value after remapping, so it can differ from the argument.
            RandomCollectible = randomCollectible;
            this.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(collectible);

            // Loops forever: the item frame for 1 s, then the flash frame for 0.1 s.
            CCAnimation anim1 = new CCAnimation();
            anim1.DelayPerUnit = 1.0f;
            anim1.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(collectible));

            CCAnimation anim2 = new CCAnimation();
            anim2.DelayPerUnit = 0.1f;
            anim2.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(animation));

            this.RunAction(new CCRepeatForever(new CCSequence(new CCAnimate(anim1), new CCAnimate(anim2))));

            this.CurrentAnimation = ItemAnimations.Collect;

            // Takes a snapshot of every Barrel_Border shape at the current position.
            // MyBarrelCollectBorder is appended to here, not rebuilt.
            List<List<CCPoint>> barrelBorder = CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_Border");
            List<CCPoint> points = new List<CCPoint>();
            for (int i = 0; i < barrelBorder.Count; i++)
            {
                for (int j = 0; j < barrelBorder[i].Count; j++)
                {
                    points.Add(this.Position + barrelBorder[i][j]);
                }
                MyBarrelCollectBorder.Add(points.ToArray());
                points.Clear();
            }

            // Removing the blocking polygon lets players walk into the item to collect it.
            LevelLayer.Polygons[PolygonTypes.Border].Remove(MyBarrelBorderCollision);            
            MyBarrelBorderCollision = null;
        }

        /// <summary>
        /// Called when the hit shake ends, returning the barrel to the None state.
        /// </summary>
        private void BarrelHit()
        {
            this.CurrentAnimation = ItemAnimations.None;
        }

        /// <summary>
        /// For every human player who faces the barrel, is attacking or jump-attacking with
        /// JumpOffset at most a quarter of SizeConstant, is not yet in its own HitItems, and whose
        /// attack polygons overlap the Barrel_All shape, this method shows a hit effect, deducts
        /// one energy and broadcasts ItemAttack.
        /// </summary>
        public void UpdateAttackState()
        {
            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite player = AI.Players[i];
                if (player.PlayerManager == PlayerManagers.Human)
                {
                    bool opponentIsAtFacingDirection = player.CheckOpponentInFacingDirection(player.RealPosition, this.RealPosition);
                    if (opponentIsAtFacingDirection && (player.CurrentPlayerAction == PlayerActions.Attack || player.CurrentPlayerAction == PlayerActions.JumpAttack))
                    {
                        if (player.JumpOffset <= General.SizeConstant / 4.0f && !player.HitItems.Contains(player) && CheckShapeCollision(this.Position, player.Position, this.Collision, player.Collision, this.FlipX, player.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_All"), player.GetAttackPolygons()))
                        {
                            // The hit effect sits midway between both collision centers, so
                            // (100,40) and (140,60) give (120,50). It uses the average z order and
                            // points opposite the player's direction.
                            CCPoint center = (this.Collision.Center + player.Collision.Center);
                            center.X *= 0.5f; center.Y *= 0.5f;
                            int zOrder = (this.ZOrder + player.ZOrder) / 2;
                            this.CreateAttackHitAnimation(center, zOrder, ((int)player.Direction + 180), 0.5f, false);

                            this.ProcessPlayerAttack(player, 1);
                            // Sent unreliably; the receiver replays the same effect and energy
                            // loss from the Attack value.
                            if (!Settings.IsLocalPlay())
                            {
                                this.MultiplayerData.Add(MultiPlayerParameterKeys.CasterNo, player.MultiPlayerNo);
                                this.MultiplayerData.Add(MultiPlayerParameterKeys.Attack, 1);
                                this.SendMultiPlayerData(MultiPlayerMessageTypes.ItemAttack);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts energy and adds the player to its own HitItems, which UpdateAttackState checks
        /// before counting another hit. At 0 or above, the barrel and its shadow shake using
        /// separate copies of the shake action, and then BarrelHit resets the state. Below 0, the
        /// crash animation runs and the shadow is removed at once.
        /// </summary>
        private void ProcessPlayerAttack(CNPlayerSprite player, int energy)
        {
            this.Energy -= energy;
            player.HitItems.Add(player);
            if (this.Energy > -1)
            {
                CCCallFunc callHit = new CCCallFunc(BarrelHit);
                this.RunAction(new CCSequence((CNShake)MyShakeAction.Copy(), callHit));
                if (MyBarrelShadow != null)
                {
                    MyBarrelShadow.RunAction(MyShakeAction.Copy());
                }
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("BarrelHit");
                }
                this.CurrentAnimation = ItemAnimations.Hit;
            }
            else
            {
                this.RunAction(MyCrashAnimation);
                if (MyBarrelShadow != null)
                {
                    MyBarrelShadow.RemoveFromParentAndCleanup(true);
                    MyBarrelShadow = null;
                }
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("BarrelShred");
                }
                this.CurrentAnimation = ItemAnimations.Hit;
            }
        }

        public void UpdateCollectState()
        {
            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite player = AI.Players[i];
                if (!player.Paused && player.PlayerManager == PlayerManagers.Human && player.GetPlayerActionAvailability(PlayerActions.Collect))
                {
                    bool intersects = false;
                    // BridgeRunner and RockAvoid test bounding boxes; other game types test
                    // whether the player's RealPosition lies inside any collect polygon.
                    switch (General.GameType)
                    {
                        case GameType.BridgeRunner:
                        case GameType.RockAvoid:
                            if (player.BoundingBox.IntersectsRect(this.BoundingBox))
                            {
                                intersects = true;
                            }
                            break;
                        default:
                            for(int j = 0; j < this.MyBarrelCollectBorder.Count; j++)
                            {
                                if (this.Collision.IsPointInPolygon(player.RealPosition, this.MyBarrelCollectBorder[j]))
                                {
                                    intersects = true;
                                    break;
                                }
                            }
                            break;
                    }
                    if (intersects)
                    {
                        // Score is read before CollectItem, so the message carries the player's
                        // score from before the pickup.
                        int score = player.GetPlayerCurrentScore();
                        player.CollectItem(this.MyCollectible, this.MyCollectibleValue);

                        this.Visible = false;
                        if (Settings.PlaySound)
                        {
                            CCSimpleAudioEngine.SharedEngine.PlayEffect("ItemCollect");
                        }
                        this.CurrentAnimation = ItemAnimations.Fall;

                        if (!Settings.IsLocalPlay())
                        {
                            this.MultiplayerData.Add(MultiPlayerParameterKeys.CasterNo, player.MultiPlayerNo);
                            this.MultiplayerData.Add(MultiPlayerParameterKeys.Score, score);
                            this.SendMultiPlayerData(MultiPlayerMessageTypes.ItemCollect, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the message number, item id and event code to the payload already in
        /// MultiplayerData, sends it, and clears the table. The clear is needed because
        /// Hashtable.Add throws on a key that is already present, so a leftover entry would make
        /// the next send fail.
        /// </summary>
        public void SendMultiPlayerData(byte eventCode, bool reliable = false, bool sendAll = false)
        {
            this.MyMPMessageNo++;

            this.MultiplayerData.Add(MultiPlayerParameterKeys.MessageNo, this.MyMPMessageNo);
            this.MultiplayerData.Add(MultiPlayerParameterKeys.ItemID, this.ItemId);
            this.MultiplayerData.Add(MultiPlayerParameterKeys.EventCode, eventCode);

            CNMultiPlayer.SendData(reliable, this.MultiplayerData, MultiPlayerOperationTypes.ItemEventMessage, sendAll);

            this.MultiplayerData.Clear();
        }

        /// <summary>
        /// Trophy names a CollectibleTypes member and fixes the barrel's collectible category;
        /// Enum.Parse throws on an unknown name. An Action value starting with Arrow shows the
        /// location arrow. Commands handled here return false; everything else returns the base
        /// result.
        /// </summary>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            switch (command.Name)
            {
                case "Trophy":
                    this.MyCollectible = (CollectibleTypes)Enum.Parse(typeof(CollectibleTypes), command.Value);
                    break;
                case "Action":
                    if (command.Value.StartsWith("Arrow"))
                    {
                        this.RunArrowAnimation();
                    }
                    else
                    {
                        return base.ProcessSingleCommand(command);
                    }
                    break;
                default:
                    return base.ProcessSingleCommand(command);
            }
            return false;
        }

        CCSprite MyArrowSprite;
        /// <summary>
        /// Adds a hidden arrow above the barrel on the play area layer and loops: wait 2 s, show,
        /// play frames 0 to 6, bounce in place for 2 s, play frames 6 back to 0, hide.
        /// BarrelCrashed removes the arrow.
        /// </summary>
        private void RunArrowAnimation()
        {
            MyArrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LocationArrow_0.png"));
            MyArrowSprite.Position = RealPosition + new CCPoint(0, ContentSize.Height);
            MyArrowSprite.AnchorPoint = new CCPoint(0.5f, 0.0f);
            MyArrowSprite.Visible = false;
            LevelLayer.PlayAreaLayer.AddChild(MyArrowSprite, General.ZOrderStart);
            MyArrowSprite.RunAction(new CCRepeatForever(new CCSequence(new CCDelayTime(2), new CCShow(), General.CreateAnimation("LocationArrow", 0.075f, 0, 6), new CCJumpBy(2, CCPoint.Zero, 4, 4), General.CreateAnimation("LocationArrow", 0.075f, 6, 0), new CCHide())));
        }

        /// <summary>
        /// Lets the base class handle the event first and only handles it here if the base reports
        /// NotProcessed. A message without MessageNo is treated as processed and otherwise ignored.
        /// Unknown event codes fall back to NotProcessed.
        /// </summary>
        public override MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
			MultiPlayerProcessState parentState = base.ProcessMultiPlayerCommand(eventData);
			if(parentState == MultiPlayerProcessState.NotProcessed)
			{
				parentState = MultiPlayerProcessState.Processed;
				
				if(!eventData.Data.ContainsKey(MultiPlayerParameterKeys.MessageNo)) { return parentState; }

				byte messageNo = (byte)eventData.Data[MultiPlayerParameterKeys.MessageNo];
				// Adopts the sender's counter, so this peer's next send continues from it.
				this.MyMPMessageNo = messageNo;
				
				byte eventType = (byte)eventData.Data[MultiPlayerParameterKeys.EventCode];
				switch (eventType)
				{
					case MultiPlayerMessageTypes.ItemAttack:
						CNPlayerSprite player = AI.GetMultiPlayerPlayer((int)eventData.Data[MultiPlayerParameterKeys.CasterNo]);
						int energy = (int)eventData.Data[MultiPlayerParameterKeys.Attack];
						if (player != null)
						{
							this.CheckShapeCollision(this.Position, player.Position, this.Collision, player.Collision, this.FlipX, player.FlipX, CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_All"), player.GetAttackPolygons());
							CCPoint center = (this.Collision.Center + player.Collision.Center);
							center.X *= 0.5f; center.Y *= 0.5f;
							int zOrder = (this.ZOrder + player.ZOrder) / 2;
							this.CreateAttackHitAnimation(center, zOrder, ((int)player.Direction + 180), 0.5f, false);

							this.ProcessPlayerAttack(player, energy);
						}
						break;
					case MultiPlayerMessageTypes.BarrelCollectible:

						// Rebuilds the same item from the decider's roll and shows the sprite
						// again in case CallBarrelCrashed hid it.
						int randomCollectible = (int)eventData.Data[CNMultiPlayerData.CollectibleValue];
						CreateCollectible(randomCollectible);
						if (!this.Visible)
						{
							this.Visible = true;
						}
						break;
					case MultiPlayerMessageTypes.ItemCollect:
						// Applies the pickup using this peer's own category and value for the
						// item.
						CNPlayerSprite caster = AI.GetMultiPlayerPlayer((int)eventData.Data[MultiPlayerParameterKeys.CasterNo]);
						if (caster != null)
						{
							caster.CollectItem(this.MyCollectible, MyCollectibleValue);
							
							this.Visible = false;
							if (Settings.PlaySound)
							{
								CCSimpleAudioEngine.SharedEngine.PlayEffect("ItemCollect");
							}
							this.CurrentAnimation = ItemAnimations.Fall;
						}
						break;
					default:
						parentState = MultiPlayerProcessState.NotProcessed;
						break;
				}
			}
            return parentState;
        }
	}
}
