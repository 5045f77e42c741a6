/*
 * Builds a field of bamboo spikes from a single "Spikes" level command, with this sprite as the
 * first spike. The command value is "shape,count,moveDelay[,initialDelay]", where a Rect count is
 * written as "WxH". Extra spikes are laid out on an 8-unit grid from this sprite's position, then
 * added to the play area and registered with the AI. Every spike, this one included, runs an
 * endless show, hurt and hide cycle. SwitchCanHurt turns damage on and off during that cycle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cocos2D;
using Math = System.Math;

namespace SyteVik
{
	internal class CNSpikeSprite : CNEnemySpriteBase
	{
		/// <summary>
		/// Grid step between neighbouring spikes; only its width and height are used, as position
		/// offsets.
		/// </summary>
		private CCSize MyContentSize = new CCSize(8, 8);
		private int MyXCount = 0;
		private int MyYCount = 0;
		private float MyMoveDelay = 0;
		private float MyInitialDelay = 0;
		/// <summary>
		/// Alternates 0,1,0,… between AnimateSpike calls so neighbouring spikes use the two
		/// different BambooSpike animation names.
		/// </summary>
		private int MySpikeCounter = 0;

		public bool CanHurt { get; set; }

		public CNSpikeSprite(CNLevel levelLayer)
			: base(levelLayer)
		{
			InitSpike();
		}

		private void InitSpike()
		{
			CanHurt = false;
			MyAttackCausesFallDown = true;
			MyAttackCausesPlayerMove = false;
			MyHitEnergy = 50;
			// Spikes have no shadow; the field is set to null after removal, so later code must
			// not expect one.
			Shadow.RemoveFromParentAndCleanup(true);
			Shadow = null;
		}

		protected override bool ProcessSingleCommand(CNCommand command)
		{
			if(command.Name == "Spikes")
			{
				string[] values = command.Value.Split(',');

				string shape = values[0];

				if(shape == "Rect")
				{
					// For example "Rect,3x2,1.5" gives MyXCount 3 and MyYCount 2, and builds six
					// positions with the (0,0) one being this sprite.
					string[] counts = values[1].Split('x');
					MyXCount = Convert.ToInt32(counts[0], CultureInfo.InvariantCulture);
					MyYCount = Convert.ToInt32(counts[1], CultureInfo.InvariantCulture);
				}
				else
				{
					// Non-Rect shapes keep their single count in MyXCount, which is why VLine also
					// loops on MyXCount.
					MyXCount = Convert.ToInt32(values[1], CultureInfo.InvariantCulture);
				}

				MyMoveDelay = Convert.ToSingle(values[2], CultureInfo.InvariantCulture);

				if(values.Length > 3)
				{
					MyInitialDelay = Convert.ToSingle(values[3], CultureInfo.InvariantCulture);
				}
				
				// This sprite is animated first, with counter 0, so the spikes created afterwards
				// start at counter 1.
				AnimateSpike(this);

				switch(shape)
				{
					case "Rect":
						for(int i = 0; i < MyXCount; i++)
						{
							for(int j = 0; j < MyYCount; j++)
							{
								// Cell (0,0) is this sprite itself, so only the other cells get
								// new spikes.
								if(i == 0 && j == 0) continue;

								CNSpikeSprite spike = CreateSpike(new CCPoint(PositionX + i * MyContentSize.Width, PositionY - j * MyContentSize.Height));
								AnimateSpike(spike);
							}
						}
						break;

					case "HLine":
						for(int i = 1; i < MyXCount; i++)
						{
							CNSpikeSprite spike = CreateSpike(new CCPoint(PositionX + i * MyContentSize.Width, PositionY));
							AnimateSpike(spike);
						}
						break;

					case "VLine":
						for(int j = 1; j < MyXCount; j++)
						{
							CNSpikeSprite spike = CreateSpike(new CCPoint(PositionX, PositionY - j * MyContentSize.Height));
							AnimateSpike(spike);
						}
						break;

					case "DiagonalUp":
						for(int i = 1; i < MyXCount; i++)
						{
							CNSpikeSprite spike = CreateSpike(new CCPoint(PositionX + i * MyContentSize.Width,
								PositionY + i * MyContentSize.Height));
							AnimateSpike(spike);
						}
						break;

					case "DiagonalDown":
						for(int i = 1; i < MyXCount; i++)
						{
							CNSpikeSprite spike = CreateSpike(new CCPoint(PositionX + i * MyContentSize.Width,
								PositionY - i * MyContentSize.Height));
							AnimateSpike(spike);
						}
						break;
				}
							
				// A handled Spikes command returns false here without reaching the base class.
				return false;
			}

			return base.ProcessSingleCommand(command);
		}

		/// <summary>
		/// Each new spike gets the next LevelLayer.ItemIdCounter value as its id. Its z order is
		/// ZOrderStart minus its Y, so spikes lower on screen get a higher z.
		/// </summary>
		private CNSpikeSprite CreateSpike(CCPoint location)
		{
			CNSpikeSprite spike = new CNSpikeSprite(LevelLayer);
			spike.Position = location;
			LevelLayer.ItemIdCounter++;
			spike.ItemId = LevelLayer.ItemIdCounter;
			LevelLayer.PlayAreaLayer.AddChild(spike, General.ZOrderStart - (int)spike.RealPosition.Y);
			AI.AddItemToAI(spike, LevelLayer);
			return spike;
		}

		/// <summary>
		/// The delays come from this sprite, not from the target spike, because the created spikes
		/// never parse a command. The cycle turns damage on after the rise animation and off before
		/// hiding.
		/// </summary>
		private void AnimateSpike(CNSpikeSprite spike)
		{
			spike.Visible = false;

			CCDelayTime wait = new CCDelayTime(MyInitialDelay);
			CCDelayTime wait2 = new CCDelayTime(MyMoveDelay);
			CCShow show = new CCShow();
			CCAnimate spikesIn = CreateAnimation("BambooSpike_" + MySpikeCounter.ToString(), 0.5f, 0, 0);
			CCCallFuncN spikesHurt1 = new CCCallFuncN(SwitchCanHurt);
			CCAnimate shortHurt = CreateAnimation("BambooSpike_" + MySpikeCounter.ToString(), 0.1f, 0, 5);						
			CCDelayTime wait3 = new CCDelayTime(0.5f);			
			CCAnimate shortHurt2 = CreateAnimation("BambooSpike_" + MySpikeCounter.ToString(), 0.1f, 6, 10);						
			CCCallFuncN spikesHurt2 = new CCCallFuncN(SwitchCanHurt);
			CCHide hide = new CCHide();			

			CCRepeatForever spikeAction = new CCRepeatForever(new CCSequence(wait2, show, spikesIn, spikesHurt1, shortHurt, wait3, shortHurt2, spikesHurt2, hide));
			spike.RunAction(new CCSequence(wait, spikeAction));

			MySpikeCounter = (MySpikeCounter + 1) % 2;
		}

		/// <summary>
		/// This runs as this sprite's callback but toggles the sender's own flag. When a spike
		/// stops hurting it clears its hit list, so the next cycle can hit the same items again.
		/// </summary>
		private void SwitchCanHurt(CCNode sender)
		{
			CNSpikeSprite spikeSprite = (CNSpikeSprite)sender;
			spikeSprite.CanHurt = !spikeSprite.CanHurt;
			if(!spikeSprite.CanHurt && spikeSprite.HitItems.Count > 0)
			{
				spikeSprite.HitItems.Clear();
			}
		}

		public override List<List<CCPoint>> GetAttackPolygons()
		{
			return CNShapeCache.SharedShapeCache.ShapeFromKey("Spike_Attack");
		}
	}
}
