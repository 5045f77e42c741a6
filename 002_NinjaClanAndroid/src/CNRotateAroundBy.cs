/*
 * Moves a node along a circular arc around a fixed pivot by an angle in degrees, and can turn the
 * node by the same angle. StartWithTarget records the start position and rotation. Each Update
 * rotates that recorded start by angle·progress, so the result depends only on the current
 * progress and not on earlier steps. Reversing the action uses the negated angle.
 */
using System;
using Cocos2D;

namespace SyteVik
{
	public class CNRotateAroundBy : CCActionInterval
	{
		protected float MyAngle;
		protected CCPoint MyRotationPoint;
		protected bool MyChangeItemRotation;

		protected CCPoint MyStartPosition;
		protected float MyStartAngle;

		public CNRotateAroundBy()
		{
		}

		protected CNRotateAroundBy(float duration, float angle, CCPoint rotationPoint, bool changeItemRotation = false)
		{
			InitWithDuration(duration, angle, rotationPoint, changeItemRotation);
		}

		protected CNRotateAroundBy(CNRotateAroundBy rotateAroundBy) : base(rotateAroundBy)
		{
			InitWithDuration(rotateAroundBy.m_fDuration, rotateAroundBy.MyAngle, rotateAroundBy.MyRotationPoint, rotateAroundBy.MyChangeItemRotation);
		}

		bool InitWithDuration(float duration, float angle, CCPoint rotationPoint, bool changeItemRotation = false)
		{
			if (InitWithDuration(duration))
			{
				MyAngle = angle;
				MyRotationPoint = rotationPoint;
				MyChangeItemRotation = changeItemRotation;

				return true;
			}

			return false;
		}

		public override object Copy(ICCCopyable zone)
		{
			if(zone != null)
			{
				CNRotateAroundBy newAction = zone as CNRotateAroundBy;
				if (newAction == null)
				{
					return null;
				}

				base.Copy(newAction);
				newAction.InitWithDuration(m_fDuration, MyAngle, MyRotationPoint, MyChangeItemRotation);

				return newAction;
			}

			return new CNRotateAroundBy(this);
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyStartPosition = target.Position;
			MyStartAngle = target.Rotation;
		}

		public override void Update(float time)
		{
			if(m_pTarget != null)
			{
				// The angle is negated before the standard 2D rotation, so a positive angle turns
				// clockwise, like node rotation. Starting at (10,0) with the pivot at (0,0) and an
				// angle of 90, time 1 gives about (0,-10).
				double newX = (Math.Cos(CCMathHelper.ToRadians(-MyAngle * time))) * (MyStartPosition.X - MyRotationPoint.X) - (Math.Sin(CCMathHelper.ToRadians(-MyAngle * time)) * (MyStartPosition.Y - MyRotationPoint.Y)) + MyRotationPoint.X;
				double newY = (Math.Sin(CCMathHelper.ToRadians(-MyAngle * time))) * (MyStartPosition.X - MyRotationPoint.X) + (Math.Cos(CCMathHelper.ToRadians(-MyAngle * time)) * (MyStartPosition.Y - MyRotationPoint.Y)) + MyRotationPoint.Y;

				m_pTarget.Position = new CCPoint((float)newX, (float)newY);
				if(MyChangeItemRotation)
				{
					// The rotation is set from the start angle rather than added to the current
					// one, so repeated updates do not compound.
					m_pTarget.Rotation = MyStartAngle + MyAngle * time;
				}
			}
		}

		public override CCFiniteTimeAction Reverse()
		{
			return new CNRotateAroundBy(m_fDuration, -MyAngle, MyRotationPoint, MyChangeItemRotation);
		}
	}
}
