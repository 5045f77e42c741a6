using System;
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// A convex polygon tested against others with the separating axis theorem.
    /// Points are the source shape; CalculatedPoints are the points placed in the world by UpdateCollisionData.
    /// </summary>
    public class Collision
    {
        #region Properties
        public int Id { get; set; }

        private List<CCPoint> PPoints = new List<CCPoint>();
        public List<CCPoint> Points { get { return PPoints; } }

        private List<CCPoint> PCalculatedPoints = new List<CCPoint>();
        public List<CCPoint> CalculatedPoints { get { return PCalculatedPoints; } }

        private List<CCPoint> PEdges = new List<CCPoint>();
        public List<CCPoint> Edges { get { return PEdges; } }

        public CCPoint Center { get; private set; }
        #endregion

        #region Methods
        public void UpdateCollisionData()
        {
            UpdateCollisionData(CCPoint.Zero, 0f, false);
        }

        public void UpdateCollisionData(CCPoint position, float rotation)
        {
            UpdateCollisionData(position, rotation, false);
        }

        /// <summary>
        /// Places the points: mirrored on x when flipX, rotated clockwise by rotation degrees (as nodes rotate), then moved by position.
        /// </summary>
        public void UpdateCollisionData(CCPoint position, float rotation, bool flipX)
        {
            float radians = -rotation * (float)Math.PI / 180f;
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);

            PCalculatedPoints.Clear();
            CCPoint sum = CCPoint.Zero;
            foreach (CCPoint point in PPoints)
            {
                float x = flipX ? -point.X : point.X;
                CCPoint calculated = new CCPoint(x * cos - point.Y * sin + position.X, x * sin + point.Y * cos + position.Y);
                PCalculatedPoints.Add(calculated);
                sum += calculated;
            }

            PEdges.Clear();
            for (int i = 0; i < PCalculatedPoints.Count; i++)
                PEdges.Add(PCalculatedPoints[(i + 1) % PCalculatedPoints.Count] - PCalculatedPoints[i]);

            Center = PCalculatedPoints.Count > 0 ? sum / PCalculatedPoints.Count : position;
        }

        /// <summary>
        /// Collided: the polygons overlap now. WillCollide: they overlap once this one moves by velocity.
        /// MinimumTranslationVector: the shortest move that pushes this one (after velocity) out of the other.
        /// </summary>
        public CollisionResult CheckCollision(Collision other, CCPoint velocity)
        {
            CollisionResult result = new CollisionResult();
            result.Collided = PCalculatedPoints.Count > 0 && other.PCalculatedPoints.Count > 0;
            result.WillCollide = result.Collided;
            if (!result.Collided)
                return result;

            float minInterval = float.MaxValue;
            CCPoint translationAxis = CCPoint.Zero;
            int edgeCount = PEdges.Count + other.PEdges.Count;

            for (int i = 0; i < edgeCount; i++)
            {
                CCPoint edge = i < PEdges.Count ? PEdges[i] : other.PEdges[i - PEdges.Count];
                CCPoint axis = new CCPoint(-edge.Y, edge.X);
                float length = (float)Math.Sqrt(axis.X * axis.X + axis.Y * axis.Y);
                if (length == 0f)
                    continue;
                axis = axis / length;

                float minA, maxA, minB, maxB;
                Project(axis, PCalculatedPoints, out minA, out maxA);
                other.Project(axis, other.PCalculatedPoints, out minB, out maxB);

                if (IntervalDistance(minA, maxA, minB, maxB) > 0)
                    result.Collided = false;

                float velocityProjection = axis.X * velocity.X + axis.Y * velocity.Y;
                if (velocityProjection < 0)
                    minA += velocityProjection;
                else
                    maxA += velocityProjection;

                float distance = IntervalDistance(minA, maxA, minB, maxB);
                if (distance > 0)
                    result.WillCollide = false;

                if (!result.Collided && !result.WillCollide)
                    break;

                distance = Math.Abs(distance);
                if (distance < minInterval)
                {
                    minInterval = distance;
                    translationAxis = axis;
                    CCPoint d = Center - other.Center;
                    if (d.X * translationAxis.X + d.Y * translationAxis.Y < 0)
                        translationAxis = -translationAxis;
                }
            }

            if (result.WillCollide)
                result.MinimumTranslationVector = translationAxis * minInterval;

            return result;
        }

        /// <summary>
        /// Even-odd ray test of point against polygon.
        /// </summary>
        public bool IsPointInPolygon(CCPoint point, CCPoint[] polygon)
        {
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if ((polygon[i].Y > point.Y) != (polygon[j].Y > point.Y) &&
                    point.X < (polygon[j].X - polygon[i].X) * (point.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) + polygon[i].X)
                    inside = !inside;
            }
            return inside;
        }

        public void Cleanup()
        {
            PPoints.Clear();
            PCalculatedPoints.Clear();
            PEdges.Clear();
        }

        private void Project(CCPoint axis, List<CCPoint> points, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (CCPoint point in points)
            {
                float dot = axis.X * point.X + axis.Y * point.Y;
                if (dot < min) min = dot;
                if (dot > max) max = dot;
            }
        }

        private static float IntervalDistance(float minA, float maxA, float minB, float maxB)
        {
            return minA < minB ? minB - maxA : minA - maxB;
        }
        #endregion
    }
}
