/*
 * Runs one game level as a colored layer. The constructor stacks child layers for animation,
 * gameplay, air effects and UI, then schedules Update, which runs every frame. Update advances the
 * AI, the weather and falling-rock effects, the sea scroller and the blossoms, each gated by a
 * state field or a flag, and then drives the camera between scroll points through a small state
 * machine. Other code sets up level content through these shared flags and collections. CleanLevel
 * clears those flags, collections and child nodes again so the same object can host the next
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cocos2D;
using CocosDenshion;
using ExitGames.Client.Photon;

namespace SyteVik
{
    public partial class CNLevel : CCLayerColor
    {
        /// <summary>
        /// Seeded from General.GetRandomSeed when the level is constructed.
        /// </summary>
        private CCFastRandom MyRandom;

        private int MyCurrentPlayerNo;
        
        private CCLayer PGamePlayLayer;
		public CCLayer GamePlayLayer
		{
			get 
            {
                return PGamePlayLayer;
            }
		}

        private CCLayer PAnimationLayer;
        public CCLayer AnimationLayer
        {
            get
            {
                return PAnimationLayer;
            }
        }
		
        /// <summary>
        /// Collision shapes grouped by polygon type; CleanLevel calls Cleanup on every shape before
        /// it empties the lists and the dictionary.
        /// </summary>
        private Dictionary<PolygonTypes , List<Collision>> PPolygons;
        public Dictionary<PolygonTypes, List<Collision>> Polygons 
        { 
             get
             {
                return PPolygons;
             }
        }        
        public CCPoint ScreenSize { get; set; }

        /// <summary>
        /// Waypoints the camera scrolls between, driven by the state machine in Update.
        /// </summary>
        public List<CNScrollPoint> ScrollPoints { get; set; }
        /// <summary>
        /// Starts at -1 (no point reached yet). Update increments it each time the level moves on
        /// to the next point.
        /// </summary>
        public int CurrentScrollPointIndex { get; set; }
        public ScrollPointState CurrentScrollPointState { get; set; }

        private List<ILevelEvents> MyLevelEvents;

        private List<CNLevelLayer> MyLevelLayers;
        private AirLayerStates MyAirState;
        private CNLevelLayer MyAirLayer;
        float MyNextCloudCounter;
        
        private Dictionary<string , CNAnimation> MyAnimations;
        int MySoldierCounter;

        private CNLevelLayer PPlayAreaLayer;
        /// <summary>
        /// Layer in which the player can move.
        /// </summary>
        public CNLevelLayer PlayAreaLayer 
        { 
            get
            {
                return PPlayAreaLayer;
            }
        }

        private CNLevelLayer PGroundLayer;
        /// <summary>
        /// Layer under the PlayAreaLayer. If a player fall from the PlayAreaLayer it will land on this layer.
        /// </summary>
        public CNLevelLayer GroundLayer 
        { 
            get
            {
                return PGroundLayer;
            }
        }
        
        private CCPoint PScrollPosition;
        public CCPoint ScrollPosition
        {
            get
            {
                return PScrollPosition;
            }
            // Every assignment, including the one in the constructor, immediately calls
            // UpdateLayerPositions.
            set
            {
                PScrollPosition = value;
                UpdateLayerPositions();
            }
        }
               
        private CCRect MyLevelRectangle = CCRect.Zero;

        private CCPoint MyAirItemDirection = CCPoint.Zero;

        private CCSprite MyGoSprite;
        public float GoCounter { get; set; }

        private bool HasBackgroundMountainRocks;
        private bool HasPlayAreaMountainRocks;
        private float MyMountainRockBackgroundAreaFallCounter;
        private float MyMountainRockGamePlayAreaFallCounter;
        private List<CCSprite> MyDistantRocks;

        /// <summary>
        /// One-shot request flags; Update checks each of them every frame and calls the matching
        /// Fall...IntoPlayArea method while it is set.
        /// </summary>
        private bool HasPlayAreaFallRockInQue;

        private bool HasPlayAreaFallCaveRockInQue;

        private bool HasCaveLavaRocks;
        private bool HasPlayAreaCaveLavaRocks;
        private float MyCaveLavaAreaFallCounter;
        private float MyCaveLavaGamePlayAreaFallCounter;
        
        private int MyNightEntryShakeSoundId;

        CNParallaxScroller MySeaScroller;
        private float MySeaWaveStartX;
        private float MySeaWaveEndX;
        private const float MySeaWaveWidth = 80;
        private bool MyOctopusShipAttack;

        private int MyBlossomCount;
        private bool HasBlossomFall;

        private int MyPalaceMountainShakeSoundId;
        private bool HasPlayAreaFallPalaceRockInQue;

        private CCSprite MyGameOverLogo;
        private CCSprite MyGameOverGlowLogo;
        private CCTexture2D MyGameOverTexture;
        private CCTexture2D MyGameOverGlowTexture;

        List<string> MyLoadedSounds = new List<string>();
        List<string> MyNewLoadedSounds = new List<string>();

        public string Title { get; set; }
        public CCPoint MapPoint { get; set; }

        private Dictionary<ItemTags , CNSprite> PTaggedItems;
        public Dictionary<ItemTags , CNSprite> TaggedItems { get { return PTaggedItems; } }

        
        private int MySnakeUnderGroundTrailSoundId;

        public bool PauseScroll { get; set; }

        private Dictionary<string , int> MyLoopingSounds;

        /// <summary>
        /// The primary ids start at 1 and the secondary ids at 1000000, so the two sequences only
        /// overlap once the primary counter reaches one million.
        /// </summary>
        public int ItemIdCounter { get; set; }
        public int SecondaryItemIdCounter { get; set; }

        /// <summary>
        /// Set while a shake action runs on the gameplay layer; ShakeScreen ignores new requests
        /// until EndScreenShake clears it.
        /// </summary>
        private bool MyIsShaking;
        public bool ExtraEnemy { get; set; }

        private bool MyHasHighScore;

        protected byte MyMPMessageNo;

        Hashtable MyMPData = new Hashtable();

        private CCLayer PUILayer;
		public CCLayer UILayer
		{
			get {
                return PUILayer; }
		}

        public CNLevel()
        {
            MyRandom = new CCFastRandom((int) General.GetRandomSeed());
            
            PPolygons = new Dictionary<PolygonTypes, List<Collision>>();
            ScrollPoints = new List<CNScrollPoint>();
            MyLevelEvents = new List<ILevelEvents>();
            CurrentScrollPointIndex = -1;
            CurrentScrollPointState = ScrollPointState.Paused;
            MyAnimations = new Dictionary<string, CNAnimation>();
            MyLevelLayers = new List<CNLevelLayer>();
            PTaggedItems = new Dictionary<ItemTags, CNSprite>();
            MyDistantRocks = new List<CCSprite>();
            PauseScroll = false;
            this.Title = string.Empty;
            MyLoopingSounds = new Dictionary<string, int>();
            ItemIdCounter = 1;
            SecondaryItemIdCounter = 1000000;
            GoCounter = 7.5f;
            // True only when the ExtraEnemy setting is on and the game is either a local campaign
            // or an online campaign on the host.
            ExtraEnemy = ((Settings.GameMode == GameModes.LocalCampaign || (Settings.GameMode == GameModes.OnlineCampaign && CNMultiPlayer.IsHost)) && Settings.ExtraEnemy); 
            
            this.InitWithColor(new CCColor4B(49, 96, 42));
            this.AnchorPoint = CCPoint.Zero;
            this.Position = CCPoint.Zero;
            this.ScrollPosition = CCPoint.Zero;
            // The level is scaled by GameAreaScale / ScreenScale, and the UI layer gets the
            // inverse. For example, GameAreaScale 2 and ScreenScale 1 give the level scale 2 and
            // the UI 0.5, so the UI ends up at an overall factor of 1.
            this.Scale = General.GameAreaScale / General.ScreenScale;

            // Children are added in drawing order: animation behind gameplay, the air layer over
            // gameplay, and UI on top.
            PAnimationLayer = new CCLayer();
            AddChild(PAnimationLayer);

            PGamePlayLayer = new CCLayer();
            AddChild(PGamePlayLayer);

            MyAirLayer = new CNLevelLayer();
            AddChild(MyAirLayer);

            PUILayer = new CCLayer();
            PUILayer.AnchorPoint = new CCPoint(0, 0);
            PUILayer.Scale = General.ScreenScale / General.GameAreaScale;
            AddChild(PUILayer);

            // The "go" marker is created once, parented to the UI layer, and kept hidden until
            // something shows it.
            MyGoSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GoMarker_Right.png"));
            MyGoSprite.Visible = false;
            PUILayer.AddChild(MyGoSprite);

            
            // Without this call Update would never run, and neither AI, effects nor scrolling
            // would advance.
            ScheduleUpdate();
        }
        
        /// <summary>
        /// AI runs first, then each effect that is active, and the scroll state machine runs last.
        /// </summary>
        public override void Update(float dt)
        {
            AI.Update(dt);
            switch (MyAirState)
            {
                case AirLayerStates.Cloud:
                    UpdateClouds(dt);
                    break;
                case AirLayerStates.Fog:
                    UpdateFog(dt);
                    break;
                case AirLayerStates.Rain:
                    UpdateRainDrops();
                    break;
            }

            // Rock trails are only updated while at least one distant rock sprite is tracked.
            if (MyDistantRocks.Count > 0)
            {
                UpdateDistantRockTrails();
            }

            if (HasBackgroundMountainRocks || HasPlayAreaMountainRocks)
            {
                UpdateDistantRockFall(dt);
            }

            if (HasCaveLavaRocks || HasPlayAreaCaveLavaRocks)
            {
                UpdateLavaRockFall(dt);
            }

            if (HasPlayAreaFallRockInQue)
            {
                FallDistanceRockIntoPlayArea();
            }

            if (HasPlayAreaFallCaveRockInQue)
            {
                FallCaveRockIntoPlayArea();
            }

            if (MySeaScroller != null)
            {
                MySeaScroller.Update(-dt);
            }

            if (HasBlossomFall)
            {
                UpdateBlossomFalls();
            }
            if (HasPlayAreaFallPalaceRockInQue)
            {
                FallPalaceRockIntoPlayArea();
            }

            // Scrolling moves the camera unless PauseScroll is set. Paused does nothing. InPoint
            // checks whether the level may move on and keeps scrolling in either case.
            switch (CurrentScrollPointState)
            {
                case ScrollPointState.Scrolling:
                    if (!PauseScroll)
                    {
                        UpdateScreenScrolling(dt, true);
                    }
                    break;
                case ScrollPointState.Paused:
                    break;
                case ScrollPointState.InPoint:
                    if (CanMoveToNextCheckPoint())
                    {
                        // This handles the last point. For example, with three scroll points the
                        // last index is 2, so reaching InPoint at index 2 and being allowed to
                        // move completes the level. With no scroll points and the index still at
                        // -1, Count - 1 is also -1, so the level completes straight away.
                        if (CurrentScrollPointIndex == ScrollPoints.Count - 1)
                        {
                            CurrentScrollPointState = ScrollPointState.Paused;
                            RaiseLevelEvent(LevelEventsMethods.LevelCompleted);
                        }
                        else if (CurrentScrollPointState != ScrollPointState.Paused) //if it is not, it might have just finished a level or something
                        {
                            // The next frame runs in Scrolling state toward the new index.
                            CurrentScrollPointIndex = this.CurrentScrollPointIndex + 1;
                            CurrentScrollPointState = ScrollPointState.Scrolling;
                        }
                    }

                    if (!PauseScroll)
                    {
                        UpdateScreenScrolling(dt, true);
                    }
                    break;
            }
        }

        public void ShakeScreen(float duration , float range)
        {
            // Uses the same range on both axes.
            ShakeScreen(duration, range, range);
        }

        public void ShakeScreen(float duration, float rangeX, float rangeY)
        {
            // A request made while a shake is running is dropped, not queued.
            if (!MyIsShaking)
            {
                CNShake Shake = new CNShake(duration, rangeX, rangeY);
                // The sequence runs EndScreenShake only after the shake action finishes, which
                // clears the guard flag.
                CCCallFunc EndShake = new CCCallFunc(EndScreenShake);
                PGamePlayLayer.RunAction(new CCSequence(Shake, EndShake));
                MyIsShaking = true;
            }
        }

        private void EndScreenShake()
        {
            MyIsShaking = false;
        }

        /// <summary>
        /// Tears down everything that belongs to one level so the instance can be filled again.
        /// Sounds go first, then the effect state, collisions, AI, scroll points, animations and
        /// player links, then the child nodes, and last the unused textures and a forced garbage
        /// collection.
        /// </summary>
        public void CleanLevel()
        {
            // Looping effects are only stopped when sound is enabled.
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.StopAllLoopingEffects();
            }
            // Clearing the air state and the effect flags below makes Update skip all weather and
            // rock effects from the next frame on.
            MyAirState = AirLayerStates.None;

            MyAirLayer.RemoveAllChildrenWithCleanup(true);
            MyDistantRocks.Clear();
            HasBackgroundMountainRocks = false;
            HasPlayAreaMountainRocks = false;
            HasPlayAreaFallRockInQue = false;
            HasPlayAreaFallCaveRockInQue = false;
            HasCaveLavaRocks = false;
            HasPlayAreaCaveLavaRocks = false;

            if (MySeaScroller != null)
            {
                MySeaScroller.Dispose();
                MySeaScroller = null;
            }
            MyOctopusShipAttack = false;

            HasBlossomFall = false;
            PTaggedItems.Clear();
            MyLevelLayers.Clear();

            // Only the lists held as values are emptied inside the loop; the dictionary itself is
            // cleared after the loop, so its key collection is not changed while it is being
            // enumerated.
            foreach (PolygonTypes TKey in PPolygons.Keys)
            {
                List<Collision> Collision = PPolygons[TKey];
                foreach (Collision Col in Collision)
                {
                    Col.Cleanup();
                }
                Collision.Clear();
            }
            PPolygons.Clear();

            AI.PathFinding.CleanUp();

            // Each AI member cleans itself up before the shared list is emptied.
            foreach (AIBase Member in AI.Members)
            {
                Member.CleanUp();
            }
            AI.Members.Clear();

            

            foreach (CNScrollPoint ScrollPoint in ScrollPoints)
            {
                // Each point's character list is emptied and its reference set to null before the
                // scroll point list is cleared.
                ScrollPoint.Characters.Clear();
                ScrollPoint.Characters = null;
            }
            ScrollPoints.Clear();

            foreach (CNAnimation Animation in MyAnimations.Values)
            {
                Animation.AnimationFrames.Clear();
                Animation.AnimationFrames = null;
            }
            MyAnimations.Clear();

            // Detaches the players from the level after the AI members and scroll points have been
            // cleared.
            AI.DetachPlayersFromLevel();            

            // The play area and ground layer references are set to null, so code that uses them
            // must not run until a new level assigns them.
            PPlayAreaLayer = null;
            PGroundLayer = null;

            // Actions are stopped before the children are removed. On the gameplay layer this also
            // stops any running shake sequence.
            PAnimationLayer.StopAllActions();
            PAnimationLayer.RemoveAllChildrenWithCleanup(true);

            PGamePlayLayer.StopAllActions();
            PGamePlayLayer.RemoveAllChildrenWithCleanup(true);
                        

            MyLoopingSounds.Clear();

            MyCurrentPlayerNo = 0;
			// Releases textures no longer referenced by any node once the layers have been
			// emptied, and then forces a garbage collection.
			CCTextureCache.SharedTextureCache.RemoveUnusedTextures();  
            GC.Collect();
		}
    }
}
