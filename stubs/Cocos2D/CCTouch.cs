// Stand-in for Cocos2D-XNA's CCTouch: one finger, its location in design (world) coordinates, y up.
namespace Cocos2D
{
	public class CCTouch
	{
		public CCTouch(int id, CCPoint location)
		{
			Id = id;
			Location = location;
			PreviousLocation = location;
			StartLocation = location;
		}

		public int Id { get; private set; }
		public CCPoint Location { get; private set; }
		public CCPoint PreviousLocation { get; private set; }
		public CCPoint StartLocation { get; private set; }

		public void SetLocation(CCPoint location)
		{
			PreviousLocation = Location;
			Location = location;
		}
	}
}
