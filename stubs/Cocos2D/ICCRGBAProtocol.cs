// Stand-in for Cocos2D-XNA's ICCRGBAProtocol: nodes with an opacity and a colour.
namespace Cocos2D
{
	public interface ICCRGBAProtocol
	{
		byte Opacity { get; set; }
		CCColor3B Color { get; set; }
	}
}
