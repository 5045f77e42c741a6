// Stand-in for Cocos2D-XNA's CCActionInstant (written from the game's calls): an action done in one step.
namespace Cocos2D
{
	public class CCActionInstant : CCFiniteTimeAction
	{
		public CCActionInstant() { }
		protected CCActionInstant(CCActionInstant action) : base(action) { }
		public override bool IsDone => true;
		public override void Step(float dt) => Update(1);
		public override CCFiniteTimeAction Reverse() => (CCFiniteTimeAction)Copy();
	}
}
