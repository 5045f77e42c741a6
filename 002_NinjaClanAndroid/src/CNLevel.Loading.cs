using System;
using System.Collections.Generic;
using Cocos2D;
#if WINDOWSGL
using Microsoft.Xna.Framework;
#else
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endif

namespace SyteVik
{
    public partial class CNLevel : CCLayerColor
    {
        #region Methods
        public void LoadLevel(int levelNo, int sectionNo)
        {
            bool result = false;
            foreach (CNPlayerSprite player in AI.Players)
                if (player.PlayerIndex > General.VirtualGamePadPlayerIndex)
                {
                    result = true;
                    break;
                }

            if (result || LevelTest.IsTesting || ((MultiPlayerTest.IsTesting && MultiPlayerTest.ControlSecondaryPlayerByAI) || LevelTest.ControlPlayersByAI))
                AI.Members.Add(new PlayerAI(this));

            AI.Members.Add(new TouchPlayerAI(AI.Players[0].LevelLayer));

            string levelXmlContent = string.Empty;
            if (General.GameType == GameType.Main)
            {
                levelXmlContent = General.ReadAllFileText(General.GetContentPath() + "Content/Levels/Level" + levelNo.ToString() + "-" + sectionNo.ToString() + ".xml");
                levelXmlContent = General.XORDecrypt(levelXmlContent, General.SortString("Level" + levelNo.ToString() + sectionNo.ToString()));
            }
            else
            {
                levelXmlContent = General.ReadAllFileText(General.GetContentPath() + "Content/Levels/MiniGame" + ((int)General.GameType).ToString() + ".xml");
                levelXmlContent = General.XORDecrypt(levelXmlContent, General.SortString("MiniGame" + ((int)General.GameType).ToString()));
            }

            foreach (PolygonTypes polygonType in Enum.GetValues(typeof(PolygonTypes)))
            {
                PPolygons.Add(polygonType, new List<Collision>());
            }

            #region XmlParse
            Collision collision = null;
            CNLevelLayer layer = null;
            CNScrollPoint scrollPoint = null;
            CNAnimation animation = null;
            CNSprite sprite = null;
            CurrentXmlItem currentItem = CurrentXmlItem.None;
            List<Collision> polygons = null;
            bool isPathFinding = false;

            PolygonTypes polygonType2 = PolygonTypes.Border;

            List<string> characters = new List<string>();

            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;

            float spriteMinX = float.MaxValue;
            float spriteMinY = float.MaxValue;
            float spriteMaxX = float.MinValue;
            float spriteMaxY = float.MinValue;

            PreLoadSound("GoSound");
            PreLoadSound("CampFire");
            PreLoadSound("PowerAttackStart");
            PreLoadSound("PowerAttackLoop");
            PreLoadSound("PowerAttackEnd");
            PreLoadSound("GameOver");

            NanoXMLDocument xmlDocument = new NanoXMLDocument(levelXmlContent);

            while (xmlDocument.Read())
            {
                if (Settings.GameMode >= GameModes.OnlineCampaign)
                    CNMultiPlayer.UpdateOutgoingCommands();

                switch (xmlDocument.ReaderState)
                {
                    case NanoXMLReaderState.Element:
                        switch (xmlDocument.ReaderNode.Name)
                        {
                            case "Level":

                                string[] size = xmlDocument.ReaderNode.GetAttribute("ScreenSize").Value.Split(';');
                                ScreenSize = new CCPoint(Convert.ToInt32(size[0]), Convert.ToInt32(size[1]));

                                if (Settings.IsCampaignPlay() && Settings.LevelNo > 0)
                                {
                                    Title = Translation.Sentences[(SentenceDefinitions)Enum.Parse(typeof(SentenceDefinitions), "LevelTitle" + Settings.LevelNo.ToString())];

                                    if (General.IsMobileGame)
                                        Title = Title.Replace(Settings.LevelNo.ToString(), Settings.LevelNo.ToString() + " - " + Settings.SectionNo.ToString());
                                }

                                this.Color = new CCColor3B
                                    (
                                        byte.Parse(xmlDocument.ReaderNode.GetAttribute("BackColor").Value.Substring(1, 2), System.Globalization.NumberStyles.HexNumber),
                                        byte.Parse(xmlDocument.ReaderNode.GetAttribute("BackColor").Value.Substring(3, 2), System.Globalization.NumberStyles.HexNumber),
                                        byte.Parse(xmlDocument.ReaderNode.GetAttribute("BackColor").Value.Substring(5, 2), System.Globalization.NumberStyles.HexNumber)
                                    );

                                if (xmlDocument.ReaderNode.GetAttribute("MapPoint") != null)
                                {
                                    string[] data = xmlDocument.ReaderNode.GetAttribute("MapPoint").Value.Split(';');
                                    MapPoint = new CCPoint(Convert.ToInt32(data[0]), Convert.ToInt32(data[1]));
                                }

                                if (xmlDocument.ReaderNode.GetAttribute("Commands") != null)
                                {
                                    List<CNCommand> commands = new List<CNCommand>();
                                    LoadCommands(commands, xmlDocument.ReaderNode.GetAttribute("Commands").Value);
                                    ProcessLevelCommands(commands);
                                }

                                break;
                            case "SpriteSheet":
                                string sheetFile = xmlDocument.ReaderNode.GetAttribute("File").Value;
                                CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile(sheetFile);
                                break;
                            case "Border":
                                collision = new Collision();
                                var isPolygon = xmlDocument.ReaderNode.GetAttribute("Type") == null ? "Border" : xmlDocument.ReaderNode.GetAttribute("Type").Value;
                                polygonType2 = (PolygonTypes)Enum.Parse(typeof(PolygonTypes), isPolygon);
                                polygons = PPolygons[polygonType2];
                                collision.Id = xmlDocument.ReaderNode.GetAttribute("Id") == null ? 0 : Convert.ToInt32(xmlDocument.ReaderNode.GetAttribute("Id").Value);
                                break;
                            case "PathPoints":
                                if (xmlDocument.ReaderNode.SubNodes.Count > 0)
                                    isPathFinding = true;
                                break;
                            case "Point":
                                CCPoint position = new CCPoint(Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("X").Value, System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("Y").Value, System.Globalization.CultureInfo.InvariantCulture));
                                if (isPathFinding)
                                    AI.PathFinding.vertices.Add(position);
                                else
                                    collision.Points.Add(position);
                                break;
                            case "Layer":
                                if (xmlDocument.ReaderNode.GetAttribute("Name").Value != "Polygons")
                                {
                                    layer = new CNLevelLayer();
                                    layer.LayerName = xmlDocument.ReaderNode.GetAttribute("Name").Value;

                                    if (xmlDocument.ReaderNode.GetAttribute("OmitZOrder") != null)
                                        layer.OmitZOrder = Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("OmitZOrder").Value, System.Globalization.CultureInfo.InvariantCulture);

                                    string[] speed = xmlDocument.ReaderNode.GetAttribute("ScrollSpeed").Value.Split(';');
                                    layer.ScrollSpeed = new CCPoint(Convert.ToSingle(speed[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(speed[1], System.Globalization.CultureInfo.InvariantCulture));

                                    if (xmlDocument.ReaderNode.GetAttribute("Visible") != null)
                                        layer.Visible = Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("Visible").Value, System.Globalization.CultureInfo.InvariantCulture);

                                    if (xmlDocument.ReaderNode.GetAttribute("Commands") != null)
                                    {
                                        LoadCommands(layer.Commands, xmlDocument.ReaderNode.GetAttribute("Commands").Value);
                                        layer.ProcessCommands();
                                    }

                                    if (xmlDocument.ReaderNode.GetAttribute("AnimationLayer") != null)
                                        layer.IsAnimationLayer = Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("AnimationLayer").Value, System.Globalization.CultureInfo.InvariantCulture);

                                    if (layer.IsAnimationLayer)
                                        PAnimationLayer.AddChild(layer);
                                    else
                                        PGamePlayLayer.AddChild(layer);

                                    MyLevelLayers.Add(layer);
                                    if (layer.LayerName == "Play")
                                        PPlayAreaLayer = layer;
                                    else if (layer.LayerName == "Ground")
                                    {
                                        PGroundLayer = layer;
                                    }
                                    currentItem = CurrentXmlItem.Layer;
                                }
                                break;
                            case "Sprite":
                                sprite = new CNSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(xmlDocument.ReaderNode.GetAttribute("Frame").Value));
                                string[] anchor = xmlDocument.ReaderNode.GetAttribute("AnchorPoint").Value.Split(';');
                                sprite.AnchorPoint = new CCPoint(Convert.ToSingle(anchor[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(anchor[1], System.Globalization.CultureInfo.InvariantCulture));
                                string[] scale = xmlDocument.ReaderNode.GetAttribute("Scale").Value.Split(';');

                                sprite.ScaleX = Convert.ToSingle(scale[0], System.Globalization.CultureInfo.InvariantCulture);
                                sprite.ScaleY = Convert.ToSingle(scale[1], System.Globalization.CultureInfo.InvariantCulture);

                                string[] position2 = xmlDocument.ReaderNode.GetAttribute("Position").Value.Split(';');
                                sprite.Position = new CCPoint(Convert.ToSingle(position2[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(position2[1], System.Globalization.CultureInfo.InvariantCulture));

                                if (xmlDocument.ReaderNode.GetAttribute("Rotation") != null)
                                    sprite.Rotation = Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("Rotation").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("FlipX") != null)
                                    sprite.FlipX = Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("FlipX").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("FlipY") != null)
                                    sprite.FlipY = Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("FlipY").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("Opacity") != null)
                                    sprite.Opacity = Convert.ToByte(xmlDocument.ReaderNode.GetAttribute("Opacity").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("Animation") != null)
                                    sprite.AnimationName = xmlDocument.ReaderNode.GetAttribute("Animation").Value;

                                if (xmlDocument.ReaderNode.GetAttribute("Commands") != null)
                                {
                                    LoadCommands(sprite.Commands, xmlDocument.ReaderNode.GetAttribute("Commands").Value);
                                    sprite.ProcessCommands();
                                    if (sprite.Tag != -1)
                                        TaggedItems.Add((ItemTags)sprite.Tag, sprite);
                                }

                                sprite.IsAntialiased = false;
                                layer.AddTileChild(sprite, layer.OmitZOrder ? sprite.ZOrder : General.ZOrderStart - (int)sprite.PositionY);

                                currentItem = CurrentXmlItem.Sprite;
                                CheckSpriteAnimation(sprite);

                                CCRect rect = sprite.BoundingBox;
                                if (rect.MinX < spriteMinX)
                                    spriteMinX = rect.MinX;
                                if (rect.MaxX > spriteMaxX)
                                    spriteMaxX = rect.MaxX;

                                if (rect.MinY < spriteMinY)
                                    spriteMinY = rect.MinY;
                                if (rect.MaxY > spriteMaxY)
                                    spriteMaxY = rect.MaxY;

                                break;
                            case "ScrollPoint":
                                scrollPoint = new CNScrollPoint();
                                scrollPoint.Type = (ScrollPointType)Enum.Parse(typeof(ScrollPointType), xmlDocument.ReaderNode.GetAttribute("Type").Value);
                                string[] position3 = xmlDocument.ReaderNode.GetAttribute("Position").Value.Split(';');
                                scrollPoint.Position = new CCPoint(Convert.ToSingle(position3[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(position3[1], System.Globalization.CultureInfo.InvariantCulture));

                                if (xmlDocument.ReaderNode.GetAttribute("ScrollRange") != null)
                                    scrollPoint.ScrollRange = Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("ScrollRange").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("NextScrollRange") != null)
                                    scrollPoint.NextScrollRange = Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("NextScrollRange").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("AdjustmentDirection") != null)
                                {
                                    scrollPoint.AdjustmentDirection = (ScrollPointAdjustmentDirection)Enum.Parse(typeof(ScrollPointAdjustmentDirection), xmlDocument.ReaderNode.GetAttribute("AdjustmentDirection").Value);
                                    if (scrollPoint.AdjustmentDirection != ScrollPointAdjustmentDirection.None)
                                    {
                                        switch (scrollPoint.AdjustmentDirection)
                                        {
                                            case ScrollPointAdjustmentDirection.Down:
                                                scrollPoint.Position = new CCPoint(scrollPoint.Position.X, scrollPoint.Position.Y - (int)((ScreenSize.Y - General.GameAreaSize.Height) / 2));
                                                break;
                                            case ScrollPointAdjustmentDirection.Up:
                                                scrollPoint.Position = new CCPoint(scrollPoint.Position.X, scrollPoint.Position.Y + (int)((ScreenSize.Y - General.GameAreaSize.Height) / 2));
                                                break;
                                            case ScrollPointAdjustmentDirection.Left:
                                                scrollPoint.Position = new CCPoint(scrollPoint.Position.X - (int)((ScreenSize.X - General.GameAreaSize.Width) / 2), scrollPoint.Position.Y);
                                                break;
                                            case ScrollPointAdjustmentDirection.Right:
                                                scrollPoint.Position = new CCPoint(scrollPoint.Position.X + (int)((ScreenSize.X - General.GameAreaSize.Width) / 2), scrollPoint.Position.Y);
                                                break;
                                        }
                                    }
                                }

                                if (xmlDocument.ReaderNode.GetAttribute("Commands") != null)
                                    LoadCommands(scrollPoint.Commands, xmlDocument.ReaderNode.GetAttribute("Commands").Value);

                                if (xmlDocument.ReaderNode.GetAttribute("PlayerBurst") != null && Settings.IsAIDecider())
                                {
                                    scrollPoint.PlayerBurst = Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("PlayerBurst").Value, System.Globalization.CultureInfo.InvariantCulture);
                                    if (scrollPoint.PlayerBurst)
                                        scrollPoint.PlayerBurst = MyRandom.Next(100) > 50 + AI.Players.Count * 12;
                                }

                                ScrollPoints.Add(scrollPoint);
                                currentItem = CurrentXmlItem.ScrollPoint;
                                break;
                            case "Character":
                                CNCharacter chr = new CNCharacter();
                                chr.Name = xmlDocument.ReaderNode.GetAttribute("Name").Value;
                                if (chr.Name == "Soldier")
                                {
                                    MySoldierCounter++;
                                    chr.Name += Convert.ToString(MySoldierCounter % 2 + 1);
                                }

                                string[] posi = xmlDocument.ReaderNode.GetAttribute("Position").Value.Split(';');
                                chr.Position = new CCPoint(Convert.ToSingle(posi[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(posi[1], System.Globalization.CultureInfo.InvariantCulture));
                                chr.CreationRange = Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("CreationRange").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("Players") != null)
                                    chr.Players = Convert.ToInt32(xmlDocument.ReaderNode.GetAttribute("Players").Value, System.Globalization.CultureInfo.InvariantCulture);

                                if (xmlDocument.ReaderNode.GetAttribute("Commands") != null)
                                    LoadCommands(chr.Commands, xmlDocument.ReaderNode.GetAttribute("Commands").Value);

                                scrollPoint.Characters.Add(chr);

                                if (!characters.Contains(chr.Name))
                                {
                                    if (chr.Name == "Ninja")
                                    {
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/NinjaBody.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/NinjaAttack.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/ShurikenBody.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/ReinaBody.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/ReinaAttack.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/KnifeBody.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/DaikiBody.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/DaikiAttack.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/TarouBody.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/TarouAttack.xml");
                                    }
                                    else
                                    {
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/" + chr.Name + "Body.xml");
                                        CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/" + chr.Name + "Attack.xml");

                                        switch (chr.Name)
                                        {
                                            case "Archer":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/ArrowBody.xml");
                                                break;
                                            case "Horse_Soldier":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/HorseBody.xml");
                                                break;
                                            case "InteriorBarrel":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/BarrelBody.xml");
                                                break;
                                            case "Rock":
                                            case "CaveRock":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/RockAttack.xml");
                                                break;
                                            case "Sorcerer":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/FireballBody.xml");
                                                break;
                                            case "Spike":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/SpikeAttack.xml");
                                                break;
                                            case "GroundHole":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/SpiderBody.xml");
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/SpiderAttack.xml");
                                                break;
                                            case "Scarecrow_Up":
                                            case "Scarecrow_Down":
                                            case "Scarecrow_DownRight":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/BarrelBody.xml");
                                                break;
                                            case "Crossbow_Up":
                                            case "Crossbow_Down":
                                            case "Crossbow_Right":
                                                CNShapeCache.SharedShapeCache.AddShapesFromFile(General.GetContentPath() + "Content/Collision/ArrowBody.xml");
                                                break;
                                        }
                                    }
                                    characters.Add(chr.Name);
                                }

                                LoadItemSounds(chr.Name);
                                break;
                            case "Animation":
                                animation = new CNAnimation((AnimationRepeatType)Enum.Parse(typeof(AnimationRepeatType), xmlDocument.ReaderNode.GetAttribute("Type").Value),
                                                           Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("FrameInterval").Value, System.Globalization.CultureInfo.InvariantCulture),
                                                           Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("DelayStart").Value, System.Globalization.CultureInfo.InvariantCulture),
                                                           Convert.ToSingle(xmlDocument.ReaderNode.GetAttribute("DelayEnd").Value, System.Globalization.CultureInfo.InvariantCulture),
                                                           xmlDocument.ReaderNode.GetAttribute("Hidden") != null ? Convert.ToBoolean(xmlDocument.ReaderNode.GetAttribute("Hidden").Value, System.Globalization.CultureInfo.InvariantCulture) : false);
                                MyAnimations.Add(xmlDocument.ReaderNode.GetAttribute("Name").Value, animation);
                                currentItem = CurrentXmlItem.Animation;
                                break;
                            case "SpriteFrame":
                                if (currentItem == CurrentXmlItem.Animation)
                                    animation.AnimationFrames.Add(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(xmlDocument.ReaderNode.GetAttribute("Name").Value));
                                break;
                            case "Sound":
                                PreLoadSound(xmlDocument.ReaderNode.GetAttribute("Name").Value);
                                break;
                        }
                        break;
                    case NanoXMLReaderState.EndElement:
                        switch (xmlDocument.ReaderNode.Name)
                        {
                            case "Level":
                                MyLevelRectangle = new CCRect(spriteMinX, spriteMinY, spriteMaxX - spriteMinX, spriteMaxY - spriteMinY);
                                switch (MyAirState)
                                {
                                    case AirLayerStates.Cloud:
                                        CreateClouds(true);
                                        break;
                                    case AirLayerStates.Rain:
                                        MyAirLayer.ScrollSpeed = CCPoint.Zero;
                                        break;
                                    case AirLayerStates.Fog:
                                        CreateFogAir();
                                        break;
                                }

                                MyLevelLayers.Add(MyAirLayer);
                                break;
                            case "Border":
                                collision.UpdateCollisionData();
                                polygons.Add(collision);

                                if (polygonType2 > PolygonTypes.Platform) continue;
                                SyteVik.PathFinding.Polygon polygon = new SyteVik.PathFinding.Polygon();
                                CCPoint center = collision.Center;
                                for (int i = 0; i < collision.Edges.Count; i++)
                                {
                                    CCPoint position = collision.CalculatedPoints[i];
                                    polygon.addPoint(position.X, position.Y);

                                    if (position.X < minX)
                                        minX = position.X;
                                    else if (position.X > maxX)
                                        maxX = position.X;

                                    if (position.Y < minY)
                                        minY = position.Y;
                                    else if (position.Y > maxY)
                                        maxY = position.Y;
                                }
                                AI.PathFinding.polygons.Add(polygon);
                                break;
                            case "PathPoints":
                                isPathFinding = false;
                                break;
                        }
                        break;
                }
            }
            AI.PathFinding.createGraph();
            ScrollPosition = -ScrollPoints[0].Position + General.GameAreaSize / 2;
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            #endregion
        }

        private void LoadCommands(List<CNCommand> list, string commands)
        {
            string[] commandList = commands.Split(Environment.NewLine.ToCharArray());
            foreach (string item in commandList)
            {
                string[] commadSplit = item.Split('#');
                if (commadSplit.Length == 2)
                {
                    CNCommand command = new CNCommand(commadSplit[0], commadSplit[1]);
                    list.Add(command);
                }
            }
        }

        public CollisionResult CheckBorderCollision(CCPoint position, CCPoint velocity = default(CCPoint), bool jumping = false, bool checkBossBorder = false)
        {
            CollisionResult result = new CollisionResult();
            result.WillCollide = false;
            result.Collided = false;

            CCPoint newPosition = velocity + position;
            if (!jumping)
            {
                for (int i = 0; i < PPolygons[PolygonTypes.Platform].Count; i++)
                {
                    var collision = PPolygons[PolygonTypes.Platform][i];
                    CheckSingleBorderCollision(ref result, collision, position, velocity, newPosition);
                    if (result.Collided)
                    {
                        result.Collided = false;
                        return result;
                    }
                }
            }

            List<Collision> borders = checkBossBorder && PPolygons[PolygonTypes.EndBossBorder].Count > 0 ? PPolygons[PolygonTypes.EndBossBorder] : PPolygons[PolygonTypes.Border];
            for (int i = 0; i < borders.Count; i++)
            {
                var collision = borders[i];
                CheckSingleBorderCollision(ref result, collision, position, velocity, newPosition);
                if (result.Collided)
                    break;
            }

            if (!jumping)
            {
                for (int i = 0; i < PPolygons[PolygonTypes.JumpOver].Count; i++)
                {
                    var collision = PPolygons[PolygonTypes.JumpOver][i];
                    CheckSingleBorderCollision(ref result, collision, position, velocity, newPosition);
                    if (result.Collided)
                        return result;
                }
            }

            if (!result.Collided)
            {
                CCRect rect = GetVisibleScreenRect();
                if (!rect.ContainsPoint(newPosition) && rect.ContainsPoint(position))
                {
                    result.WillCollide = true;

                    float x = newPosition.X - position.X;
                    float y = newPosition.Y - position.Y;
                    if (newPosition.X < rect.MinX) x = rect.MinX - position.X;
                    else if (newPosition.X > rect.MaxX) x = rect.MaxX - position.X;

                    if (newPosition.Y < rect.MinY) y = rect.MinY - position.Y;
                    else if (newPosition.Y > rect.MaxY) y = rect.MaxY - position.Y;

                    result.MinimumTranslationVector = new CCPoint(x, y);
                }
            }

            return result;
        }

        private void CheckSingleBorderCollision(ref CollisionResult result, Collision collision, CCPoint position, CCPoint velocity, CCPoint newPosition)
        {
            CCPoint[] points = collision.CalculatedPoints.ToArray();

            if (collision.IsPointInPolygon(newPosition, points))
            {
                result.Collided = true;

                if (Math.Abs(velocity.X) > Math.Abs(velocity.Y))
                {
                    if (!collision.IsPointInPolygon(new CCPoint(position.X + velocity.X, position.Y), points))
                    {
                        result.Collided = false;
                        result.WillCollide = true;
                        result.MinimumTranslationVector = new CCPoint(velocity.X, 0);
                    }
                    else if (!collision.IsPointInPolygon(new CCPoint(position.X, position.Y + velocity.Y), points))
                    {
                        result.Collided = false;
                        result.WillCollide = true;
                        result.MinimumTranslationVector = new CCPoint(0, velocity.Y);
                    }
                }
                else
                {
                    if (!collision.IsPointInPolygon(new CCPoint(position.X, position.Y + velocity.Y), points))
                    {
                        result.Collided = false;
                        result.WillCollide = true;
                        result.MinimumTranslationVector = new CCPoint(0, velocity.Y);
                    }
                    else if (!collision.IsPointInPolygon(new CCPoint(position.X + velocity.X, position.Y), points))
                    {
                        result.Collided = false;
                        result.WillCollide = true;
                        result.MinimumTranslationVector = new CCPoint(velocity.X, 0);
                    }
                }
            }
        }

        #region ILevelEvents
        public void AddLevelEventsDelagate(ILevelEvents levelEvents)
        {
            MyLevelEvents.Add(levelEvents);
        }

        public void RemoveLevelEventsDelegate(ILevelEvents levelEvents)
        {
            MyLevelEvents.Remove(levelEvents);
        }

        public void RaiseLevelEvent(LevelEventsMethods method)
        {
            foreach (ILevelEvents d in MyLevelEvents)
            {
                switch (method)
                {
                    case LevelEventsMethods.EntryCompleted:
                        d.EntryCompleted(); break;
                    case LevelEventsMethods.BeforeScrollPoint:
                        d.BeforeScrollPoint(); break;
                    case LevelEventsMethods.LevelCompleted:
                        d.LevelCompleted(); break;
                    case LevelEventsMethods.DemoCompleted:
                        d.DemoCompleted(); break;
                    case LevelEventsMethods.MiniGameStarted:
                        d.MiniGameStarted(); break;
                    case LevelEventsMethods.MiniGameCompleted:
                        d.MiniGameCompleted(); break;
                    case LevelEventsMethods.GameOverShown:
                        d.GameOverShown(); break;
                }
            }
        }
        #endregion

        #endregion
    }
}
