using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// Collision shapes by key, read from Content/Collision/*.xml:
    /// &lt;Shapes&gt;&lt;Shape Key="..."&gt;&lt;Polygon&gt;&lt;Point X="..." Y="..."/&gt;...&lt;/Polygon&gt;...&lt;/Shape&gt;...&lt;/Shapes&gt;
    /// Points are offsets from the item's position.
    /// </summary>
    public class CNShapeCache
    {
        private static CNShapeCache PSharedShapeCache = new CNShapeCache();
        public static CNShapeCache SharedShapeCache { get { return PSharedShapeCache; } }

        private Dictionary<string, List<List<CCPoint>>> MyShapes = new Dictionary<string, List<List<CCPoint>>>();
        private HashSet<string> MyLoadedFiles = new HashSet<string>();

        /// <summary>
        /// Takes a full path, a path under the content folder ("Content/Collision/X.xml") or a bare file name of Content/Collision.
        /// A missing file adds nothing.
        /// </summary>
        public void AddShapesFromFile(string path)
        {
            string file = path;
            if (!Path.IsPathRooted(file))
                file = General.GetContentPath() + (Path.GetFileName(file) == file ? "Content/Collision/" + file : file);

            if (MyLoadedFiles.Contains(file) || !File.Exists(file))
                return;
            MyLoadedFiles.Add(file);

            foreach (XElement shape in XDocument.Load(file).Root.Elements("Shape"))
            {
                var polygons = new List<List<CCPoint>>();
                foreach (XElement polygon in shape.Elements("Polygon"))
                {
                    var points = new List<CCPoint>();
                    foreach (XElement point in polygon.Elements("Point"))
                        points.Add(new CCPoint(float.Parse(point.Attribute("X").Value, CultureInfo.InvariantCulture), float.Parse(point.Attribute("Y").Value, CultureInfo.InvariantCulture)));
                    polygons.Add(points);
                }
                MyShapes[shape.Attribute("Key").Value] = polygons;
            }
        }

        /// <summary>
        /// The polygons stored under key; an empty list when there are none.
        /// </summary>
        public List<List<CCPoint>> ShapeFromKey(string key)
        {
            List<List<CCPoint>> shapes;
            return MyShapes.TryGetValue(key, out shapes) ? shapes : new List<List<CCPoint>>();
        }
    }
}
