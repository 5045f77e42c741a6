// Stand-in for Cocos2D-XNA's CCActionManager (written from the game's calls): keeps each target's running actions and steps them.
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCActionManager
	{
		private class Element
		{
			public CCNode Target;
			public bool Paused;
			public readonly List<CCAction> Actions = new List<CCAction>();
		}

		private readonly Dictionary<CCNode, Element> MyElements = new Dictionary<CCNode, Element>();
		private readonly List<Element> MyOrder = new List<Element>();
		private CCAction MyStepping;

		// A target's first action sets whether its actions start paused (a node that is not running).
		public void AddAction(CCAction action, CCNode target, bool paused)
		{
			if (!MyElements.TryGetValue(target, out Element element))
			{
				element = new Element { Target = target, Paused = paused };
				MyElements[target] = element;
				MyOrder.Add(element);
			}
			if (!element.Actions.Contains(action))
			{
				element.Actions.Add(action);
			}
			action.StartWithTarget(target);
		}

		public void RemoveAction(CCAction action)
		{
			if (action?.OriginalTarget != null && MyElements.TryGetValue(action.OriginalTarget, out Element element))
			{
				Remove(element, action);
			}
		}

		public void RemoveAllActionsFromTarget(CCNode target)
		{
			if (target != null && MyElements.TryGetValue(target, out Element element))
			{
				var actions = element.Actions.ToArray();
				element.Actions.Clear();
				Drop(element);
				// The action stepping now, a part of which stopped them all, runs the rest of its step.
				foreach (CCAction action in actions)
				{
					if (action != MyStepping)
					{
						action.Stop();
					}
				}
			}
		}

		public void RemoveActionByTag(int tag, CCNode target)
		{
			CCAction action = GetActionByTag(tag, target);
			if (action != null)
			{
				Remove(MyElements[target], action);
			}
		}

		public CCAction GetActionByTag(int tag, CCNode target)
		{
			if (target != null && MyElements.TryGetValue(target, out Element element))
			{
				return element.Actions.Find(a => a.Tag == tag);
			}
			return null;
		}

		public int NumberOfRunningActionsInTarget(CCNode target) => target != null && MyElements.TryGetValue(target, out Element element) ? element.Actions.Count : 0;

		// Pauses what the target runs now; an action it is given later runs as the node's state says.
		public void PauseTarget(CCNode target)
		{
			if (MyElements.TryGetValue(target, out Element element))
			{
				element.Paused = true;
			}
		}

		public void ResumeTarget(CCNode target)
		{
			if (MyElements.TryGetValue(target, out Element element))
			{
				element.Paused = false;
				if (element.Actions.Count == 0)
				{
					Drop(element);
				}
			}
		}

		// Steps every action of every unpaused target; finished ones are removed and stopped.
		// Actions added during the update wait for the next one; actions removed or restarted during it are left alone.
		public void Update(float dt)
		{
			foreach (Element element in MyOrder.ToArray())
			{
				foreach (CCAction action in element.Actions.ToArray())
				{
					if (element.Paused || !MyElements.TryGetValue(element.Target, out Element current) || current != element)
					{
						break;
					}
					if (action.Paused || !element.Actions.Contains(action))
					{
						continue;
					}
					int run = action.RunCount;
					MyStepping = action;
					action.Step(dt);
					MyStepping = null;
					if (run == action.RunCount && action.IsDone)
					{
						Remove(element, action);
					}
				}
			}
		}

		private void Remove(Element element, CCAction action)
		{
			if (element.Actions.Remove(action))
			{
				if (element.Actions.Count == 0)
				{
					Drop(element);
				}
				action.Stop();
			}
		}

		private void Drop(Element element)
		{
			if (MyElements.TryGetValue(element.Target, out Element current) && current == element)
			{
				MyElements.Remove(element.Target);
				MyOrder.Remove(element);
			}
		}
	}
}
