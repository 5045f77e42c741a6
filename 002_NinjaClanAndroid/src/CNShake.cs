/*
 * Shakes a node around the position it had at start by picking a fresh random offset on each
 * update, along X, Y or both. An axis whose range is zero or less keeps whatever position the node
 * has. Stop puts each shaken axis back to its start value before the base stop runs.
 */
using Cocos2D;

namespace SyteVik
{
	public class CNShake : CCActionInterval
	{
		public float StartX;
		public float StartY;
		protected float DiffX;
		protected float DiffY;

		public CNShake()
		{
		}

		public CNShake(float duration, float range) 
        {
            InitWithDuration(duration, range, range);
        }

		public CNShake(float duration, float rangeX, float rangeY)
		{
			InitWithDuration(duration, rangeX, rangeY);
		}

		public CNShake(CNShake shake) : base(shake)
		{
			InitWithDuration(shake.Duration, shake.DiffX, shake.DiffY);
		}

		bool InitWithDuration(float duration, float rangeX, float rangeY)
		{
			if (InitWithDuration(duration))
            {
				DiffX = rangeX;
				DiffY = rangeY;

				return true;
			}

			return false;
		}

		float RangeRand(float min, float max)
		{
			return (float)(CCRandom.NextDouble() * (max - min) + min);
		}

		public override void Update(float time)
		{
			// With a DiffX of 5, each update picks an X offset between -5 and 5, independent of
			// progress.
			float diffX = DiffX > 0 ? RangeRand(-DiffX, DiffX) : 0;
			float diffY = DiffY > 0 ? RangeRand(-DiffY, DiffY) : 0;
            m_pTarget.Position = new CCPoint(DiffX > 0 ? StartX + diffX : m_pTarget.PositionX, DiffY > 0 ? StartY + diffY : m_pTarget.PositionY);
		}

		public override void Stop()
		{
            m_pTarget.Position = new CCPoint(DiffX > 0 ? StartX : m_pTarget.PositionX, DiffY > 0 ? StartY : m_pTarget.PositionY);

			base.Stop();
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			// StartX and StartY are public, so if code changes them after start, both the shake
			// and Stop use the new centre.
			StartX = target.PositionX;
			StartY = target.PositionY;
		}

		public override object Copy(ICCCopyable zone)
		{
			if(zone != null)
			{
				CNShake newAction = zone as CNShake;
				if (newAction == null)
				{
					return null;
				}

				base.Copy(newAction);
				newAction.InitWithDuration(m_fDuration, DiffX, DiffY);

				return newAction;
			}

			return new CNShake(this);
		}

		public override CCFiniteTimeAction Reverse()
		{
			// The reverse swaps the X and Y ranges.
			return new CNShake(m_fDuration, DiffY, DiffX);
		}
	}
}
