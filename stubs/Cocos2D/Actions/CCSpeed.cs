// Stand-in for Cocos2D-XNA's CCSpeed (written from the game's calls): runs an action with its time scaled.
namespace Cocos2D
{
	public class CCSpeed : CCAction
	{
		private readonly CCActionInterval MyInner;

		public CCSpeed(CCActionInterval action, float rate)
		{
			MyInner = action;
			Speed = rate;
		}

		public float Speed { get; set; }

		public override bool IsDone => MyInner.IsDone;
		internal override float RunTime => Speed > 0 ? MyInner.RunTime / Speed : float.PositiveInfinity;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyInner.StartWithTarget(target);
		}

		public override void Stop()
		{
			MyInner.Stop();
			base.Stop();
		}

		public override void Step(float dt) => MyInner.Step(dt * Speed);
		public override void Update(float time) => MyInner.Update(time);

		// The same speed over the reversed action (walking backwards).
		public CCSpeed ReverseSpeed() => new CCSpeed((CCActionInterval)MyInner.Reverse(), Speed);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCSpeed((CCActionInterval)MyInner.Copy(), Speed);
	}
}
