/*
 * Shows an empty scene that, 0.1 seconds after it starts ticking, replaces itself with a new
 * MenuScene.
 */
using Cocos2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SyteVik
{
    public class IntroScene : CCScene
    {
		public IntroScene()
		{
			ScheduleOnce(MovetoMenuScene, 0.1f);
		}

		void MovetoMenuScene(float dt){
			CCDirector.SharedDirector.ReplaceScene(new MenuScene());
		}
	}
}
