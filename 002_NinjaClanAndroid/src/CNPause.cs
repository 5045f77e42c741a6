/*
 * An instant action that sets an item sprite's Paused flag when it runs; CNMoveBy reads that flag
 * to skip border checks. Other node types are left unchanged, and reversing the action gives the
 * opposite flag.
 */
using Cocos2D;

namespace SyteVik
{
	public class CNPause : CCActionInstant
	{
		public bool Pause
		{
			get;
			set;
		}

		public CNPause() { Pause = true; }

		public CNPause(bool pause)
		{
			Pause = pause;
		}

		protected CNPause(CNPause pause) : base(pause)
		{
			Pause = pause.Pause;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);

			if(target is CNItemSpriteBase) ((CNItemSpriteBase)target).Paused = Pause;
		}

		public override CCFiniteTimeAction Reverse()
		{
			return new CNPause(!Pause);
		}

		public override object Copy(ICCCopyable pZone)
		{
			if (pZone != null)
			{
				CNPause pause = (CNPause)pZone;
				base.Copy(pZone);
				return pause;
			}
			else return new CNPause(this);
		}
	}
}
