using Cocos2D;
using SyteVik;
using Xunit;

namespace Tests.Game
{
    public class CollisionTests
    {
        private static Collision Square(float size, CCPoint position)
        {
            var collision = new Collision();
            collision.Points.AddRange(new[] { new CCPoint(0, 0), new CCPoint(size, 0), new CCPoint(size, size), new CCPoint(0, size) });
            collision.UpdateCollisionData(position, 0f);
            return collision;
        }

        [Fact]
        public void OverlappingPolygonsCollideAndArePushedApart()
        {
            var result = Square(10, CCPoint.Zero).CheckCollision(Square(10, new CCPoint(8, 2)), CCPoint.Zero);

            Assert.True(result.Collided);
            Assert.True(result.WillCollide);
            Assert.Equal(-2f, result.MinimumTranslationVector.X, 3);
            Assert.Equal(0f, result.MinimumTranslationVector.Y, 3);
        }

        [Fact]
        public void SeparatePolygonsMissUnlessTheVelocityBringsThemTogether()
        {
            var a = Square(10, CCPoint.Zero);
            var b = Square(10, new CCPoint(15, 0));

            var still = a.CheckCollision(b, CCPoint.Zero);
            Assert.False(still.Collided);
            Assert.False(still.WillCollide);

            var moving = a.CheckCollision(b, new CCPoint(10, 0));
            Assert.False(moving.Collided);
            Assert.True(moving.WillCollide);
            Assert.Equal(-5f, moving.MinimumTranslationVector.X, 3);

            Assert.False(a.CheckCollision(b, new CCPoint(0, 10)).WillCollide);
        }

        [Fact]
        public void PointsArePlacedFlippedRotatedAndMoved()
        {
            var collision = new Collision();
            collision.Points.AddRange(new[] { new CCPoint(10, 0), new CCPoint(20, 0), new CCPoint(20, 5) });
            collision.UpdateCollisionData(new CCPoint(100, 50), 0f, true);
            Assert.Equal(new CCPoint(90, 50), collision.CalculatedPoints[0]);
            Assert.Equal(3, collision.Edges.Count);

            collision.UpdateCollisionData(CCPoint.Zero, 90f);
            Assert.Equal(0f, collision.CalculatedPoints[0].X, 3);
            Assert.Equal(-10f, collision.CalculatedPoints[0].Y, 3);
        }

        [Fact]
        public void PointInPolygon()
        {
            var collision = Square(10, new CCPoint(5, 5));
            var points = collision.CalculatedPoints.ToArray();

            Assert.True(collision.IsPointInPolygon(new CCPoint(10, 10), points));
            Assert.False(collision.IsPointInPolygon(new CCPoint(16, 10), points));
            Assert.Equal(new CCPoint(10, 10), collision.Center);
        }
    }
}
