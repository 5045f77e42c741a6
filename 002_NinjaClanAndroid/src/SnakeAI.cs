/*
 * Drives a segmented snake whose Members run from head to tail, each body part following the
 * member before it. Only the head decides. Underground, it waits out a delay, then picks a random
 * visible point inside a Custom1 polygon and burrows out. While crawling, it steers at its target
 * player for a set time and then burrows back in. In the spike states, it sends spikes at each
 * player and returns underground. Each decision is stored as a numbered SnakeMove, and every
 * segment replays the moves in order by its SnakeMoveId, so the body follows the head's path.
 */
using System;
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class SnakeAI : EnemyAIBase
    {
        /// <summary>
        /// Seconds of crawling left before the head turns toward its burrow direction; set in
        /// BurrowOutSnake.
        /// </summary>
        private float MyHeadCrawlDuration;
        /// <summary>
        /// Seconds the head waits underground before trying a burrow point. It starts at 0, so the
        /// first attempt after construction happens at once; BurrowOutSnake later resets it to a
        /// random 0 to 1 s.
        /// </summary>
        private float MyHeadUndergroundDelay;
        /// <summary>
        /// Heading the head steers toward, in degrees from straight up growing clockwise, the same
        /// scale used by SnakeMoveState.TargetAngle.
        /// </summary>
        private float MyHeadTargetAngle;
        /// <summary>
        /// The head's latest BurrowOut move; its BurrowPosition and BurrowDirection are reused when
        /// the crawl ends.
        /// </summary>
        private SnakeMove MyCurrentSnakeMove;
        /// <summary>
        /// Moves keyed by sequence number; a segment's SnakeMoveId is the key of the next move it
        /// should replay.
        /// </summary>
        private Dictionary<int, SnakeMove> MyMoveList = new Dictionary<int,SnakeMove>();
        /// <summary>
        /// Next key to hand out; starts at 1 and only grows, so Dictionary.Add in AddMove never
        /// meets an existing key.
        /// </summary>
        private int MyMoveCounter = 1;
        /// <summary>
        /// CheckNextAttackAvailability needs the id of every connected player here before an online
        /// snake goes underground again; BurrowOutSnake empties it.
        /// </summary>
        public List<int> ReadyPlayerList = new List<int>();

        public SnakeAI(CNLevel levelLayer) : base(levelLayer)
        { }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            CNSnakeSprite snake = (CNSnakeSprite)enemy;
            if (snake.BodyPart == SnakePart.Head)
            {
                switch (snake.CurrentAction)
                {
                    case EnemyActions.Walk:
                    case EnemyActions.Idle:
                        switch (snake.SnakeMoveState.MoveType)
                        {
                            case SnakeMoveType.UnderGround:
                                //Head will come out first and make a move to a target position. Then the rest of the body will follow
                                if (snake.Energy > 0 && Settings.IsAIDecider() && ((CNSnakeSprite)Members[Members.Count - 1]).SnakeMoveState.MoveType == SnakeMoveType.UnderGround)
                                {
                                    MyHeadUndergroundDelay -= time;
                                    if (MyHeadUndergroundDelay <= 0)
                                    {
                                        // A random point in the visible rect; if it lies in no
                                        // Custom1 polygon the attempt is dropped, and because the
                                        // delay stays at or below 0, a new point is tried next
                                        // frame.
                                        CCRect Rect = MyLevelLayer.GetVisibleScreenRect();
                                        float PosX = Rect.MinX + random.Next((int)Rect.Size.Width);
                                        float PosY = Rect.MinY + random.Next((int)Rect.Size.Height);
                                        CCPoint BurrowPoint = new CCPoint(PosX, PosY);
                                        bool OnGround = false;
                                        for (int i = 0; i < MyLevelLayer.Polygons[PolygonTypes.Custom1].Count; i++)
                                        {
                                            Collision polygon = MyLevelLayer.Polygons[PolygonTypes.Custom1][i];
                                            var points = polygon.CalculatedPoints.ToArray();
                                            if (polygon.IsPointInPolygon(BurrowPoint, points))
                                            {
                                                OnGround = true;
                                                break;
                                            }
                                        }
                                        if (OnGround)
                                        {
                                            // Emerges heading Down when the target player is lower
                                            // than the head, otherwise Up.
                                            ItemDirections BurrowDirection = snake.TargetPlayer.PositionY < snake.PositionY ? ItemDirections.Down : ItemDirections.Up;
                                            BurrowOutSnake(snake, BurrowPoint, BurrowDirection);
                                        }
                                    }
                                }
                                break;
                            case SnakeMoveType.Crawl:
                                MyHeadCrawlDuration -= time;
                   
                                //if the crawl duration has ended, look to burrow back in
                                if (MyHeadCrawlDuration <= 0)
                                {
                                    // When the time runs out, the goal heading becomes the burrow
                                    // direction: Down if the head is now lower than the point it
                                    // emerged from, otherwise Up.
                                    MyCurrentSnakeMove.BurrowDirection = snake.PositionY < MyCurrentSnakeMove.BurrowPosition.Y ? ItemDirections.Down : ItemDirections.Up;
                                    MyHeadTargetAngle = (int)MyCurrentSnakeMove.BurrowDirection;
                                }
                                else
                                {
                                    // Otherwise the head steers at the target player. For a player
                                    // directly left, Atan2 gives 180° and the result is -90, which
                                    // is wrapped to 270.
                                    MyHeadTargetAngle = 90 - (float)(Math.Atan2((snake.TargetPlayer.RealPosition.Y - snake.RealPosition.Y), (snake.TargetPlayer.RealPosition.X - snake.RealPosition.X)) * 180 / Math.PI);
                                    if (MyHeadTargetAngle < 0)
                                        MyHeadTargetAngle += 360;
                                    else if (MyHeadTargetAngle > 360)
                                        MyHeadTargetAngle -= 360;
                                }

                                // Burrows in only once the turned heading exactly equals the
                                // burrow angle; CrawlSnakePart clamps to its target, so exact
                                // equality is reachable. Until then, crawl moves keep steering
                                // toward that angle.
                                if (MyHeadCrawlDuration <= 0 && snake.SnakeMoveState.TargetAngle == (int)MyCurrentSnakeMove.BurrowDirection)
                                {
                                    snake.BurrowIn(MyCurrentSnakeMove.BurrowDirection);
                                    // The head performs the burrow-in itself and steps its id past
                                    // the key AddMove is about to use, so only the body replays
                                    // this move.
                                    snake.SnakeMoveId++;
                                    SnakeMove move = new SnakeMove();
                                    move.MoveType = SnakeMoveType.BurrowIn;
                                    move.BurrowPosition = snake.RealPosition;
                                    // Frame time is stored so that a replaying segment covers the
                                    // same step the head made.
                                    move.Time = time;
                                    move.BurrowDirection = MyCurrentSnakeMove.BurrowDirection;
                                    AddMove(move, snake);
                                }
                                else
                                {
                                    SnakeMove move = new SnakeMove();
                                    move.MoveType = SnakeMoveType.Crawl;
                                    move.TargetAngle = MyHeadTargetAngle;
                                    // The head's own crawl move gets the key equal to its
                                    // SnakeMoveId, so the replay switch below applies it to the
                                    // head in this same frame.
                                    move.Time = time;
                                    AddMove(move, snake);
                                }
                                break;
                            case SnakeMoveType.PrepareSpikeAttack:
                                // With energy, one spike animation per player is created, numbered
                                // from 1. With no players, the attack goes straight to
                                // PostSpikeAttack.
                                if (snake.Energy > 0)
                                {
                                    if (AI.Players.Count > 0)
                                    {
                                        //Spikes will run towards each player. The player will act as a target
                                        for (int i = 0; i < AI.Players.Count; i++)
                                            snake.CreateUndergroundSpikeAnimation(i + 1, AI.Players[i]);
                                        snake.SnakeMoveState.MoveType = SnakeMoveType.RunningSpikeAttack;
                                    }
                                    else
                                        snake.SnakeMoveState.MoveType = SnakeMoveType.PostSpikeAttack;
                                }
                                else if (Settings.IsAIDecider() && CheckNextAttackAvailability())
                                {
                                    snake.SnakeMoveState.MoveType = SnakeMoveType.UnderGround;
                                }
                                break;
                            case SnakeMoveType.PostSpikeAttack:
                                // Returns underground only on the deciding side and, online, once
                                // every connected player is in ReadyPlayerList.
                                if (Settings.IsAIDecider() && CheckNextAttackAvailability())
                                {
                                    snake.SnakeMoveState.MoveType = SnakeMoveType.UnderGround;
                                }
                                break;
                        }
                        break;
                }
            }
            // Every segment, head included, replays the move stored under its SnakeMoveId; if that
            // key is not recorded yet, the segment waits.
            switch (snake.CurrentAction)
            {
                case EnemyActions.Walk:
                case EnemyActions.Idle:
                    SnakeMove move = MyMoveList.Count > 0 ? (MyMoveList.ContainsKey(snake.SnakeMoveId) ? MyMoveList[snake.SnakeMoveId] : null) : null;
                    if (move != null)
                    {
                        // The id before replay, compared below to see whether the tail has moved
                        // past this move.
                        int SnakeMoveId = snake.SnakeMoveId;
                        switch (move.MoveType)
                        {
                            case SnakeMoveType.UnderGround:
                                // A body part passes an underground move once the member ahead of
                                // it has started burrowing out; the head is excluded because it
                                // has no member ahead.
                                if (snake.BodyPart != SnakePart.Head)
                                {
                                    int i = Members.IndexOf(snake);
                                    if (((CNSnakeSprite)Members[i - 1]).SnakeMoveState.MoveType == SnakeMoveType.BurrowOut)
                                        snake.SnakeMoveId++;
                                }
                                break;
                            case SnakeMoveType.BurrowOut:
                                // A segment emerges at the recorded hole only after the member
                                // ahead of it (or the head itself) is crawling, which spaces the
                                // segments out along the path.
                                if (snake.SnakeMoveState.MoveType != SnakeMoveType.BurrowOut)
                                {
                                    int i = Members.IndexOf(snake);
                                    if (((snake.BodyPart == SnakePart.Head) ? snake : ((CNSnakeSprite)Members[i - 1])).SnakeMoveState.MoveType == SnakeMoveType.Crawl)
                                    {
                                        snake.RealPosition = move.BurrowPosition;
                                        // The Z order falls as Y rises, so segments lower on
                                        // screen are drawn over higher ones.
                                        snake.Parent.ReorderChild(snake, General.ZOrderStart - (int)snake.PositionY);
                                        snake.BurrowOut(move.BurrowDirection);
                                        snake.SnakeMoveId++;
                                    }
                                }
                                break;
                            case SnakeMoveType.Crawl:
                                // A crawl move is replayed only while this segment is itself
                                // crawling; otherwise the segment stays on this move.
                                if (snake.SnakeMoveState.MoveType == SnakeMoveType.Crawl)
                                {
                                    CrawlSnakePart(snake, move.TargetAngle, move.Time);
                                    snake.SnakeMoveId++;
                                }
                                break;
                            case SnakeMoveType.BurrowIn:
                                // Skipped if the segment is already burrowing in, so the animation
                                // isn't restarted.
                                if (snake.SnakeMoveState.MoveType != SnakeMoveType.BurrowIn)
                                {
                                    snake.BurrowIn(move.BurrowDirection);
                                    snake.SnakeMoveId++;
                                }
                                break;
                            default:
                                break;
                        }
                        // Only the tail deletes a move, right after replaying it, because no
                        // segment behind it still needs that move.
                        if (snake.BodyPart == SnakePart.Tail && SnakeMoveId < snake.SnakeMoveId)
                            MyMoveList.Remove(SnakeMoveId);
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns the segment's heading toward targetAngle the short way round, by at most
        /// RotateSpeed * time. It then moves the segment MoveSpeed * time along the new heading,
        /// re-sorts its draw order, and shatters any added rock the body touches.
        /// </summary>
        public void CrawlSnakePart(CNSnakeSprite snake, float targetAngle, float time)
        {
            // Short way round: if the two angles are more than 180 apart, the target is shifted by
            // 360. With the current heading at 350 and the target at 10, the target becomes 370,
            // so the heading increases and wraps past 360.
            if (Math.Abs(targetAngle - snake.SnakeMoveState.TargetAngle) > 180)
            {
                if (targetAngle < snake.SnakeMoveState.TargetAngle)
                    targetAngle += 360;
                else
                    targetAngle -= 360;
            }
            if (targetAngle > snake.SnakeMoveState.TargetAngle)
            {
                snake.SnakeMoveState.TargetAngle += time * snake.RotateSpeed;
                // Clamped so the heading never overshoots the target, which lets the exact
                // equality check in UpdateEnemy succeed.
                if (snake.SnakeMoveState.TargetAngle > targetAngle)
                    snake.SnakeMoveState.TargetAngle = targetAngle;
            }
            else if (targetAngle < snake.SnakeMoveState.TargetAngle)
            {
                snake.SnakeMoveState.TargetAngle -= time * snake.RotateSpeed;
                if (snake.SnakeMoveState.TargetAngle < targetAngle)
                    snake.SnakeMoveState.TargetAngle = targetAngle;
            }
            else
                snake.SnakeMoveState.TargetAngle = targetAngle;

            // Wraps the heading back into the range 0 to under 360.
            if (snake.SnakeMoveState.TargetAngle >= 360)
                snake.SnakeMoveState.TargetAngle -= 360;
            else if (snake.SnakeMoveState.TargetAngle < 0)
                snake.SnakeMoveState.TargetAngle += 360;
            // The heading grows clockwise from up, while the rotation is counter-clockwise, so a
            // vector pointing up is turned by 360 minus the heading. A heading of 90 turns (0, d)
            // by 270° and gives (d, 0), which is a step to the right.
            CCPoint Amount = CCPoint.RotateByAngle(new CCPoint(0, snake.MoveSpeed * time), CCPoint.Zero, CCMathHelper.ToRadians(360 - snake.SnakeMoveState.TargetAngle));
            snake.RealPosition += Amount;
            snake.Parent.ReorderChild(snake, General.ZOrderStart - (int)snake.PositionY);
            snake.UpdateDirectionAngleFrame();

            //update every portion to see if the snake has broken and removed any rocks
            for (int i = 0; i < MyLevelLayer.Polygons[PolygonTypes.Border].Count; i++)
            {
                Collision rock = MyLevelLayer.Polygons[PolygonTypes.Border][i];
                if (rock.Id > 0)//must be a rock we added
                {
                    List<List<CCPoint>> bodyPolyList = new List<List<CCPoint>>();
                    bodyPolyList.Add(new List<CCPoint>(rock.Points.ToArray()));
                    if (snake.CheckShapeCollision(snake.Position, CCPoint.Zero, snake.Collision, rock, snake.FlipX, false, snake.GetBodyPolygons(), bodyPolyList))
                    {
                        // The rock id picks its sprite and shadow through the enum names "Rock"
                        // and "RockShadow" followed by the id; Enum.Parse throws if no such member
                        // exists.
                        ItemTags tag = (ItemTags)Enum.Parse(typeof(ItemTags), "Rock" + rock.Id.ToString());
                        ItemTags shadowTag = (ItemTags)Enum.Parse(typeof(ItemTags), "RockShadow" + rock.Id.ToString());
                        CNSprite rockSprite = MyLevelLayer.TaggedItems[tag];
                        CNSprite rockShadow = MyLevelLayer.TaggedItems[shadowTag];
                        // The rock sprite moves from the play area to the ground layer before its
                        // shatter animation plays (frames 0 to 4 at 0.15 s each), and its shadow
                        // is hidden.
                        MyLevelLayer.PlayAreaLayer.RemoveChild(rockSprite, false);
                        MyLevelLayer.GroundLayer.AddChild(rockSprite);
                        CCAnimate animation = General.CreateAnimation("Rock_" + (rock.Id + 2).ToString() + "_Shatter", 0.15f, 0, 4);
                        rockSprite.RunAction(animation);
                        rockShadow.Visible = false;
                        MyLevelLayer.TaggedItems.Remove(tag);
                        MyLevelLayer.TaggedItems.Remove(shadowTag);
                        // Removing the polygon and stepping i back keeps the loop from skipping
                        // the polygon that moves into slot i.
                        MyLevelLayer.Polygons[PolygonTypes.Border].RemoveAt(i);
                        i--;
                        if (Settings.PlaySound)
                            CCSimpleAudioEngine.SharedEngine.PlayEffect("RockExplode1");
                    }
                    bodyPolyList.Clear();
                }
            }
        }

        /// <summary>
        /// Starts an emergence: the head is placed at burrowPoint and begins burrowing out. The
        /// underground delay is reset to a random 0 to 1 s and the crawl time to 0.75 + 0.25 *
        /// DifficultyRatio, so DifficultyRatio 1 gives 1 s. A BurrowOut move is recorded for the
        /// body to follow.
        /// </summary>
        public void BurrowOutSnake(CNSnakeSprite snake, CCPoint burrowPoint, ItemDirections burrowDirection)
        {
            snake.RealPosition = burrowPoint;
            snake.Parent.ReorderChild(snake, General.ZOrderStart - (int)snake.PositionY);
            snake.BurrowOut(burrowDirection);

            MyHeadUndergroundDelay = (float)CCRandom.NextDouble();
            MyHeadCrawlDuration = 0.75f + (0.25f * Settings.DifficultyRatio);
            SnakeMove headMove = new SnakeMove();
            headMove.MoveType = SnakeMoveType.BurrowOut;
            headMove.BurrowPosition = burrowPoint;
            headMove.BurrowDirection = burrowDirection;
            AddMove(headMove, snake);
            // After AddMove the counter already points past the BurrowOut move, so the head skips
            // it and next replays its first crawl move. For example, with the counter at 5, the
            // move is stored as 5 and the head id becomes 6.
            snake.SnakeMoveId = MyMoveCounter;
            MyCurrentSnakeMove = headMove;
            // Emptied so that, online, the next underground cycle waits for every player again.
            ReadyPlayerList.Clear();
        }

        public void AddMove(SnakeMove move, CNSnakeSprite snake)
        {
            // Only the host in online play sends moves, and only burrow-out moves, with their
            // position and direction. Every move is still stored locally under the next counter
            // key.
            if (!Settings.IsLocalPlay() && CNMultiPlayer.IsHost && move.MoveType == SnakeMoveType.BurrowOut)
            {
                snake.MultiplayerData.Add(MPN.AttackItemDirection, (int)move.MoveType);
                if(move.MoveType == SnakeMoveType.BurrowOut)
                {
                snake.MultiplayerData.Add(MPN.ItemPosX, move.BurrowPosition.X);
                snake.MultiplayerData.Add(MPN.ItemPosY, move.BurrowPosition.Y);
                snake.MultiplayerData.Add(MPN.ItemDirection, (int)move.BurrowDirection);
                }
                snake.SendMultiPlayerData(MPN.SnakeMove, true, false);
            }
            MyMoveList.Add(MyMoveCounter, move);
            MyMoveCounter++;
        }

        /// <summary>
        /// Local play always returns true. Online, it returns true only when every key in
        /// CNMultiPlayer.Players is in ReadyPlayerList, and an empty player set also gives true.
        /// </summary>
        private bool CheckNextAttackAvailability()
        {
            if (Settings.IsLocalPlay())
                return true;
            else
            {
                foreach (int playerId in CNMultiPlayer.Players.Keys)
                {
                    if (!ReadyPlayerList.Contains(playerId))
                        return false;
                }
                return true;
            }
        }

        public override void CleanUp()
        {
            // Recorded moves and ready players are dropped before the base cleanup.
            MyMoveList.Clear();
            ReadyPlayerList.Clear();
            base.CleanUp();
        }
    }
}
