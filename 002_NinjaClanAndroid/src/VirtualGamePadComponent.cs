/*
 * Turns Android touches into an emulated GamePadState and on-screen controls. Each Update ticks
 * the tutorial actions, builds the layout on first use, and refreshes the per-touch GestureData.
 * It then sets button states from touches on the drawn button rectangles, and a new touch that
 * misses every button takes the left or right stick, depending on its screen half. Ended gestures
 * the pad did not take become TouchPoints for that frame. GetGamePadState packs the latest states,
 * Draw renders the pad and the tutorial thumb in window pixels, and EditMode drags buttons into
 * the customization string that InitTraditionalItems reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace SyteVik
{
    /// <summary>
    /// One record per touch id, kept across frames. StartPosition is where the touch began;
    /// EndPosition and Speed (pixels per millisecond) follow the last frame. DidEnd marks an id
    /// that is no longer reported, and IsRightStick marks the touch that claimed the right stick.
    /// </summary>
    public class GestureData
    {
        public int Id;
        public Vector2 StartPosition = Vector2.Zero;
        public Vector2 EndPosition = Vector2.Zero;
        public bool DidEnd = false;
        public float Speed = 0;
        public bool IsRightStick = false;
    }

    public class VirtualGamePadComponent : DrawableGameComponent
    {
		/// <summary>
		/// GetGamePadState reports the buttons listed here only on the frame they are let go, not
		/// while they are held.
		/// </summary>
		private List<Buttons> PReversePressedButtons = new();
		/// <summary>
		/// Positions of ended taps that the drawn pad did not take; rebuilt on each Update.
		/// </summary>
		private List<CCPoint> PTouchPoints = new();

		List<TouchLocation> MyCurrentTouchList = new List<TouchLocation>();

        List<GestureData> MyGestureList = new List<GestureData>();
        /// <summary>
        /// Ids first seen this frame; only these can claim a stick or start an edit drag.
        /// </summary>
        List<int> MyNewTouchIds = new List<int>();
        /// <summary>
        /// -1 means no touch owns the stick; the right-stick id below works the same way.
        /// </summary>
        int MyLeftStickTouchId = -1;
        int MyRightStickTouchId = -1;
		const float ItemGap = 16;
		GamePadState MyLastGamePadState;
        bool MyLeftStickDownFlag = false;
        Vector2 MyLastLeftStickCenter = Vector2.Zero;
        Vector2 MyFirstLeftStickCenter = Vector2.Zero;
        /// <summary>
        /// Half the side of a corner button, in pixels. It also sets the sizes of the stick base
        /// and knob and the distance for full stick deflection.
        /// </summary>
        float MyCornerButtonRadius = 0;
        /// <summary>
        /// Divides every pad size; it becomes 4 on large displays (see the constructor).
        /// </summary>
        float TouchDivider = 2;
		Viewport MyViewPort;
		Rectangle MyScreenRectangle = Rectangle.Empty;
		/// <summary>
		/// White with an alpha of 32 out of 255, so the pad is drawn faintly.
		/// </summary>
		Microsoft.Xna.Framework.Color MyDrawColor = new Microsoft.Xna.Framework.Color(Microsoft.Xna.Framework.Color.White, 32);
		CCActionManager MyActionManager = new();
		List<CCSprite> MyActionSprites = new();
		VirtualGamePadTutorialTypes MyTutorialType = VirtualGamePadTutorialTypes.WalkScreenLeft;
		Rectangle MySpecialAttackButtonRectangle = Rectangle.Empty;
		Rectangle MyJumpButtonRectangle = Rectangle.Empty;
		Rectangle MyPauseButtonRectangle = Rectangle.Empty;
		Dictionary<Buttons, CCSpriteFrame> MyDefaultButtonFrames = new();
		Dictionary<Buttons, CCSpriteFrame> MyPressedButtonFrames = new();
		Dictionary<Buttons, Rectangle> MyButtonRectangles = new();
		Dictionary<Buttons, ButtonState> MyLastButtonStates = new();
		Dictionary<Buttons, ButtonState> MyButtonStates = new();
		Dictionary<Buttons, Vector2> MyButtonPressedPositions = new();
		Buttons MyCurrentEditButton = Buttons.Start;
		/// <summary>
		/// An Invalid state means no edit drag is in progress.
		/// </summary>
		TouchLocation MyEditTouchLocation = new TouchLocation(-1, TouchLocationState.Invalid, Vector2.Zero);
		Vector2 MyEditTouchButtonDifference = Vector2.Zero;
		/// <summary>
		/// Holds button positions only, as "Button=x,y" entries joined by '|', with x and y as
		/// fractions of the screen width and height.
		/// </summary>
		string MyCustomizationData = string.Empty;

		public VirtualGamePadComponent(Game game) : base(game)
		{
			GamePadEnabled = false;
			GamePadVisible = true;
			OppositeDirection = false;
			GamePadSingleButton = Buttons.X;
			DrawScale = General.ScreenScale;
			IsTutorialAnimationRunning = false;
			ActionItemsVisible = true;
			TraditionalGamePad = true;
			TraditionalDrawScale = General.ScreenScale;
			GamePadScale = 6;
			FixedStick = false;
			EditMode = false;
			TraditionalGamePadBasicLayout = true;
			MyScreenRectangle = Rectangle.Empty;

			DisplayMetrics displayMetrics = new DisplayMetrics();
			SlashYourWay.MainActivity.Instance.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
			// Example: 1080x2340 pixels at 400 dpi is 2.7 by 5.85 inches, a diagonal of about
			// 6.44, so TouchDivider stays 2.
			float yInches = displayMetrics.HeightPixels / displayMetrics.Ydpi;
			float xInches = displayMetrics.WidthPixels / displayMetrics.Xdpi;
			var diagonalInches = Math.Sqrt((xInches * xInches) + (yInches * yInches));
			if (diagonalInches >= 6.5)
			{
				TouchDivider = 4;
			}

		}

		public List<Buttons> ReversePressedButtons
		{
			get
			{
				return PReversePressedButtons;
			}
		}

		public bool GamePadEnabled
		{
			get
			{
				return PGamePadEnabled;
			}
			set
			{
				// Enabling drops the tracked touches and gestures, so fingers that are already
				// down come back on the next Update as new touches.
				PGamePadEnabled = value;
				if (PGamePadEnabled)
				{
					ClearTouches();
				}
			}
		}
		bool PGamePadEnabled;

		// Whether the drawn pad's stick sets its player's walk now: while a finger holds it, and once after the finger lets go,
		// to stop the walk (not on BridgeRunner's bridge: the run is the mini-game's, the stick only slides).
		public bool UseLeftStick()
		{
			bool used = MyLeftStickTouchId != -1 || MyLeftStickLetGo;
			MyLeftStickLetGo = false;
			return used && TraditionalGamePad && General.GameType != GameType.BridgeRunner;
		}
		/// <summary>
		/// Set by UpdateButtonStates when the stick's finger goes away, and cleared by the next
		/// UseLeftStick call.
		/// </summary>
		bool MyLeftStickLetGo;

		public bool GamePadVisible { get; set; }

		public float DrawScale { get; set; }

		public float TraditionalDrawScale { get; set; }

		public bool OppositeDirection { get; set; }

		public Buttons GamePadSingleButton { get; set; }

		public bool UpdateBaseAcceleration { get; set; }

		public bool IsTutorialAnimationRunning { get; set; }

		public bool ActionItemsVisible { get; set; }

		public bool TraditionalGamePad { get; set; }

		public bool TraditionalGamePadBasicLayout { get; set; }

		public int GamePadScale { get; set; }

		public bool FixedStick { get; set; }

		public bool EditMode { get; set; }

		public List<CCPoint> TouchPoints
		{
			get
			{
				return PTouchPoints;
			}
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
			// An empty MyScreenRectangle means InitTraditionalItems has not built the layout yet,
			// so the frame and rectangle dictionaries are still empty.
			if (TraditionalGamePad && GamePadVisible && ((GamePadEnabled && ActionItemsVisible) || EditMode) && !MyScreenRectangle.IsEmpty)
			{
				Viewport previousViewport = CCDrawManager.GraphicsDevice.Viewport;
				// Switches to a full-window viewport so the pixel rectangles land on screen; the
				// previous viewport is restored after End.
				CCDrawManager.GraphicsDevice.Viewport = MyViewPort;
				CCDrawManager.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, null);
				foreach (KeyValuePair<Buttons, Rectangle> pair in MyButtonRectangles)
				{
					CCSpriteFrame frame = MyButtonStates[pair.Key] == ButtonState.Pressed ? MyPressedButtonFrames[pair.Key] : MyDefaultButtonFrames[pair.Key];
					CCDrawManager.spriteBatch.Draw(frame.Texture.XNATexture, pair.Value, CCRectToRectangle(frame.RectInPixels), MyDrawColor);
				}
				// While the stick is held, its base sits where the finger landed (or at the
				// default centre with FixedStick); otherwise it sits at the default centre.
				Vector2 stickCenter = MyLeftStickDownFlag ? MyLastLeftStickCenter : MyFirstLeftStickCenter;
				// The stick direction has y up, so y is flipped back for drawing. The base is 4
				// radii wide and the knob moves up to 2 radii, so full deflection puts the knob's
				// centre on the base's edge.
				Vector2 stickKnob = stickCenter + GetStickDirection(MyLeftStickTouchId, stickCenter) * new Vector2(1, -1) * MyCornerButtonRadius * 2;
				CCDrawManager.spriteBatch.Draw(MyDefaultButtonFrames[Buttons.LeftStick].Texture.XNATexture, CreateCenteredRectangle(stickCenter, MyCornerButtonRadius * 4),
					CCRectToRectangle(MyDefaultButtonFrames[Buttons.LeftStick].RectInPixels), MyDrawColor);
				CCDrawManager.spriteBatch.Draw(MyPressedButtonFrames[Buttons.LeftStick].Texture.XNATexture, CreateCenteredRectangle(stickKnob, MyCornerButtonRadius * 2),
					CCRectToRectangle(MyPressedButtonFrames[Buttons.LeftStick].RectInPixels), MyDrawColor);
				CCDrawManager.spriteBatch.End();
				CCDrawManager.GraphicsDevice.Viewport = previousViewport;
			}
			if (MyActionSprites.Count > 0)
			{
				Viewport previousViewport = CCDrawManager.GraphicsDevice.Viewport;
				CCDrawManager.GraphicsDevice.Viewport = MyViewPort;
				CCDrawManager.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null, null);
				foreach (CCSprite sprite in MyActionSprites)
				{
					// Each sprite's size is its frame size times Scale and DrawScale. The
					// rectangle is shifted so the anchor point lands on the sprite's position, and
					// an Opacity of 0 to 255 becomes a colour multiplier.
					int width = (int)(sprite.DisplayFrame.OriginalSizeInPixels.Width * sprite.Scale * DrawScale);
					int height = (int)(sprite.DisplayFrame.OriginalSizeInPixels.Height * sprite.Scale * DrawScale);
					CCDrawManager.spriteBatch.Draw(sprite.Texture.XNATexture, new Rectangle((int)sprite.PositionX - (int)(width * sprite.AnchorPoint.X), (int)sprite.PositionY - (int)(height * sprite.AnchorPoint.Y), width, height),
						CCRectToRectangle(sprite.DisplayFrame.RectInPixels), Microsoft.Xna.Framework.Color.White * (sprite.Opacity / 255f), sprite.Rotation, new Vector2(sprite.AnchorPoint.X, sprite.AnchorPoint.Y), sprite.FlipX ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
				}
				CCDrawManager.spriteBatch.End();
				CCDrawManager.GraphicsDevice.Viewport = previousViewport;
			}
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// The tutorial sprites' actions advance here, using the frame's elapsed seconds.
			MyActionManager.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
			if (MyScreenRectangle.IsEmpty)
			{
				// The layout is built lazily on the first Update; any later rebuild needs an
				// explicit InitTraditionalItems call.
				InitTraditionalItems();
			}
			// The order matters: gestures must be refreshed before the button states, which read
			// MyNewTouchIds and the gesture list, and ended gestures are removed only after both
			// steps.
			UpdateSwipeGestures(gameTime);
			UpdateButtonStates();
			PTouchPoints.Clear();
			// Ended gestures become tap points unless the pad took them, and are then dropped.
			// IsRightStick must still be readable for that check, which is why removal comes after
			// it.
			for (int i = 0; i < MyGestureList.Count; i++)
			{
				GestureData gestureData = MyGestureList[i];
				if (gestureData.DidEnd)
				{
					if (!IsTraditionalPadTouch(gestureData))
					{
						PTouchPoints.Add(new CCPoint(gestureData.EndPosition));
					}
					MyGestureList.RemoveAt(i);
					i--;
				}
			}
		}

		void UpdateSwipeGestures(GameTime time)
		{
			MyCurrentTouchList = GetTouches();
			MyNewTouchIds.Clear();
			foreach (GestureData gestureData in MyGestureList)
			{
				bool flag = false;
				foreach (TouchLocation touchLocation in MyCurrentTouchList)
				{
					TouchLocation modifiedTouch = GetModifiedTouch(touchLocation);
					if (modifiedTouch.Id == gestureData.Id)
					{
						// Speed is the distance moved this frame divided by the frame's
						// milliseconds: 30 pixels in 16 ms gives 1.875.
						gestureData.Speed = (modifiedTouch.Position - gestureData.EndPosition).Length() / time.ElapsedGameTime.Milliseconds;
						gestureData.EndPosition = new Vector2(modifiedTouch.Position.X, modifiedTouch.Position.Y);
						flag = true;
						break;
					}
				}
				// A touch reported as Released still counts as present, so a gesture ends on the
				// first frame its id is missing from the list.
				gestureData.DidEnd = !flag;
			}
			foreach (TouchLocation touchLocation in MyCurrentTouchList)
			{
				TouchLocation modifiedTouch = GetModifiedTouch(touchLocation);
				bool flag = false;
				foreach (GestureData existingGesture in MyGestureList)
				{
					if (existingGesture.Id == modifiedTouch.Id)
					{
						flag = true;
						break;
					}
				}
				// An id that is not yet tracked starts a new gesture, with its start and end both
				// at the touch position.
				if (!flag)
				{
					GestureData gestureData2 = new GestureData();
					gestureData2.Id = modifiedTouch.Id;
					gestureData2.StartPosition = new Vector2(modifiedTouch.Position.X, modifiedTouch.Position.Y);
					gestureData2.EndPosition = gestureData2.StartPosition;
					MyGestureList.Add(gestureData2);
					MyNewTouchIds.Add(modifiedTouch.Id);
				}
			}
			// Any ended gesture dismisses a walk or attack hint. The left-walk hint is followed by
			// the right-walk hint after 0.75 seconds; the other hints just stop.
			if (IsTutorialAnimationRunning)
			{
				switch (MyTutorialType)
				{
					case VirtualGamePadTutorialTypes.WalkScreenLeft:
					case VirtualGamePadTutorialTypes.WalkScreenRight:
					case VirtualGamePadTutorialTypes.AttackToEnemy:
						for (int i = 0; i < MyGestureList.Count; i++)
						{
							if (MyGestureList[i].DidEnd)
							{
								StopActiveTutorialAnimation();
								if (MyTutorialType != VirtualGamePadTutorialTypes.WalkScreenLeft)
								{
									break;
								}
								ShowTutorialAnimation(VirtualGamePadTutorialTypes.WalkScreenRight, 0.75f);
								return;
							}
						}
						break;
					default:
						return;
				}
			}
		}

		public void ShowTutorialAnimation(VirtualGamePadTutorialTypes tutorialType, float initialDelay = 0)
		{
			DisplayMetrics displayMetrics = new DisplayMetrics();
			SlashYourWay.MainActivity.Instance.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
			// Positions are in window pixels with y pointing down, matching Draw.
			MyViewPort = new Viewport(new Rectangle(0, 0, displayMetrics.WidthPixels, displayMetrics.HeightPixels));
			MyTutorialType = tutorialType;
			CCSprite tapThumbSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Thumb_Default.png"));
			tapThumbSprite.Opacity = 0;
			CCFadeTo ccFadeTo = new CCFadeTo(1f, 255);
			switch (tutorialType)
			{
				case VirtualGamePadTutorialTypes.WalkScreenLeft:
					tapThumbSprite.FlipX = true;
					tapThumbSprite.AnchorPoint = new CCPoint(1, 0);
					// Example with a window 1080 pixels high: the thumb starts at y 540 + 360 =
					// 900, and the slide of a third of the height brings it to 540.
					tapThumbSprite.Position = new CCPoint(MyViewPort.Bounds.Left + (MyViewPort.Width / 4),
						MyViewPort.Bounds.Top + (MyViewPort.Bounds.Height / 2) + (MyViewPort.Bounds.Height / 3));
					break;
				case VirtualGamePadTutorialTypes.WalkScreenRight:
					tapThumbSprite.FlipX = false;
					tapThumbSprite.AnchorPoint = new CCPoint(0, 0);
					tapThumbSprite.Position = new CCPoint(MyViewPort.Bounds.Right - (MyViewPort.Width / 4),
						MyViewPort.Bounds.Top + ((MyViewPort.Bounds.Height * 3) / 4) + (MyViewPort.Bounds.Height / 3));
					break;
				case VirtualGamePadTutorialTypes.AttackToEnemy:
				{
					CNEnemySpriteBase lastSpawnedEnemy = null;
					// Expects at least one EnemyAIBase that has a member, and takes the last
					// member of the first such AI.
					foreach (AIBase member in AI.Members)
					{
						if (member is EnemyAIBase && member.Members.Count > 0)
						{
							lastSpawnedEnemy = (CNEnemySpriteBase)member.Members[member.Members.Count - 1];
							break;
						}
					}
					var ourLevelRect = lastSpawnedEnemy.LevelLayer.GetVisibleScreenRect();
					bool isLeftSide = lastSpawnedEnemy.RealPosition.X < ourLevelRect.MidX;

					tapThumbSprite.FlipX = isLeftSide;
					tapThumbSprite.AnchorPoint = new CCPoint(isLeftSide ? 1 : 0, 0);
					// Converts the enemy's level position to window pixels. x is measured from the
					// left of the visible rect; y is flipped from up to down at half the
					// bounding-box height above the enemy. A third of the window height is added
					// so the slide ends at the enemy.
					tapThumbSprite.Position = new CCPoint((lastSpawnedEnemy.RealPosition.X - ourLevelRect.MinX) * (CCDirector.SharedDirector.WinSize.Width / General.GameAreaSize.Width),
						(General.GameAreaSize.Height - ((lastSpawnedEnemy.RealPosition.Y + (lastSpawnedEnemy.BoundingBox.Size.Height / 2)) - ourLevelRect.MinY))
							* (CCDirector.SharedDirector.WinSize.Height / General.GameAreaSize.Height) + MyViewPort.Bounds.Height / 3);
					break;
				}
			}
			CCDelayTime delay = new CCDelayTime(initialDelay);
			CNEaseSineOut ccTapThumbAction = new CNEaseSineOut(new CCMoveBy(1f, new CCPoint(0, -MyViewPort.Bounds.Height / 3)));
			CCCallFuncN ccTapThumbPressAction = new CCCallFuncN(TapThumbAction);
			var ccActionDelay = new CCDelayTime(0.75f);
			var ccActionFadeOut = new CCFadeTo(0.5f, 0);
			var ccResetTapAction = new CCCallFuncN(ResetTapThumbAction);
			// The delay runs once. After that, each 2.25-second loop fades the thumb in while
			// sliding it up, presses, waits 0.75 s, fades out and resets.
			var tapSequence = new CCSequence(
				delay, new CCRepeatForever(
					new CCSequence(
						new CCSpawn(ccFadeTo, ccTapThumbAction), ccTapThumbPressAction, ccActionDelay, ccActionFadeOut, ccResetTapAction
						)
					)
				);
			// Passing false starts the action unpaused.
			MyActionManager.AddAction(tapSequence, tapThumbSprite, false);
			MyActionSprites.Add(tapThumbSprite);
			IsTutorialAnimationRunning = true;
		}

		public void StopActiveTutorialAnimation()
		{
			StopActiveTutorialAnimation(-1);
		}

		public void StopActiveTutorialAnimation(int animationId = -1)
		{
			int stopped = 0;
			foreach (CCSprite sprite in MyActionSprites)
			{
				// Tag -99 marks a sprite as fading out, so a later call for a different id still
				// counts it as stopped.
				if (animationId == -1 || sprite.Tag == animationId)
				{
					CCFadeTo ccFadeOut = new CCFadeTo(0.5f, 0);
					CCCallFuncN ccRemoveAction = new CCCallFuncN(RemoveSpriteAction);
					MyActionManager.AddAction(new CCSequence(ccFadeOut, ccRemoveAction), sprite, false);
					sprite.Tag = -99;
					stopped++;
				}
				else if (sprite.Tag == -99)
				{
					stopped++;
				}
			}
			// The flag stays true only while some sprite was neither matched by this call nor
			// already marked -99.
			IsTutorialAnimationRunning = !(stopped == MyActionSprites.Count);
		}

		private void RemoveSpriteAction(CCNode item)
		{
			// Removing all actions also ends the sprite's repeating tap loop.
			MyActionManager.RemoveAllActionsFromTarget(item);
			MyActionSprites.Remove((CCSprite)item);
			item.Cleanup();
			return;
		}

		void TapThumbAction(CCNode item)
		{
			CCSprite thumbSprite = (CCSprite)item;
			thumbSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Thumb_Pressed.png");
			CCSprite tapThumbPressSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("ThumbPress_0.png"));
			tapThumbPressSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
			// The press burst sits ItemGap·DrawScale away from the thumb on each axis, to the left
			// when the thumb is flipped. Inserting it at index 0 means it is drawn first, so it
			// appears under the thumb.
			tapThumbPressSprite.Position = item.Position + new CCPoint(ItemGap * DrawScale * (thumbSprite.FlipX ? -1 : 1), ItemGap * DrawScale);
			MyActionSprites.Insert(0, tapThumbPressSprite);
			CCAnimate ccAnimate = General.CreateAnimation("ThumbPress", 0.1f, 0, 4);
			var ccRemoveAction = new CCCallFuncN(RemoveSpriteAction);
			MyActionManager.AddAction(new CCSequence(ccAnimate, ccRemoveAction), tapThumbPressSprite, false);
			return;
		}

		void ResetTapThumbAction(CCNode item)
		{
			// Undoes the upward slide so each loop starts from the same spot; by this point the
			// sprite has already faded to an opacity of 0.
			item.PositionY += MyViewPort.Bounds.Height / 3;
			((CCSprite)item).DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Thumb_Default.png");
			return;
		}

		public void ClearTouches()
		{
			MyCurrentTouchList.Clear();
			MyGestureList.Clear();
		}

		TouchLocation GetModifiedTouch(TouchLocation touch)
		{
			// Sits between the raw touches and the gesture and button loops, and returns each
			// touch unchanged.
			return touch;
		}

		public void InitTraditionalItems(bool scaleChanged = false)
		{
			DisplayMetrics displayMetrics = new DisplayMetrics();
			SlashYourWay.MainActivity.Instance.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
			MyScreenRectangle = new Rectangle(0, 0, displayMetrics.WidthPixels, displayMetrics.HeightPixels);
			MyViewPort = new Viewport(MyScreenRectangle);
			// Example with a TraditionalDrawScale of 2, a GamePadScale of 6 and a TouchDivider of
			// 2: the radius is 16·2·6/4 = 48 pixels and the gap is 16 pixels.
			MyCornerButtonRadius = ItemGap * TraditionalDrawScale * GamePadScale / (2 * TouchDivider);
			float gap = ItemGap * TraditionalDrawScale / TouchDivider;
			// The centre of the bottom-right button; on a 1920x1080 screen with the numbers above,
			// that is (1856, 1016).
			Vector2 corner = new Vector2(MyScreenRectangle.Width - gap - MyCornerButtonRadius, MyScreenRectangle.Height - gap - MyCornerButtonRadius);
			// The stick's default centre is a gap plus a diameter in from the stick-side edge, and
			// one radius above the bottom button row. In the example that is (112, 968), or x 1808
			// when mirrored.
			MyFirstLeftStickCenter = new Vector2(OppositeDirection ? MyScreenRectangle.Width - gap - MyCornerButtonRadius * 2 : gap + MyCornerButtonRadius * 2, corner.Y - MyCornerButtonRadius);

			MyButtonRectangles.Clear();
			// The grid steps by a diameter plus the gap, 112 pixels in the example. A sits at the
			// corner, X to its left, B above it, and LeftShoulder two rows up; x is mirrored when
			// OppositeDirection is set.
			MyButtonRectangles[Buttons.A] = CreateButtonRectangle(corner, gap, 0, 0);
			MyButtonRectangles[Buttons.X] = CreateButtonRectangle(corner, gap, 1, 0);
			MyButtonRectangles[Buttons.B] = CreateButtonRectangle(corner, gap, 0, 1);
			MyButtonRectangles[Buttons.LeftShoulder] = CreateButtonRectangle(corner, gap, 0, 2);
			// The pause button is half the size of the others and sits at the top centre.
			MyButtonRectangles[Buttons.Start] = CreateCenteredRectangle(new Vector2(MyScreenRectangle.Center.X, gap + MyCornerButtonRadius / 2), MyCornerButtonRadius);
			if (!TraditionalGamePadBasicLayout)
			{
				MyButtonRectangles[Buttons.Y] = CreateButtonRectangle(corner, gap, 1, 1);
				MyButtonRectangles[Buttons.RightShoulder] = CreateButtonRectangle(corner, gap, 2, 0);
			}
			// Saved positions are screen fractions. They replace the grid spot only for buttons in
			// the current layout, and each button keeps its computed size.
			foreach (KeyValuePair<Buttons, Vector2> pair in GetButtonPositions(MyCustomizationData))
			{
				if (MyButtonRectangles.ContainsKey(pair.Key))
				{
					MyButtonRectangles[pair.Key] = CreateCenteredRectangle(pair.Value * new Vector2(MyScreenRectangle.Width, MyScreenRectangle.Height), MyButtonRectangles[pair.Key].Width);
				}
			}
			MyJumpButtonRectangle = MyButtonRectangles[Buttons.A];
			MySpecialAttackButtonRectangle = MyButtonRectangles[Buttons.LeftShoulder];
			MyPauseButtonRectangle = MyButtonRectangles[Buttons.Start];

			// LeftStick gets frames but no entry in the state dictionaries. States are added only
			// for new buttons, so a rebuild keeps existing pressed states.
			foreach (Buttons button in MyButtonRectangles.Keys.Append(Buttons.LeftStick))
			{
				MyDefaultButtonFrames[button] = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("VirtualGamePad_" + button + ".png");
				MyPressedButtonFrames[button] = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("VirtualGamePad_" + button + "_Pressed.png");
				if (button != Buttons.LeftStick && !MyButtonStates.ContainsKey(button))
				{
					MyButtonStates[button] = ButtonState.Released;
					MyLastButtonStates[button] = ButtonState.Released;
				}
			}

			// A rebuild from SetCustomizationData passes true, and so keeps a stick that is being
			// held.
			if (!scaleChanged)
			{
				MyLeftStickTouchId = -1;
				MyLeftStickDownFlag = false;
				MyLastLeftStickCenter = MyFirstLeftStickCenter;
			}
		}

		public GamePadState GetGamePadState()
		{
			// When disabled or editing, the result is the default state: no buttons pressed and
			// both sticks centred.
			if (!GamePadEnabled || EditMode)
			{
				MyLastGamePadState = default(GamePadState);
				return MyLastGamePadState;
			}

			Buttons buttons = 0;
			foreach (KeyValuePair<Buttons, ButtonState> pair in MyButtonStates)
			{
				ButtonState lastState;
				// A missing last state reads as Released, which is the enum's default.
				MyLastButtonStates.TryGetValue(pair.Key, out lastState);
				// Reverse buttons count on the release edge: a press seen over three frames as
				// Pressed, Pressed, Released reports the button only on the third frame.
				if (PReversePressedButtons.Contains(pair.Key) ? (lastState == ButtonState.Pressed && pair.Value == ButtonState.Released) : pair.Value == ButtonState.Pressed)
				{
					buttons |= pair.Key;
				}
			}
			GestureData rightStickGesture = MyGestureList.Find(gesture => gesture.Id == MyRightStickTouchId);
			// The left stick is measured from where its finger landed, and the right stick from
			// its gesture's start position.
			Vector2 rightStick = rightStickGesture == null ? Vector2.Zero : GetStickDirection(MyRightStickTouchId, rightStickGesture.StartPosition);
			MyLastGamePadState = new GamePadState(new GamePadThumbSticks(GetStickDirection(MyLeftStickTouchId, MyLastLeftStickCenter), rightStick), new GamePadTriggers(), new GamePadButtons(buttons), new GamePadDPad());
			return MyLastGamePadState;
		}

		public string GetCustomizationData()
		{
			// Example output: "Scale=6|FixedStick=False|A=0.5,0.9".
			string data = "Scale=" + Convert.ToString(GamePadScale, System.Globalization.CultureInfo.InvariantCulture) + "|FixedStick=" + Convert.ToString(FixedStick, System.Globalization.CultureInfo.InvariantCulture);
			return MyCustomizationData == string.Empty ? data : data + "|" + MyCustomizationData;
		}

		public void SetCustomizationData(string data)
		{
			// Only Scale and FixedStick are read here; other keys are skipped, and an empty string
			// changes neither value.
			foreach (string pair in data.Split('|'))
			{
				string[] detail = pair.Split('=');
				switch (detail[0])
				{
					case "Scale":
						GamePadScale = Convert.ToInt32(detail[1], System.Globalization.CultureInfo.InvariantCulture);
						break;
					case "FixedStick":
						FixedStick = Convert.ToBoolean(detail[1], System.Globalization.CultureInfo.InvariantCulture);
						break;
				}
			}
			// Button positions are parsed and written back in a single form. A button given twice
			// keeps its last position, which is how the entry appended by UpdateEditMode replaces
			// the old one.
			MyCustomizationData = string.Join("|", GetButtonPositions(data).Select(pair => pair.Key + "=" + Convert.ToString(pair.Value.X, System.Globalization.CultureInfo.InvariantCulture)
				+ "," + Convert.ToString(pair.Value.Y, System.Globalization.CultureInfo.InvariantCulture)));
			InitTraditionalItems(true);
		}

		// The touches of this frame, in window pixels (y down).
		protected virtual List<TouchLocation> GetTouches()
		{
			return TouchPanel.GetState().ToList();
		}

		void UpdateButtonStates()
		{
			// Every frame first copies the button states to the last states and then releases all
			// buttons, so a button is pressed only while a touch is on it in this frame.
			foreach (Buttons button in MyButtonStates.Keys.ToList())
			{
				MyLastButtonStates[button] = MyButtonStates[button];
				MyButtonStates[button] = ButtonState.Released;
			}
			MyButtonPressedPositions.Clear();
			// A stick's owner is dropped once its touch is gone or is reported Released.
			bool leftStickHeld = MyCurrentTouchList.Any(touch => touch.Id == MyLeftStickTouchId && touch.State != TouchLocationState.Released);
			MyLeftStickLetGo |= MyLeftStickTouchId != -1 && !leftStickHeld;
			if (!leftStickHeld)
			{
				MyLeftStickTouchId = -1;
				MyLeftStickDownFlag = false;
			}
			if (!MyCurrentTouchList.Any(touch => touch.Id == MyRightStickTouchId && touch.State != TouchLocationState.Released))
			{
				MyRightStickTouchId = -1;
			}
			if (EditMode)
			{
				UpdateEditMode();
				return;
			}

			foreach (TouchLocation touchLocation in MyCurrentTouchList)
			{
				TouchLocation modifiedTouch = GetModifiedTouch(touchLocation);
				// Touches that own a stick never press buttons.
				if (modifiedTouch.State == TouchLocationState.Released || modifiedTouch.Id == MyLeftStickTouchId || modifiedTouch.Id == MyRightStickTouchId)
				{
					continue;
				}
				// Without the drawn pad (mini-games) the stick's half of the screen is A and the other half the single button.
				bool stickSide = IsStickSide(modifiedTouch.Position);
				Buttons button = stickSide ? Buttons.A : GamePadSingleButton;
				// With the pad shown, a touch presses only the drawn button under it, which
				// TryGetTouchedButton writes into button; a touch that misses presses nothing.
				bool pressed = !GamePadVisible || (TraditionalGamePad && TryGetTouchedButton(modifiedTouch.Position, out button));
				if (pressed)
				{
					MyButtonStates[button] = ButtonState.Pressed;
					MyButtonPressedPositions[button] = modifiedTouch.Position;
				}
				// A touch can claim a stick only on its first frame, and only if it missed every
				// button; when the pad is hidden, the touch both presses a button and claims a
				// stick.
				if ((!pressed || !GamePadVisible) && MyNewTouchIds.Contains(modifiedTouch.Id))
				{
					if (stickSide && MyLeftStickTouchId == -1)
					{
						MyLeftStickTouchId = modifiedTouch.Id;
						MyLeftStickDownFlag = true;
						// With FixedStick, the stick is measured from its default centre instead
						// of from the touch point.
						MyLastLeftStickCenter = FixedStick ? MyFirstLeftStickCenter : modifiedTouch.Position;
					}
					else if (!stickSide && MyRightStickTouchId == -1)
					{
						MyRightStickTouchId = modifiedTouch.Id;
						// Find always succeeds here, because UpdateSwipeGestures added a gesture
						// for each new id this frame. The mark keeps the ended touch out of
						// TouchPoints.
						MyGestureList.Find(gesture => gesture.Id == modifiedTouch.Id).IsRightStick = true;
					}
				}
			}
		}

		// Customizing: a touch on a button drags it; where it is let go is kept in the customization data.
		void UpdateEditMode()
		{
			if (MyEditTouchLocation.State == TouchLocationState.Invalid)
			{
				foreach (TouchLocation touchLocation in MyCurrentTouchList)
				{
					Buttons button;
					// A drag can start only on a touch's first frame. The offset to the button's
					// centre stops the button from jumping to the finger.
					if (MyNewTouchIds.Contains(touchLocation.Id) && TryGetTouchedButton(touchLocation.Position, out button))
					{
						MyCurrentEditButton = button;
						MyEditTouchLocation = touchLocation;
						MyEditTouchButtonDifference = MyButtonRectangles[button].Center.ToVector2() - touchLocation.Position;
						break;
					}
				}
			}
			else if (MyCurrentTouchList.Any(touch => touch.Id == MyEditTouchLocation.Id && touch.State != TouchLocationState.Released))
			{
				MyEditTouchLocation = MyCurrentTouchList.First(touch => touch.Id == MyEditTouchLocation.Id);
				// The centre is clamped to the screen, so a button can be dragged half off an edge
				// but no further.
				Vector2 center = Vector2.Clamp(MyEditTouchLocation.Position + MyEditTouchButtonDifference, Vector2.Zero, new Vector2(MyScreenRectangle.Width, MyScreenRectangle.Height));
				MyButtonRectangles[MyCurrentEditButton] = CreateCenteredRectangle(center, MyButtonRectangles[MyCurrentEditButton].Width);
			}
			else
			{
				// Example: a centre at (960, 540) on a 1920x1080 screen is saved as A=0.5,0.5, and
				// SetCustomizationData then rebuilds the layout.
				Vector2 position = MyButtonRectangles[MyCurrentEditButton].Center.ToVector2() / new Vector2(MyScreenRectangle.Width, MyScreenRectangle.Height);
				MyEditTouchLocation = new TouchLocation(-1, TouchLocationState.Invalid, Vector2.Zero);
				SetCustomizationData(GetCustomizationData() + "|" + MyCurrentEditButton + "=" + Convert.ToString(position.X, System.Globalization.CultureInfo.InvariantCulture)
					+ "," + Convert.ToString(position.Y, System.Globalization.CultureInfo.InvariantCulture));
			}
			if (MyEditTouchLocation.State != TouchLocationState.Invalid)
			{
				// The button being dragged is drawn as pressed.
				MyButtonStates[MyCurrentEditButton] = ButtonState.Pressed;
			}
		}

		bool IsStickSide(Vector2 position)
		{
			// Example on a screen 1920 pixels wide: x 500 is on the stick side, unless
			// OppositeDirection is set, which swaps the halves.
			return (position.X < MyScreenRectangle.Center.X) != OppositeDirection;
		}

		// Touches the drawn pad takes for itself are not taps for TouchPlayerAI.
		bool IsTraditionalPadTouch(GestureData gesture)
		{
			Buttons button;
			// The check uses where the gesture began: any touch that started on the stick half
			// counts, whether or not it claimed the stick.
			return GamePadEnabled && GamePadVisible && TraditionalGamePad && (IsStickSide(gesture.StartPosition) || gesture.IsRightStick || TryGetTouchedButton(gesture.StartPosition, out button));
		}

		bool TryGetTouchedButton(Vector2 position, out Buttons button)
		{
			// The first rectangle that contains the point wins; on a miss, the output is
			// GamePadSingleButton.
			foreach (KeyValuePair<Buttons, Rectangle> pair in MyButtonRectangles)
			{
				if (pair.Value.Contains(position))
				{
					button = pair.Key;
					return true;
				}
			}
			button = GamePadSingleButton;
			return false;
		}

		// The stick's direction (y up, length at most 1) for the touch with this id, relative to the centre.
		Vector2 GetStickDirection(int touchId, Vector2 center)
		{
			foreach (TouchLocation touchLocation in MyCurrentTouchList)
			{
				if (touchLocation.Id == touchId && touchId != -1)
				{
					// Example with a radius of 48: full deflection is 96 pixels. A touch 48 pixels
					// right and 48 above gives (0.5, 0.5); one 150 pixels right is cut to (1, 0);
					// one 10 pixels right falls inside the 0.2 dead zone and gives zero.
					Vector2 direction = (touchLocation.Position - center) / (MyCornerButtonRadius * 2);
					direction.Y = -direction.Y;
					if (direction.Length() > 1)
					{
						direction.Normalize();
					}
					return direction.Length() < 0.2f ? Vector2.Zero : direction;
				}
			}
			return Vector2.Zero;
		}

		Dictionary<Buttons, Vector2> GetButtonPositions(string data)
		{
			Dictionary<Buttons, Vector2> positions = new();
			foreach (string pair in data.Split('|'))
			{
				string[] detail = pair.Split('=');
				Buttons button;
				// An entry needs exactly one '=', a comma in its value, and a Buttons name, so
				// entries such as Scale=6 are skipped. A value that is not a number makes
				// Convert.ToSingle throw.
				if (detail.Length == 2 && detail[1].Contains(',') && Enum.TryParse(detail[0], out button))
				{
					string[] position = detail[1].Split(',');
					positions[button] = new Vector2(Convert.ToSingle(position[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(position[1], System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			return positions;
		}

		Rectangle CreateButtonRectangle(Vector2 corner, float gap, int column, int row)
		{
			// Columns step to the left and rows step upward from the corner, each by a diameter
			// plus the gap.
			Vector2 center = corner - new Vector2(column, row) * (MyCornerButtonRadius * 2 + gap);
			return CreateCenteredRectangle(new Vector2(OppositeDirection ? MyScreenRectangle.Width - center.X : center.X, center.Y), MyCornerButtonRadius * 2);
		}

		Rectangle CreateCenteredRectangle(Vector2 center, float size)
		{
			// Truncates to whole pixels: a centre of (1856, 1016) with size 96 gives (1808, 968,
			// 96, 96).
			return new Rectangle((int)(center.X - size / 2), (int)(center.Y - size / 2), (int)size, (int)size);
		}

		private Rectangle CCRectToRectangle(CCRect rectangle)
		{
			// Truncates the frame's pixel rect to integers for SpriteBatch.
			return new Rectangle((int)rectangle.Origin.X, (int)rectangle.Origin.Y, (int)rectangle.Size.Width, (int)rectangle.Size.Height);
		}
	}
}
