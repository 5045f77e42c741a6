using System.Linq;
using Cocos2D;
using SyteVik;
using SyteVik.PathFinding;
using Xunit;

namespace Tests.Game
{
    public class PolygonMapTests
    {
        private static readonly CCRect Everywhere = new CCRect(-1000, -1000, 2000, 2000);

        private static PolygonMap MapWithWall()
        {
            var map = new PolygonMap(0f, 0f);
            var wall = new Polygon();
            wall.addPoint(40, -20);
            wall.addPoint(60, -20);
            wall.addPoint(60, 20);
            wall.addPoint(40, 20);
            map.polygons.Add(wall);
            map.createGraph();
            return map;
        }

        [Fact]
        public void PathGoesAroundTheObstacle()
        {
            var map = MapWithWall();
            var from = new CCPoint(0, 0);
            var to = new CCPoint(100, 0);

            var path = map.calculatePath(from, to, Everywhere);
            var points = path.Select(i => map.walkgraph.nodes[i].pos).ToList();

            Assert.True(points.Count > 2);
            Assert.Equal(from, points.First());
            Assert.Equal(to, points.Last());
            var wall = new[] { new CCPoint(40, -20), new CCPoint(60, -20), new CCPoint(60, 20), new CCPoint(40, 20) };
            var test = new Collision();
            for (int i = 1; i < points.Count; i++)
                for (float t = 0; t <= 1; t += 0.05f)
                    Assert.False(test.IsPointInPolygon(points[i - 1] + (points[i] - points[i - 1]) * t, wall));
        }

        [Fact]
        public void PathIsDirectWhenNothingIsInTheWay()
        {
            var map = MapWithWall();

            var path = map.calculatePath(new CCPoint(0, 50), new CCPoint(100, 50), Everywhere);

            Assert.Equal(new[] { 0, 1 }, path.ToArray());
        }

        [Fact]
        public void NoPathWhenTheBoundsHideTheWayAround()
        {
            var map = MapWithWall();

            var path = map.calculatePath(new CCPoint(0, 0), new CCPoint(100, 0), new CCRect(-10, -10, 120, 20));

            Assert.Empty(path);
        }
    }
}
