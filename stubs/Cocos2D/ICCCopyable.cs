// Stand-in for Cocos2D-XNA's ICCCopyable: marks copyable objects (actions).
namespace Cocos2D
{
	public interface ICCCopyable
	{
	}
}
