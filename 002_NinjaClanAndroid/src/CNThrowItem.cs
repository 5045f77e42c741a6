/*
 * A sprite for a thrown projectile that carries its own combat state: its thrower, the items it
 * has already hit, and flags for hurting, blocking, z-order updates and removal beyond the border.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Cocos2D;

namespace SyteVik
{
	public class CNThrowItem : CCSprite
	{
		/// <summary>
		/// Backing list for the read-only HitItems property; it is created in the constructor, so
		/// it is not null after construction.
		/// </summary>
		protected List<CNItemSpriteBase> PHitItems;

		public ThrowItems ItemType { get; set; }
		public CCPoint ThrowDirection { get; set; }
		public bool CanHurt { get; set; }
		public string ShapeName { get; set; }
		public Collision Collision { get; set; }
		public int SoundId { get; set; }
		public CNItemSpriteBase Thrower { get; set; }
		public int ItemId { get; set; }
		public bool HasRope { get; set; }
		public CCSprite Rope { get; set; }
		public CCPoint StartPosition { get; set; }
		public CCPoint AnchorDiff { get; set; }
		public List<CNItemSpriteBase> HitItems 
		{
			get 
			{
				return PHitItems;
			}
		}
		public bool RemoveBeyondBorder { get; set; }
		public bool UpdateZOrder { get; set; }
		public bool IsBeingRemoved { get; set; }
		public bool CanBlocked { get; set; }

		/// <summary>
		/// A failed frame initialisation is only logged and construction goes on. The defaults
		/// describe a hurting, blockable shuriken with no rope and with -1 sound and item ids.
		/// </summary>
		public CNThrowItem(CCSpriteFrame pSpriteFrame, CNItemSpriteBase thrower, CCPoint anchorDiff)
		{
			if(!InitWithSpriteFrame(pSpriteFrame))
			{
				CCLog.Log("CCSprite (CCSpriteFrame pSpriteFrame): Problems initializing class");
			}

			Thrower = thrower;
			ItemType = ThrowItems.Shuriken;
			ThrowDirection = CCPoint.Zero;
			CanHurt = true;
			ShapeName = String.Empty;
			Collision = new Collision();
			SoundId = -1;
			ItemId = -1;
			HasRope = false;
			Rope = null;
			StartPosition = CCPoint.Zero;
			AnchorDiff = anchorDiff;
			PHitItems = new List<CNItemSpriteBase>();
			RemoveBeyondBorder = true;
			UpdateZOrder = true;
			IsBeingRemoved = false;
			CanBlocked = true;
		}
		   
		/// <summary>
		/// Clears the hit list and drops the thrower before base cleanup, so a removed projectile
		/// no longer holds references to the items it touched or to its thrower.
		/// </summary>
		public override void Cleanup()
		{
			HitItems.Clear();
			Thrower = null;			
			base.Cleanup();
		}
	}
}
