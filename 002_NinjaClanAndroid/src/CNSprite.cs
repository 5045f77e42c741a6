/*
 * A CCSprite that carries queued commands, an animation name, and the grid cells and cell-space
 * bounds that CNLevelLayer assigns when it files the sprite. The position setters ignore NaN
 * input, so a bad value leaves the sprite where it was, and setting opacity switches the blend
 * mode. Cleanup removes the sprite from each of its parent's cell lists before the base cleanup
 * runs.
 */
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik
{
	public class CNSprite : CCSprite
	{
		public List<CNCommand> Commands { get { return PCommands; } }
		public string AnimationName { get; set; }
		public CCRect TileBoundingBox { get; set; }
		public List<int> CellNos { get { return PCellNos; } }

        public override byte Opacity
        {
            get
            {
                return base.Opacity;
            }
            set
            {
                base.Opacity = value;
                // Below full opacity the sprite uses non-premultiplied blending; at 255 it returns
                // to the alpha blend set at construction.
                if (value < 255)
                    BlendFunc = CCBlendFunc.NonPremultiplied;
                else
                    BlendFunc = CCBlendFunc.AlphaBlend;
            }
        }

        public override CCPoint Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                // A NaN in either coordinate drops the whole assignment, so (NaN, 5) keeps both
                // old coordinates.
                if (!(float.IsNaN(value.X) || float.IsNaN(value.Y)))
                    base.Position = value;
            }
        }

        public override float PositionY
        {
            get
            {
                return base.PositionY;
            }
            set
            {
                if (!float.IsNaN(value))
                    base.PositionY = value;
            }
        }

        public override float PositionX
        {
            get
            {
                return base.PositionX;
            }
            set
            {
                if (!float.IsNaN(value))
                    base.PositionX = value;
            }
        }

		private List<CNCommand> PCommands = new List<CNCommand>();
		private List<int> PCellNos = new List<int>();

		public CNSprite()
			: base()
		{
			InitCNSprite();
		}

		public CNSprite(CCSpriteFrame pSpriteFrame)
			: base(pSpriteFrame)
		{
			InitCNSprite();
		}

		private void InitCNSprite()
		{
			AnimationName = string.Empty;
            BlendFunc = CCBlendFunc.AlphaBlend;
		}

		public virtual void ProcessCommands()
		{
			// Running actions are stopped before any command is applied.
			StopAllActions();
			while(Commands.Count > 0)
			{
				CNCommand command = Commands[0];
				Commands.RemoveAt(0);
				if(ProcessSingleCommand(command))
					break;
			}
		}

		protected virtual bool ProcessSingleCommand(CNCommand command)
		{
			if(command.Name == "Tag")
			{
				// Enum.Parse is case-sensitive here and throws for a name that is not an ItemTags
				// member.
				ItemTags tag = (ItemTags)System.Enum.Parse(typeof(ItemTags), command.Value);
				Tag = (int)tag;
			}
			return false;
		}

		public override void Cleanup()
		{
			PCommands.Clear();
			if(PCellNos.Count > 0 && Parent != null)
			{
				// A sprite with cell numbers is taken to be the child of a CNLevelLayer, as
				// AddTileChild makes it.
				CNLevelLayer parent = (CNLevelLayer)Parent;
				foreach(int cellNo in PCellNos)
				{
					if(parent.Tiles.ContainsKey(cellNo))
						parent.Tiles[cellNo].Remove(this);
				}
			}
			PCellNos.Clear();
			base.Cleanup();
		}
	}
}
