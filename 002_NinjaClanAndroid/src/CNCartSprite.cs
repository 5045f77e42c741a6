/*
 * Drives a scripted cart across the level, carrying a driver and optional enemy passengers, and
 * drops the passengers off partway through the ride. Level commands reach ProcessSingleCommand: a
 * Passengers command seats paused enemies as children at random spots in the cart bed, and a Drive
 * action starts RunCartDriveAction. That method moves the cart, animates its children and
 * schedules JumpEnemy for each passenger. The shadow sits on the ground layer rather than under
 * the cart, so the Position setter moves it on every move and Cleanup removes it explicitly. The
 * setter also rebuilds the collision outline, and Finished becomes true when a drive ends with no
 * commands queued.
 */
using System;
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
	public class CNCartSprite : CNEnemySpriteBase
	{
		/// <summary>
		/// Cart-local rectangle where passengers are seated: origin (1,11), 25 wide and 15 high.
		/// </summary>
		private CCRect MyPassengerArea = new CCRect(1, 11, 25, 15);
		private Collision MyCartCollision;
		private CCSprite MyCartShadow;
		private CCSprite MyDriverSprite;
		private CCRepeatForever MyCartAnimation;
		private CCRepeatForever MyDriverAnimation;
		private CCRepeatForever MyPassengerAnimation;
		
		/// <summary>
		/// Travel speed in units per second, used to turn the drive distance into a duration.
		/// </summary>
		private float MyMoveSpeed = 64;
		private List<CCPoint[]> MyCartBorder;
		/// <summary>
		/// Audio engine id of the looping ride sound. It is -1 until a drive starts, and RemoveCart
		/// stops the sound by this id.
		/// </summary>
		private int MyCartRideSound = -1;

		public bool Finished
		{ get; set; }
		
		public CNCartSprite(CNLevel levelLayer) : base(levelLayer)
		{
			InitCart();    
		}

		public override CCPoint Position
		{
			set
			{
				base.Position = value;
				if (MyCartShadow != null)
				{
					MyCartShadow.Position = value;
				}
				
				// The collision polygon is created on the first position set and registered once
				// with the level's enemy polygons. Later moves reuse it.
				if (MyCartCollision == null)
				{
					MyCartCollision = new Collision();
					LevelLayer.Polygons[PolygonTypes.Enemy].Add(MyCartCollision);
				}
				
				// The points are rebuilt on each move by offsetting every point of the first
				// outline of the cached Barrel_Border shape by the new position.
				// UpdateCollisionData is then called on the polygon.
				MyCartCollision.Points.Clear();
				List<CCPoint> barrelBorder = CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_Border")[0];
				for (int i = 0; i < barrelBorder.Count; i++)
				{
					MyCartCollision.Points.Add(Position + barrelBorder[i]);
				}

				MyCartCollision.UpdateCollisionData();
			}
			get
			{
				return base.Position;
			} 
		}

		private void InitCart()
		{
			InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cart_Right_0.png"));
			
			IsAntialiased = false;  
			AnchorPoint = new CCPoint(0.5f, 0);
			
			MyDriverSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cart_Driver_0.png"));
			MyDriverSprite.IsAntialiased = false;  
			MyDriverSprite.AnchorPoint = new CCPoint(0, 0);
			MyDriverSprite.Position = new CCPoint(29, 12);
			AddChild(MyDriverSprite);

			MyCartShadow = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Cart_Shadow.png"));
			MyCartShadow.IsAntialiased = false; 
			// The shadow is a ground-layer sprite, not a child, so it shares the cart's
			// bottom-centre anchor and the Position setter keeps it in step.
			MyCartShadow.AnchorPoint = AnchorPoint;
			MyCartShadow.Position = Position;
			LevelLayer.GroundLayer.AddChild(MyCartShadow);
			
			Finished = false;
			InAttackSight = false;
			MyCartBorder = new List<CCPoint[]>();

			MyHitSound = "PunchHit2";
			MyAttackCausesFallDown = true;
			MyAttackCausesPlayerMove = false;
			MyAttackDiscardsPlayerFacing = true;
			MyCartAnimation = new CCRepeatForever(CreateAnimation("Cart_Right", 0.1f, 0, 3));
			MyDriverAnimation = new CCRepeatForever(CreateAnimation("Cart_Driver", 0.2f, 0, 1));
			// Passenger bob: up 1 unit, wait 0.3 s, back down, wait 0.3 s, so each cycle takes 0.6
			// s. RunCartDriveAction gives each passenger its own copy.
			MyPassengerAnimation = new CCRepeatForever(new CCSequence(new CCMoveBy(0, new CCPoint(0, 1)), 
			                                                        new CCDelayTime(0.3f),
			                                                        new CCMoveBy(0, new CCPoint(0, -1)),
			                                                        new CCDelayTime(0.3f)));
			
			CreatedScrollPointIndex = LevelLayer.CurrentScrollPointIndex;
		}
		
		protected override bool ProcessSingleCommand(CNCommand command)
		{
			switch (command.Name)
			{
			case "Passengers":
				// The value is type,count[,minPlayers]. For example, Soldier,3,2 seats three
				// soldiers only when at least two players are present; minPlayers defaults to 1.
				string[] passengerValues = command.Value.Split(',');
				string passengerType = passengerValues[0];
				int passengerCount = Convert.ToInt32(passengerValues[1], System.Globalization.CultureInfo.InvariantCulture);
				int minPlayerCount = passengerValues.Length > 2 ? Convert.ToInt32(passengerValues[2], System.Globalization.CultureInfo.InvariantCulture) : 1;
				if (AI.Players.Count >= minPlayerCount)
				{
					AddPassengers(passengerType, passengerCount);
				}
				
				return false;
				
			case "Action":
				// The value is Drive,XxY,jumpTime. For example, Drive,-200x0,0.5 drives 200 units
				// left and starts the passenger jumps halfway through. The base handler sees the
				// command before the drive starts.
				if (command.Value.StartsWith("Drive"))
				{
					base.ProcessSingleCommand(command);
					
					string[] values = command.Value.Split(',');
					string[] distanceValue = values[1].Split('x');
					RunCartDriveAction(new CCPoint(Convert.ToSingle(distanceValue[0], System.Globalization.CultureInfo.InvariantCulture),
					                               Convert.ToSingle(distanceValue[1], System.Globalization.CultureInfo.InvariantCulture)),
					                               Convert.ToSingle(values[2], System.Globalization.CultureInfo.InvariantCulture));
					return true;
				}
				
				break;
			}

			return base.ProcessSingleCommand(command);      
		}

		private void AddPassengers(string type, int count)
		{
			CCFastRandom rand = new CCFastRandom((int)(General.GetRandomSeed()));
			for (int i = 0; i < count; i++)
			{
				// Soldier passengers alternate Soldier1, Soldier2, Soldier1... by index. Other
				// types are used as given.
				CNEnemySpriteBase passenger = LevelLayer.CreateEnemySpriteFromTypeName(type == "Soldier" ? "Soldier" + (1 + (i % 2)).ToString() : type);
				passenger.SetDirection(ItemDirections.Down);
				passenger.Paused = true;     
				passenger.Shadow.Visible = false;
				passenger.RealPosition = new CCPoint(MyPassengerArea.Origin.X + rand.Next((int)MyPassengerArea.Size.Width), 
				                                     MyPassengerArea.Origin.Y + rand.Next((int)MyPassengerArea.Size.Height));
				// Z order falls as Y rises, so passengers lower in the cart bed draw in front.
				AddChild(passenger, General.ZOrderStart - (int)passenger.Position.Y);
				AI.AddItemToAI(passenger, LevelLayer);
			}
		}

		private void RunCartDriveAction(CCPoint distance, float jumpTime)
		{
			ItemDirections direction = distance.X < 0 ? ItemDirections.Left : ItemDirections.Right;
			Paused = true;
			Visible = true;
			
			// Driving left mirrors the cart and shadow and reflects every child's X across the
			// content width, so the driver and passengers keep their places on the flipped art.
			if (direction == ItemDirections.Left)
			{
				FlipX = true;
				MyCartShadow.FlipX = true;
				foreach (CCSprite child in Children)
				{
					child.FlipX = true;
					child.Position = new CCPoint(ContentSize.Width - child.PositionX, child.PositionY);
				}
			}
			
			// The cart width is added in the travel direction, so the cart covers its own length
			// beyond the requested distance.
			CCPoint modifiedDistance = new CCPoint(distance.X + (direction == ItemDirections.Right ? ContentSize.Width : -ContentSize.Width), distance.Y);
			float duration = modifiedDistance.Length / MyMoveSpeed;
			// The duration is cut down to a whole number of driver animation loops. For example,
			// 240 units at 64 per second is 3.75 s, which a 0.4 s loop trims to 3.6 s.
			duration -= duration % MyDriverAnimation.InnerAction.Duration; 
			CNMoveBy moveAction = new CNMoveBy(duration, modifiedDistance, LevelLayer, false);
			CCFiniteTimeAction callFuncAction = null;
			// The command queue as it stands at drive start decides what follows the move: an
			// empty queue ends the cart through RemoveCart, otherwise command processing
			// continues.
			if (Commands.Count == 0)
			{
				callFuncAction = new CCCallFunc(RemoveCart);
			}
			else
			{
				callFuncAction =  new CCCallFunc(ProcessCommands);
			}
			
			CCSequence seq = new CCSequence(moveAction, callFuncAction);
			RunAction(seq);
			RunAction(MyCartAnimation);
			
			// Passengers leave at jumpTime as a fraction of the drive, each 0.25 s after the
			// previous one. For example, 3.6 s at 0.5 sends them at 1.8 s, 2.05 s and 2.3 s.
			float jumpDelay = duration * jumpTime;
			float extraDelay = 0;
			foreach (CCSprite child in Children)
			{
				if (child is CNEnemySpriteBase)
				{
					child.RunAction(MyPassengerAnimation.Copy());
					CCDelayTime delay = new CCDelayTime(jumpDelay + extraDelay);
					CCCallFuncN jump = new CCCallFuncN(JumpEnemy);
					child.RunAction(new CCSequence(delay, jump));
					extraDelay += 0.25f;
				}
				else
				{
					// Non-enemy children, such as the driver, run the single driver animation
					// instance.
					child.RunAction(MyDriverAnimation);
				}
			}

			if (Settings.PlaySound)
			{
				MyCartRideSound = CCSimpleAudioEngine.SharedEngine.PlayEffect("HorseWalk", true, 0.5f);
			}	
		}
		
		private void JumpEnemy(CCNode sender)
		{
			CNEnemySpriteBase enemy = (CNEnemySpriteBase)sender;
			enemy.Shadow.Visible = true;
			// The jump-down drop is the passenger's height in the cart plus 10. For example, a
			// passenger at Y 20 gets JumpDown,0x-30.
			enemy.Commands.Add(new CNCommand("Action", "JumpDown,0x-" + (enemy.PositionY + 10)));
			// Converts cart-local coordinates to layer coordinates. With the bottom-centre anchor,
			// the cart's left edge is PositionX minus half its width.
			enemy.Position = new CCPoint(PositionX - ContentSize.Width / 2 + enemy.PositionX, PositionY + enemy.PositionY);
			// The passenger is detached without cleanup and re-added to the play area layer one Z
			// step in front of the cart.
			enemy.RemoveFromParentAndCleanup(false);
			LevelLayer.PlayAreaLayer.AddChild(enemy,  General.ZOrderStart - (int)PositionY + 1);
			enemy.ProcessCommands();
		}

		private void RemoveCart()
		{
			Finished = true;
			if (Settings.PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.StopEffect(MyCartRideSound);
			}
		}
		
		public override List<List<CCPoint>> GetAttackPolygons()
		{
			return CNShapeCache.SharedShapeCache.ShapeFromKey("Cart_Right");
		}

		/// <summary>
		/// Players' attacks never register a hit on the cart.
		/// </summary>
		public override EnemyActions CheckPlayerHit(CNItemSpriteBase player, bool canBlock = true)
		{
			return EnemyActions.None;
		}

		public override void Cleanup()
		{
			// The shadow is not a child of the cart, so it must be removed from the ground layer
			// here.
			if (MyCartShadow != null)
			{
				MyCartShadow.RemoveFromParentAndCleanup(true);
				MyCartShadow = null;
			}

			MyCartAnimation = null;
			MyPassengerAnimation = null;
			MyDriverAnimation = null;
			
			if (MyDriverSprite != null)
			{
				MyDriverSprite.RemoveFromParentAndCleanup(true);
				MyDriverSprite = null;
			}

			base.Cleanup();
		}
	}
}
