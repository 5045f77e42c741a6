/*
 * A hidden ground hole that collapses with sound and animation once its command list is worked
 * through, then sends out the enemies queued for it. Enemy entries arrive as "Enemies" commands
 * and are kept as raw strings until ProcessCommands finds no commands left and schedules
 * AnimateHole. AnimateHole moves the sprite onto the ground layer and runs one sequence. The last
 * step of that sequence, StartEnemyEntries, parses each stored entry, spawns the enemies at the
 * hole and spaces out their entry with a delay that keeps growing across all entries.
 */
using System;
using System.Globalization;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNGroundHoleSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Zero means no shake sound is playing, and PlayStopGrounHoleShakeSound uses this to
        /// decide whether to start or stop it.
        /// </summary>
        private int MyHoleGroundShakeSoundId;
        /// <summary>
        /// Running total of entry delays, added to after every spawned enemy and never reset, so
        /// later entries wait behind earlier ones.
        /// </summary>
        private float MyDelayCounter = 0f;
        /// <summary>
        /// Raw "Enemies" values in the form type,count,delay with an optional fourth field giving
        /// the minimum player count.
        /// </summary>
        private System.Collections.Generic.List<string> MyEnemyList = new System.Collections.Generic.List<string>();

        public CNGroundHoleSprite(CNLevel levelLayer) : base(levelLayer)
        {
            this.InitGroundHole();
        }

        private void InitGroundHole()
        {
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache
                    .SpriteFrameByName("Ground_HoleCollapse_0.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0);
            // Stays invisible until AnimateHole runs.
            this.Visible = false;
        }

        private void AnimateHole(float time)
        {
            // Detaches without cleanup and re-adds the sprite under the ground layer, so it draws
            // with the ground rather than with the play-area items.
            this.RemoveFromParentAndCleanup(false);
            this.LevelLayer.GroundLayer.AddChild(this);
            this.Visible = true;

            // The same toggle method is queued twice: this first call starts the looping shake
            // sound, and the call after the shake animation stops it.
            CCCallFunc soundPlayAction = new CCCallFunc(this.PlayStopGrounHoleShakeSound);
            CCAnimate loopAnimation = this.CreateAnimation("Ground_HoleCollapse", 0.075f, 0, 1);
            CCRepeat loopAnimationRepeat = new CCRepeat(loopAnimation, 3);
            CCCallFunc soundStopAction = new CCCallFunc(this.PlayStopGrounHoleShakeSound);
            CNPlaySound holeCollapseSoundAction = new CNPlaySound("RockExplode1", Settings.PlaySound, 0.5f);
            CCAnimate restAnimation = this.CreateAnimation("Ground_HoleCollapse", 0.075f, 2, 8);
            CCCallFunc enemyProduceActions = new CCCallFunc(this.StartEnemyEntries);
            CCSequence sequence = new CCSequence(soundPlayAction, loopAnimationRepeat, soundStopAction,
                holeCollapseSoundAction, restAnimation, enemyProduceActions);
            this.RunAction(sequence);
        }

        private void PlayStopGrounHoleShakeSound()
        {
            if (this.MyHoleGroundShakeSoundId == 0)
                this.MyHoleGroundShakeSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("MountainShake",
                        Settings.PlaySound, 0.5f);
            else
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(this.MyHoleGroundShakeSoundId);
                this.MyHoleGroundShakeSoundId = 0;
            }
        }

        public override void ProcessCommands()
        {
            base.ProcessCommands();
            // The collapse is only scheduled once every command has been consumed, so all
            // "Enemies" entries are stored before StartEnemyEntries can run.
            if (this.Commands.Count == 0)
                this.ScheduleOnce(this.AnimateHole, 0);
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Enemies")
            {
                this.MyEnemyList.Add(command.Value);
                // The entry is only stored here, and the enemies are created later when the
                // collapse animation finishes.
                return false;
            }
            return base.ProcessSingleCommand(command);
        }

        private void StartEnemyEntries()
        {
            string[] strSplit;
            int enemyCount;
            float delayTime;
            int pcount;
            CNEnemySpriteBase cnec;
            foreach (string str in this.MyEnemyList)
            {
                strSplit = str.Split(',');
                // For "X,2,0.5" the type is X, 2 enemies are spawned and the delay counter grows
                // by 0.5 after each one. Starting from 0 they get delays 0 and 0.5, and the
                // counter ends at 1.0.
                enemyCount = Convert.ToInt32(strSplit[1], CultureInfo.InvariantCulture);
                delayTime = Convert.ToSingle(strSplit[2], CultureInfo.InvariantCulture);
                // Without a fourth field the entry needs only one player.
                if (strSplit.Length > 3)
                    pcount = Convert.ToInt32(strSplit[3], CultureInfo.InvariantCulture);
                else
                    pcount = 1;

                if (AI.Players.Count >= pcount) //Sadece oyuncu sayýsý kadar giriþ yap
                {
                    for (int i = 0; i < enemyCount; i++)
                    {
                        cnec = this.LevelLayer.CreateEnemySpriteFromTypeName(strSplit[0]);
                        cnec.SetDirection(ItemDirections.Down);
                        // Enemies appear 4 units above the hole's position and face down, then
                        // climb out after their delay.
                        cnec.RealPosition = this.Position + new CCPoint(0, 4);
                        // The z-order drops as Y rises, so enemies lower on screen draw in front.
                        this.LevelLayer.PlayAreaLayer.AddChild(cnec, General.ZOrderStart - (int)cnec.PositionY);
                        AI.AddItemToAI(cnec, this.LevelLayer);
                        cnec.Commands.Add(new CNCommand("Action", "Delay," + this.MyDelayCounter.ToString(CultureInfo.InvariantCulture)));
                        cnec.Commands.Add(new CNCommand("Action", "EdgeClimb"));
                        cnec.ProcessCommands();

                        this.MyDelayCounter += delayTime;
                    }
                }
            }
            // Clearing the list stops a second call from spawning the same entries again.
            this.MyEnemyList.Clear();
        }
    }
}
