using Cocos2D;

namespace SyteVik
{
    public class CollisionResult
    {
        public bool Collided;
        public bool WillCollide;
        public CCPoint MinimumTranslationVector;
    }
}
