// Stand-in for Cocos2D-XNA's CCNode: the node tree, its transform, scheduling, actions and input callbacks. Draws nothing.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Matrix3x2 = System.Numerics.Matrix3x2;
using Vector2N = System.Numerics.Vector2;

namespace Cocos2D
{
	public class CCNode
	{
		protected bool m_bCleaned;

		private CCPoint MyPosition;
		private CCPoint MyAnchorPoint;
		private CCSize MyContentSize;
		private float MyScaleX = 1;
		private float MyScaleY = 1;
		private float MyRotation;
		private bool MyVisible = true;
		private int MyZOrder;
		private readonly CCRawList<CCNode> MyChildren = new CCRawList<CCNode>();

		public CCNode()
		{
			Tag = -1;
			KeyboardMode = CCKeyboardMode.KeyPressed;
		}

		public int Tag { get; set; }
		public object UserData { get; set; }
		public object UserObject { get; set; }
		public CCNode Parent { get; private set; }
		public bool IsRunning { get; private set; }
		public CCRawList<CCNode> Children { get { return MyChildren; } }
		public int ChildrenCount { get { return MyChildren.Count; } }
		// When true (scenes, layers, menus) the position is that of the bottom-left corner.
		public bool IgnoreAnchorPointForPosition { get; set; }
		public virtual CCPoint Position { get { return MyPosition; } set { MyPosition = value; } }
		public virtual float PositionX { get { return MyPosition.X; } set { MyPosition.X = value; } }
		public virtual float PositionY { get { return MyPosition.Y; } set { MyPosition.Y = value; } }
		public virtual CCPoint AnchorPoint { get { return MyAnchorPoint; } set { MyAnchorPoint = value; } }
		public CCPoint AnchorPointInPoints { get { return new CCPoint(AnchorPoint.X * ContentSize.Width, AnchorPoint.Y * ContentSize.Height); } }
		public virtual CCSize ContentSize { get { return MyContentSize; } set { MyContentSize = value; } }
		public virtual float Scale { get { return MyScaleX; } set { MyScaleX = value; MyScaleY = value; } }
		public virtual float ScaleX { get { return MyScaleX; } set { MyScaleX = value; } }
		public virtual float ScaleY { get { return MyScaleY; } set { MyScaleY = value; } }
		// Degrees, clockwise.
		public virtual float Rotation { get { return MyRotation; } set { MyRotation = value; } }
		public virtual bool Visible { get { return MyVisible; } set { MyVisible = value; } }

		public int ZOrder
		{
			get { return MyZOrder; }
			set
			{
				if (Parent != null)
				{
					Parent.ReorderChild(this, value);
				}
				else
				{
					MyZOrder = value;
				}
			}
		}

		public CCRect BoundingBox { get { return TransformRect(new CCRect(0, 0, ContentSize.Width, ContentSize.Height), NodeToParentTransform()); } }

		// The node and all its parents are visible.
		public bool IsVisibleOnStage
		{
			get
			{
				for (CCNode node = this; node != null; node = node.Parent)
				{
					if (!node.Visible)
					{
						return false;
					}
				}
				return true;
			}
		}

		#region Tree

		public void AddChild(CCNode child) { AddChild(child, child.ZOrder, child.Tag); }

		public void AddChild(CCNode child, int zOrder) { AddChild(child, zOrder, child.Tag); }

		public virtual void AddChild(CCNode child, int zOrder, int tag)
		{
			if (child == null)
			{
				throw new ArgumentNullException(nameof(child));
			}
			if (child.Parent != null)
			{
				child.Parent.MyChildren.Remove(child);
			}
			child.Tag = tag;
			child.Parent = this;
			InsertChild(child, zOrder);
			if (IsRunning)
			{
				child.OnEnter();
			}
		}

		private void InsertChild(CCNode child, int zOrder)
		{
			child.MyZOrder = zOrder;
			int index = MyChildren.Count;
			while (index > 0 && MyChildren[index - 1].MyZOrder > zOrder)
			{
				index--;
			}
			MyChildren.Insert(index, child);
		}

		public virtual void ReorderChild(CCNode child, int zOrder)
		{
			if (MyChildren.Remove(child))
			{
				InsertChild(child, zOrder);
			}
		}

		public CCNode GetChildByTag(int tag)
		{
			foreach (CCNode child in MyChildren)
			{
				if (child.Tag == tag)
				{
					return child;
				}
			}
			return null;
		}

		public virtual void RemoveChild(CCNode child, bool cleanup)
		{
			if (child == null || !MyChildren.Contains(child))
			{
				return;
			}
			DetachChild(child, cleanup);
			MyChildren.Remove(child);
		}

		public void RemoveFromParentAndCleanup(bool cleanup)
		{
			if (Parent != null)
			{
				Parent.RemoveChild(this, cleanup);
			}
		}

		public virtual void RemoveAllChildrenWithCleanup(bool cleanup)
		{
			foreach (CCNode child in MyChildren.ToArray())
			{
				DetachChild(child, cleanup);
			}
			MyChildren.Clear();
		}

		private void DetachChild(CCNode child, bool cleanup)
		{
			if (child.IsRunning)
			{
				child.OnExit();
			}
			if (cleanup)
			{
				child.Cleanup();
			}
			child.Parent = null;
		}

		public virtual void OnEnter()
		{
			m_bCleaned = false;
			foreach (CCNode child in MyChildren.ToArray())
			{
				child.OnEnter();
			}
			ResumeSchedulerAndActions();
			IsRunning = true;
		}

		public virtual void OnExit()
		{
			PauseSchedulerAndActions();
			IsRunning = false;
			foreach (CCNode child in MyChildren.ToArray())
			{
				child.OnExit();
			}
		}

		// Stops the node's actions and scheduled calls, and its children's.
		public virtual void Cleanup()
		{
			StopAllActions();
			CCDirector.SharedDirector.Scheduler.UnscheduleAllForTarget(this);
			m_bCleaned = true;
			foreach (CCNode child in MyChildren.ToArray())
			{
				child.Cleanup();
			}
		}

		#endregion

		#region Actions and scheduling

		private static CCActionManager ActionManager { get { return CCDirector.SharedDirector.ActionManager; } }

		public CCAction RunAction(CCAction action)
		{
			ActionManager.AddAction(action, this, !IsRunning);
			return action;
		}

		public void StopAllActions() { ActionManager.RemoveAllActionsFromTarget(this); }

		public void StopAction(CCAction action) { ActionManager.RemoveAction(action); }

		public void StopActionByTag(int tag) { ActionManager.RemoveActionByTag(tag, this); }

		public CCAction GetActionByTag(int tag) { return ActionManager.GetActionByTag(tag, this); }
		public int NumberOfRunningActions() { return ActionManager.NumberOfRunningActionsInTarget(this); }

		public void Schedule(Action<float> selector) { Schedule(selector, 0); }

		public void Schedule(Action<float> selector, float interval)
		{
			CCDirector.SharedDirector.Scheduler.Schedule(selector, this, interval, CCScheduler.RepeatForever, 0, !IsRunning);
		}

		public void ScheduleOnce(Action<float> selector, float delay) { CCDirector.SharedDirector.Scheduler.Schedule(selector, this, 0, 0, delay, !IsRunning); }

		public void Unschedule(Action<float> selector) { CCDirector.SharedDirector.Scheduler.Unschedule(selector, this); }

		public void ScheduleUpdate() { CCDirector.SharedDirector.Scheduler.ScheduleUpdateForTarget(this, !IsRunning); }

		// Called each frame after ScheduleUpdate().
		public virtual void Update(float dt) { }

		public void PauseSchedulerAndActions()
		{
			CCDirector.SharedDirector.Scheduler.PauseTarget(this);
			ActionManager.PauseTarget(this);
		}

		public void ResumeSchedulerAndActions()
		{
			CCDirector.SharedDirector.Scheduler.ResumeTarget(this);
			ActionManager.ResumeTarget(this);
		}

		#endregion

		#region Transforms

		internal Matrix3x2 NodeToParentTransform()
		{
			CCPoint anchor = AnchorPointInPoints;
			CCPoint position = Position;
			if (IgnoreAnchorPointForPosition)
			{
				position += anchor;
			}
			return Matrix3x2.CreateTranslation(-anchor.X, -anchor.Y)
				* Matrix3x2.CreateScale(ScaleX, ScaleY)
				* Matrix3x2.CreateRotation(-MathHelper.ToRadians(Rotation))
				* Matrix3x2.CreateTranslation(position.X, position.Y);
		}

		internal Matrix3x2 NodeToWorldTransform()
		{
			Matrix3x2 transform = NodeToParentTransform();
			for (CCNode node = Parent; node != null; node = node.Parent)
			{
				transform *= node.NodeToParentTransform();
			}
			return transform;
		}

		public CCPoint ConvertToNodeSpace(CCPoint worldPoint)
		{
			Matrix3x2 inverse;
			Matrix3x2.Invert(NodeToWorldTransform(), out inverse);
			Vector2N p = Vector2N.Transform(new Vector2N(worldPoint.X, worldPoint.Y), inverse);
			return new CCPoint(p.X, p.Y);
		}

		public CCPoint ConvertToWorldSpace(CCPoint nodePoint)
		{
			Vector2N p = Vector2N.Transform(new Vector2N(nodePoint.X, nodePoint.Y), NodeToWorldTransform());
			return new CCPoint(p.X, p.Y);
		}

		private static CCRect TransformRect(CCRect rect, Matrix3x2 transform)
		{
			Vector2N a = Vector2N.Transform(new Vector2N(rect.MinX, rect.MinY), transform);
			Vector2N b = Vector2N.Transform(new Vector2N(rect.MaxX, rect.MinY), transform);
			Vector2N c = Vector2N.Transform(new Vector2N(rect.MinX, rect.MaxY), transform);
			Vector2N d = Vector2N.Transform(new Vector2N(rect.MaxX, rect.MaxY), transform);
			Vector2N min = Vector2N.Min(Vector2N.Min(a, b), Vector2N.Min(c, d));
			Vector2N max = Vector2N.Max(Vector2N.Max(a, b), Vector2N.Max(c, d));
			return new CCRect(min.X, min.Y, max.X - min.X, max.Y - min.Y);
		}

		#endregion

		#region Input

		public bool TouchEnabled { get; set; }
		public bool KeyboardEnabled { get; set; }
		public CCKeyboardMode KeyboardMode { get; set; }
		public bool GamePadEnabled { get; set; }
		// Return true to claim the touch: the node then gets its TouchMoved and TouchEnded.
		public virtual bool TouchBegan(CCTouch touch) { return false; }
		public virtual void TouchMoved(CCTouch touch) { }
		public virtual void TouchEnded(CCTouch touch) { }
		// A key went down this frame (KeyboardMode KeyPressed or All).
		public virtual void KeyPressed(Keys key) { }
		// The whole keyboard, each frame (KeyboardMode KeyboardState or All).
		public virtual void KeyboardCurrentState(KeyboardState currentState) { }

		protected virtual void OnGamePadButtonUpdate(CCGamePadButtonStatus backButton, CCGamePadButtonStatus startButton, CCGamePadButtonStatus systemButton,
			CCGamePadButtonStatus aButton, CCGamePadButtonStatus bButton, CCGamePadButtonStatus xButton, CCGamePadButtonStatus yButton,
			CCGamePadButtonStatus leftShoulder, CCGamePadButtonStatus rightShoulder, PlayerIndex player)
		{
		}

		protected virtual void OnGamePadDPadUpdate(CCGamePadButtonStatus leftButton, CCGamePadButtonStatus upButton, CCGamePadButtonStatus rightButton, CCGamePadButtonStatus downButton, PlayerIndex player) { }
		protected virtual void OnGamePadStickUpdate(CCGameStickStatus leftStick, CCGameStickStatus rightStick, PlayerIndex player) { }
		protected virtual void OnGamePadTriggerUpdate(float leftTriggerStrength, float rightTriggerStrength, PlayerIndex player) { }

		internal void DispatchGamePadButtons(CCGamePadButtonStatus[] s, PlayerIndex player)
		{
			OnGamePadButtonUpdate(s[0], s[1], s[2], s[3], s[4], s[5], s[6], s[7], s[8], player);
		}

		internal void DispatchGamePadDPad(CCGamePadButtonStatus left, CCGamePadButtonStatus up, CCGamePadButtonStatus right, CCGamePadButtonStatus down, PlayerIndex player)
		{
			OnGamePadDPadUpdate(left, up, right, down, player);
		}

		internal void DispatchGamePadSticks(CCGameStickStatus left, CCGameStickStatus right, PlayerIndex player) { OnGamePadStickUpdate(left, right, player); }

		internal void DispatchGamePadTriggers(float left, float right, PlayerIndex player) { OnGamePadTriggerUpdate(left, right, player); }

		#endregion
	}
}
