/*
 * Base controller for one group of item sprites in a level. AddMember links each sprite back to
 * the controller through ItemAI. Subclasses override Update and the HasFinished,
 * IsScrollPointIndependent and IsStaticAI checks, which here do nothing or return false. CleanUp
 * empties the group and drops the level reference.
 */
using Microsoft.Xna.Framework.Graphics;
using Cocos2D;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;

namespace SyteVik
{
	public class AIBase
	{
		protected CNLevel MyLevelLayer;

		protected List<CNItemSpriteBase> PMembers;

		public List<CNItemSpriteBase> Members
		{
			get{ return PMembers; }
		}

        public int ScrollPointIndex { get; set; }

		public AIBase(CNLevel levelLayer)
		{
            MyLevelLayer = levelLayer;

			PMembers = new List<CNItemSpriteBase>();

            // -1 until AI.AddItemToAI sets the level's current scroll point index after creating
            // the controller.
            ScrollPointIndex = -1;
		}

        public virtual void AddMember(CNItemSpriteBase member)
        {
            member.ItemAI = this;
            PMembers.Add(member);
        }

        public virtual void Update(float time) 
        {
        }

        public virtual bool HasFinished()
        {
            return false;
        }

        public virtual bool IsScrollPointIndependent()
        {
            return false;
        }

        public virtual bool IsStaticAI()
		{
			return false;
		}

        public virtual void CleanUp()
        {
            PMembers.Clear();

            MyLevelLayer = null;
        }
    }
}
