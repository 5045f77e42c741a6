using System;
using Com.Ironsource.Mediationsdk;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cocos2D;
using Plugin.InAppBilling;
using SyteVik;
using Xunit;

namespace Tests.Game
{
	// The in-level shop, the mobile store, purchases and rewarded ads, through the game's code
	// and the stand-ins (IronSource: ads available; billing: unpaid unless the test itself sets the billing stand-in).
	public class StoreTests
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		// The door opens once no enemy is on screen, the player walks in, gems buy abilities and items.
		[Fact]
		public void InLevelShopSpendsPowerGems()
		{
			CNPlayerSprite player = EnterLevel(1, 1);
			Settings.ExtraPowerGems = 7;
			Settings.OfferWallCredits = 3;
			player.MySkillScore = 500;
			bool closedWhileEnemies = false;
			CNShopSprite shop = null;
			Assert.True(Walk(player, () => (shop = FindShop()) == null ? player.RealPosition + new CCPoint(100, 0) : shop.Position + new CCPoint(0, -2), () =>
			{
				closedWhileEnemies |= shop != null && AI.GetEnemyCount(true) > 0 && !shop.IsDoorOpen;
				return shop != null && shop.InPlayers.Contains(player);
			}, 30));
			Assert.True(closedWhileEnemies);
			Assert.True(shop.IsDoorOpen);
			Assert.Equal(0, AI.GetEnemyCount(true));
			float score = player.MySkillScore;
			CNMobileStoreLayer store = Store(player);
			Assert.True(GameHarness.StepUntil(() => store.Visible, 5));
			GameHarness.Step(1);
			Assert.True(player.LevelLayer.PauseScroll);
			int gems = (int)Math.Ceiling(score) + 7 + 3;
			Assert.Equal(gems, player.MySkillPurchaseCount);
			Assert.Equal(gems + " POWER GEMS LEFT", GemLabel(store).Text);

			var abilities = player.MyPlayerAbilities.ToDictionary(pair => pair.Key, pair => pair.Value);
			int lives = player.GetPlayerLifeCount(), throws = player.GetPlayerThrowItemCount(), special = player.GetPlayerSpecialAttackLevel();
			foreach (PlayerAbilities ability in Enum.GetValues(typeof(PlayerAbilities)))
				Plus(store, ability).Activate();
			Plus(store, PlayerAbilities.Strength).Activate();
			Plus(store, ShopItemTypes.ThrowItem).Activate();
			Plus(store, ShopItemTypes.MagicItem).Activate();
			Plus(store, ShopItemTypes.LifeItem).Activate();
			gems -= 5 * 5 + 10 + 100 + 50 + 250;
			Assert.Equal(gems, player.MySkillPurchaseCount);
			Assert.Equal(gems + " POWER GEMS LEFT", GemLabel(store).Text);

			// what is left is too little for another life or more throw items: the buttons refuse
			Assert.False(Plus(store, ShopItemTypes.LifeItem).Enabled);
			Plus(store, ShopItemTypes.LifeItem).Activate();
			Plus(store, ShopItemTypes.ThrowItem).Activate();
			Assert.Equal(gems, player.MySkillPurchaseCount);

			// leaving commits the purchases and resumes scrolling
			Back(store).Activate();
			Assert.True(GameHarness.StepUntil(() => !store.Visible && !player.LevelLayer.PauseScroll && shop.InPlayers.Count == 0, 5));
			Assert.Equal(abilities[PlayerAbilities.Strength] + 2, player.MyPlayerAbilities[PlayerAbilities.Strength]);
			Assert.Equal(abilities[PlayerAbilities.Special] + 1, player.MyPlayerAbilities[PlayerAbilities.Special]);
			Assert.Equal(lives + 1, player.GetPlayerLifeCount());
			Assert.Equal(throws + 50, player.GetPlayerThrowItemCount());
			Assert.Equal(special + 1, player.GetPlayerSpecialAttackLevel());
			Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
		}

		// Refused, and from the pause menu: with too few gems no button sells anything; Back closes the store.
		[Fact]
		public void PauseMenuStoreRefusesTooFewGems()
		{
			CNPlayerSprite player = EnterLevel(1, 1);
			player.MySkillScore = 3;
			GameScene scene = (GameScene)CCDirector.SharedDirector.RunningScene;
			CNMobileStoreLayer store = OpenStoreFromPause(scene, player);
			Assert.Equal(3, player.MySkillPurchaseCount);
			Assert.Equal("3 POWER GEMS LEFT", GemLabel(store).Text);
			Assert.All(PlusButtons(store), plus => Assert.False(plus.Enabled));
			Plus(store, PlayerAbilities.Strength).Activate();
			Plus(store, ShopItemTypes.MagicItem).Activate();
			Assert.Equal(3, player.MySkillPurchaseCount);
			Assert.Equal(0, player.MyTempPlayerAbilities[PlayerAbilities.Strength]);
			Assert.Equal(0, player.MyTempSpecialAttackCount);

			Back(store).Activate();
			Assert.True(GameHarness.StepUntil(() => !store.Visible, 5));

			// Back in the pause menu, Continue resumes the game.
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobilePauseBackMenuItem").Activate();
			Assert.True(GameHarness.StepUntil(() => !CampaignPlay.Field<CCLayerColor>(scene, "MyPauseLayer").Visible && !player.Paused, 5));
		}

		// With the billing stand-in as it answers by itself (unpaid): a purchase gives nothing, a restore finds
		// nothing, and the restore dialog still shows.
		[Fact]
		public void UnpaidPurchaseGivesNothingAndRestoreFindsNothing()
		{
			CNPlayerSprite player = EnterLevel(1, 1);
			player.MySkillScore = 10;
			CNMobileStoreLayer store = OpenStoreInShop(player);
			Assert.Contains(CampaignPlay.Field<List<CCLabelBMFont>>(store, "MyIAPLabels"), label => label.Text == "1000\n0.99 USD");

			Buy(store, "iap_clnnpgem1000");
			Buy(store, "iap_clnnremoveads");
			Assert.Equal(0, Settings.ExtraPowerGems);
			Assert.False(Settings.RemoveAds);
			Assert.Equal(10, player.MySkillPurchaseCount);
			Assert.False(CampaignPlay.Field<CCLayerColor>(store, "MyIAPFadeLayer").Visible);

			List<string> dialogs = Restore(store);
			Assert.Equal(new[] { "Restore: Your purchases have been restored." }, dialogs);
			Assert.False(Settings.RemoveAds);
			Assert.False(Settings.PreOrdered);
		}

		// When the test itself makes the billing stand-in sell: a gem pack adds its Value, remove-ads sets RemoveAds,
		// the restored pre-order gives the next player its extra life, and Settings.svf keeps all of it.
		[Fact]
		public void PaidPurchaseAddsGemsRemovesAdsAndPreOrderGivesALife()
		{
			InAppBillingImplementation billing = (InAppBillingImplementation)CrossInAppBilling.Current;
			CNPlayerSprite player = EnterLevel(1, 1);
			player.MySkillScore = 10;
			CNMobileStoreLayer store = OpenStoreInShop(player);
			try
			{
				billing.NextPurchaseState = PurchaseState.Purchased;
				Buy(store, "iap_clnnpgem1000");
				Assert.Equal(1000, Settings.ExtraPowerGems);
				Assert.Equal(1010, player.MySkillPurchaseCount);
				GameHarness.Step(1);
				Assert.Equal("1010 POWER GEMS LEFT", GemLabel(store).Text);

				billing.NextPurchaseState = PurchaseState.Purchased;
				Buy(store, "iap_clnnremoveads");
				Assert.True(Settings.RemoveAds);
				Assert.False(CampaignPlay.Field<CCMenuItemSprite>(store, "MyRemoveAdsButton").Enabled);

				billing.OwnedPurchases.Add(new InAppBillingPurchase { ProductId = "iap_clnnpoelife", PurchaseToken = "pre-order", State = PurchaseState.Purchased });
				Assert.Single(Restore(store));
				Assert.True(Settings.PreOrdered);

				// Settings.svf holds them: cleared in memory, the start's LoadSettings brings them back
				Settings.ExtraPowerGems = 0;
				Settings.RemoveAds = Settings.PreOrdered = false;
				Settings.LoadSettings();
				Assert.Equal(1000, Settings.ExtraPowerGems);
				Assert.True(Settings.RemoveAds);
				Assert.True(Settings.PreOrdered);

				// the pre-order's life: a new game's player starts with 2 + 1 lives
				General.ResetGameProgress();
				CCScene scene = CCDirector.SharedDirector.RunningScene;
				typeof(GameScene).GetMethod("GoToMenuScene", Any).Invoke(scene, null);
				Assert.True(GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene && CCDirector.SharedDirector.RunningScene != scene, 20));
				Assert.Equal(3, AI.Players[0].GetPlayerLifeCount());
			}
			finally
			{
				billing.NextPurchaseState = null;
				billing.OwnedPurchases.Clear();
				Settings.RemoveAds = Settings.PreOrdered = false;
				Settings.ExtraPowerGems = 0;
				Settings.SaveSettings();
			}
		}

		// In the store: the video gives 4 to 7 gems, the offerwall its credits; both saved.
		[Fact]
		public void StoreVideoAndOfferwallGiveGems()
		{
			CNPlayerSprite player = EnterLevel(1, 1);
			player.MySkillScore = 10;
			CNMobileStoreLayer store = OpenStoreInShop(player);
			CCMenuItemSprite video = CampaignPlay.Field<CCMenuItemSprite>(store, "MyVideoOfferButton");
			Assert.True(video.Enabled);
			video.Activate();
			GameHarness.Step(1.5f);
			Assert.InRange(Settings.ExtraPowerGems, 4, 7);
			Assert.Equal(10 + Settings.ExtraPowerGems, player.MySkillPurchaseCount);
			int gems = player.MySkillPurchaseCount;

			CampaignPlay.Field<CCMenuItemSprite>(store, "MyOfferWallButton").Activate();
			GameHarness.Step(1.5f);
			Assert.Equal(Com.Ironsource.Mediationsdk.IronSource.OfferwallCredits, Settings.OfferWallCredits);
			Assert.Equal(gems + Settings.OfferWallCredits, player.MySkillPurchaseCount);
			GameHarness.Step(1);
			Assert.Equal(player.MySkillPurchaseCount + " POWER GEMS LEFT", GemLabel(store).Text);

			int extra = Settings.ExtraPowerGems, credits = Settings.OfferWallCredits;
			Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
			Settings.LoadSettings();
			Assert.Equal(extra, Settings.ExtraPowerGems);
			Assert.Equal(credits, Settings.OfferWallCredits);
			Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
			Settings.SaveSettings();
		}

		// On the results screen: the banner shows, the video offer next to Earned Power Gems gives its
		// reward, the offerwall its credits, and the screen's Store opens the store. The demo's results menu holds
		// Continue only, so this test starts its GameScene past the demo check.
		[Fact]
		public void ResultsScreenBannerVideoOfferwallAndStore()
		{
			CNPlayerSprite player = EnterLevel(1, 1, false);
			GameScene scene = (GameScene)CCDirector.SharedDirector.RunningScene;
			CCLayer results = CampaignPlay.Field<CCLayer>(scene, "MyMobileResultsLayer");
			Assert.True(Walk(player, () => player.RealPosition + new CCPoint(100, 0), () => results.Visible, 60));
			Assert.Equal(Android.Views.ViewStates.Visible, CampaignPlay.Field<Android.Widget.RelativeLayout>(AdManager.Instance, "MyBannerLayout").Visibility);
			List<CCNode> offer = CampaignPlay.Field<List<CCNode>>(scene, "MyMobileOfferItems");
			Assert.True(GameHarness.StepUntil(() => offer.Count > 2 && offer[2].Children[0].Visible, 5));

			MobileOfferTypes type = CampaignPlay.Field<MobileOfferTypes>(scene, "MyMobileOfferType");
			int value = CampaignPlay.Field<int>(scene, "MyMobileResultsOfferValue");
			int special = player.GetPlayerSpecialAttackLevel(), throws = player.GetPlayerThrowItemCount(), lives = player.GetPlayerLifeCount();
			int earned = (int)Math.Ceiling(player.MySkillScore - player.MyMobileStartSkillScore);
			((CCMenuItem)offer[2].Children[0]).Activate();
			GameHarness.Step(1.5f);
			switch (type)
			{
				case MobileOfferTypes.PowerGem:
					Assert.InRange(value, 2, 4);
					Assert.Equal(earned * value, Settings.ExtraPowerGems);
					break;
				case MobileOfferTypes.SpecialAttack:
					Assert.Equal(special + value, player.GetPlayerSpecialAttackLevel());
					break;
				case MobileOfferTypes.ThrowItem:
					Assert.Equal(throws + value, player.GetPlayerThrowItemCount());
					break;
				case MobileOfferTypes.ExtraLife:
					Assert.Equal(lives + 1, player.GetPlayerLifeCount());
					break;
			}
			Assert.False(offer[2].Visible);

			// the offerwall offer shows only when no video is ready (never with the stand-in): pressed by the test
			typeof(GameScene).GetMethod("MobileOfferWallClicked", Any).Invoke(scene, new object[] { null });
			GameHarness.Step(1.5f);
			Assert.Equal(Com.Ironsource.Mediationsdk.IronSource.OfferwallCredits, Settings.OfferWallCredits);
			Assert.Contains(offer, node => node is CCLabelBMFont && ((CCLabelBMFont)node).Text == "+" + Settings.OfferWallCredits);

			GameHarness.Step(3);
			CNMobileStoreLayer store = Store(player);
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobileResultsStoreMenuItem").Activate();
			Assert.True(GameHarness.StepUntil(() => store.Visible, 5));
			GameHarness.Step(1);
			Back(store).Activate();
			Assert.True(GameHarness.StepUntil(() => !store.Visible && !CampaignPlay.Field<bool>(scene, "MyMobileShopActive"), 5));

			CampaignPlay.Field<CCMenuItem>(scene, "MyMobileResultsContinueMenuItem").Activate();
			Assert.Equal(Android.Views.ViewStates.Invisible, CampaignPlay.Field<Android.Widget.RelativeLayout>(AdManager.Instance, "MyBannerLayout").Visibility);
			Settings.DemoMode = true;
			Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
			Settings.SaveSettings();
		}

		// The interstitial between sections (after the tutorial's third section, an odd section past 2), then on.
		[Fact]
		public void InterstitialShowsBetweenSections()
		{
			CNPlayerSprite player = EnterLevel(0, 3);
			IronSource.InterstitialLoadTime = TimeSpan.Zero;
			IronSource.LoadInterstitial();
			IronSource.InterstitialLoadTime = TimeSpan.FromDays(1);
			Assert.True(AdManager.Instance.HasInterstitial);
			int shown = Events("Show Interstitial");
			Assert.True(Walk(player, () => player.RealPosition + new CCPoint(100, 0), () => Settings.LevelNo == 1, 60));
			Assert.Equal(shown + 1, Events("Show Interstitial"));
			Assert.Equal(1, Settings.SectionNo);
			Assert.False(CCDirector.SharedDirector.IsPaused);
		}

		// The last life lost, the dialog offers "Watch Ad"; watching it revives the player.
		[Fact]
		public void RevivalAfterTheLastLifeByWatchingAnAd()
		{
			CNPlayerSprite player = EnterLevel(1, 2);
			List<string> dialog = new List<string>();
			GameHarness.AnswerDialogs((title, text, buttons) => { dialog.Add(title); dialog.AddRange(buttons); return buttons.IndexOf("Watch Ad"); });
			LastHit(player);
			Assert.True(GameHarness.StepUntil(() => dialog.Count > 0, 30));
			for (int wait = 0; wait < 50 && CCDirector.SharedDirector.IsPaused; wait++)
				Thread.Sleep(100);
			Thread.Sleep(50);
			Assert.Contains("Watch Ad", dialog);
			Assert.Contains("No", dialog);
			Assert.True(GameHarness.StepUntil(() => player.Energy > 0 && player.CurrentPlayerAction != PlayerActions.Death, 10));
			Assert.False(player.IsWaitingRevival);
			Assert.False(player.LevelLayer.IsGameOver());
			GameHarness.AnswerDialogs(null);
		}

		// The last life, with less energy than a hit takes: the next hit of the section's enemy ends it.
		static void LastHit(CNPlayerSprite player)
		{
			player.SetPlayerLifeCount(0);
			player.Energy = 5;
		}

		static int Events(string name)
		{
			lock (Microsoft.AppCenter.Analytics.Analytics.Events)
				return Microsoft.AppCenter.Analytics.Analytics.Events.Count(pair => pair.Key == name);
		}

		// The app goes to the background and back (the activity's OnPause asks the scene to pause), then the pause
		// menu's Store.
		static CNMobileStoreLayer OpenStoreFromPause(GameScene scene, CNPlayerSprite player)
		{
			Assert.True(GameHarness.StepUntil(() => !CampaignPlay.Field<CCLayerColor>(scene, "MyTopBlackLayer").Visible, 3));
			SlashYourWay.MainActivity.Instance.PerformPause();
			SlashYourWay.MainActivity.Instance.PerformResume();
			Assert.True(CampaignPlay.Field<CCLayer>(scene, "MyPauseLayer").Visible);
			GameHarness.Step(1);
			CampaignPlay.Field<CCMenuItem>(scene, "MyMobilePauseStoreMenuItem").Activate();
			CNMobileStoreLayer store = Store(player);
			Assert.True(GameHarness.StepUntil(() => store.Visible, 5));
			GameHarness.Step(1);
			return store;
		}

		// The player walks into the level's shop with the given skill score.
		static CNMobileStoreLayer OpenStoreInShop(CNPlayerSprite player)
		{
			float score = player.MySkillScore;
			WalkIntoShop(player);
			player.MySkillScore = score;
			CNMobileStoreLayer store = Store(player);
			Assert.True(GameHarness.StepUntil(() => store.Visible, 5));
			GameHarness.Step(1);
			return store;
		}

		// Presses a Buy button; the purchase runs on its own task as on the phone, which hands its result back.
		static void Buy(CNMobileStoreLayer store, string productId)
		{
			CampaignPlay.Field<List<CCMenuItemSprite>>(store, "MyIAPButtons").First(button => (string)button.UserData == productId).Activate();
			Assert.True(CampaignPlay.Field<CCLayerColor>(store, "MyIAPFadeLayer").Visible);
			for (int wait = 0; wait < 50 && IAPManager.Instance.Player != null; wait++)
				Thread.Sleep(20);
			GameHarness.Step(0.1f);
			Assert.False(CampaignPlay.Field<CCLayerColor>(store, "MyIAPFadeLayer").Visible);
		}

		// Presses Restore; the game's dialog is answered OK. Returns the dialogs shown.
		static List<string> Restore(CNMobileStoreLayer store)
		{
			List<string> dialogs = new List<string>();
			GameHarness.AnswerDialogs((title, text, buttons) => { lock (dialogs) dialogs.Add(title + ": " + text); return 0; });
			CampaignPlay.Field<CCMenuItem>(store, "MyMobileShopRestoreMenuItem").Activate();
			for (int wait = 0; wait < 50 && IAPManager.Instance.Player != null; wait++)
				Thread.Sleep(20);
			GameHarness.Step(0.1f);
			CCLayerColor fade = CampaignPlay.Field<CCLayerColor>(store, "MyIAPFadeLayer");
			for (int wait = 0; wait < 50 && fade.Visible; wait++)
				Thread.Sleep(20);
			Assert.False(fade.Visible);
			GameHarness.AnswerDialogs(null);
			return dialogs;
		}

		static CNMobileStoreLayer Store(CNPlayerSprite player)
		{
			return (CNMobileStoreLayer)typeof(CNPlayerSprite).GetField("MyMobileShop", Any).GetValue(player);
		}

		static CCLabelBMFont GemLabel(CNMobileStoreLayer store)
		{
			return CampaignPlay.Field<CCLabelBMFont>(store, "MyShopPowerGemCountLabel");
		}

		static CCMenuItem Back(CNMobileStoreLayer store)
		{
			return CampaignPlay.Field<CCMenuItem>(store, "MyMobileShopBackMenuItem");
		}

		static IEnumerable<CCMenuItemSprite> PlusButtons(CNMobileStoreLayer store)
		{
			return CampaignPlay.Field<List<CCMenuItemSprite>>(store, "MyMinusButtons").Select(minus => (CCMenuItemSprite)minus.UserObject);
		}

		static CCMenuItemSprite Plus(CNMobileStoreLayer store, PlayerAbilities ability)
		{
			return PlusButtons(store).First(plus => plus.UserData is CCLayer && ((CCLayer)plus.UserData).Tag == (int)ability);
		}

		static CCMenuItemSprite Plus(CNMobileStoreLayer store, ShopItemTypes item)
		{
			return PlusButtons(store).First(plus => plus.UserData is CCLabelBMFont && (ShopItemTypes)((CCLabelBMFont)plus.UserData).UserData == item);
		}

		// Starts the given section as "continue" does: the progress file names it, then Exit Game goes back to the menu
		// scene and so to a new GameScene, which loads the progress. Purchases and ad flags start cleared.
		// With demo false the test builds the GameScene itself as MenuScene does, but past the demo check.
		static CNPlayerSprite EnterLevel(int level, int section, bool demo = true)
		{
			GameHarness.Boot();
			CCDirector.SharedDirector.Resume();
			if (!GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 10))
			{
				AI.Players.Clear();
				CCDirector.SharedDirector.ReplaceScene(new MenuScene());
				Assert.True(GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene, 10));
			}
			GameHarness.AnswerDialogs(null);
			Settings.DemoMode = true;
			Settings.RemoveAds = Settings.PreOrdered = false;
			Settings.ExtraPowerGems = Settings.OfferWallCredits = 0;
			General.AdPlayer = null;
			General.IsRewarded = General.AdVideoPlayed = false;
			AI.Players.Clear();
			Settings.LevelNo = level;
			Settings.SectionNo = section;
			General.SaveGameProgress(false);
			CCScene scene = CCDirector.SharedDirector.RunningScene;
			if (demo)
			{
				typeof(GameScene).GetMethod("GoToMenuScene", Any).Invoke(scene, null);
			}
			else
			{
				CCDirector.SharedDirector.ReplaceScene(new CCScene());
				GameHarness.Step(1 / 60f);
				AI.Players.Clear();
				AI.DeadPlayers.Clear();
				General.SelectedCharacters[General.VirtualGamePadPlayerIndex] = PlayerTypes.Ninja;
				Settings.IsNewGame = false;
				Settings.DemoMode = false;
				CCDirector.SharedDirector.ReplaceScene(new GameScene());
			}
			Assert.True(GameHarness.StepUntil(() => CCDirector.SharedDirector.RunningScene is GameScene && CCDirector.SharedDirector.RunningScene != scene, 20));
			Assert.Equal(level, Settings.LevelNo);
			CNPlayerSprite player = AI.Players[0];
			Assert.True(GameHarness.StepUntil(() => !player.Paused, 10));
			return player;
		}

		// The player walks (the game's own WalkPlayer, a step a frame) towards a point; enemies that come on screen
		// are struck down by the player's hit so the scroll goes on. Returns when done() holds.
		static bool Walk(CNPlayerSprite player, Func<CCPoint> target, Func<bool> done, float maxSeconds)
		{
			for (float time = 0; time < maxSeconds; time += 1 / 60f)
			{
				if (done())
					return true;
				CCPoint diff = target() - player.RealPosition;
				if ((player.CurrentPlayerAction == PlayerActions.Idle || player.CurrentPlayerAction == PlayerActions.Walk) && diff.Length > 0.5f)
					player.WalkPlayer(diff.X / diff.Length, diff.Y / diff.Length);
				GameHarness.Step(1 / 60f);
				foreach (EnemyAIBase enemies in AI.Members.OfType<EnemyAIBase>())
				{
					foreach (CNEnemySpriteBase enemy in enemies.Members.ToList())
					{
						if (enemy.Energy > 0 && enemy.CurrentAction != EnemyActions.None)
							enemy.AnimatePlayerHit(player, 10000, true);
					}
				}
			}
			return done();
		}

		static CNShopSprite FindShop()
		{
			return AI.Members.OfType<ShopAI>().SelectMany(ai => ai.Members).Cast<CNShopSprite>().FirstOrDefault();
		}

		// Walks right until the shop shows, then up into its door once it opens.
		static CNShopSprite WalkIntoShop(CNPlayerSprite player)
		{
			CNShopSprite shop = null;
			Assert.True(Walk(player, () => (shop = FindShop()) == null ? player.RealPosition + new CCPoint(100, 0) : shop.Position + new CCPoint(0, -2),
				() => shop != null && shop.InPlayers.Contains(player), 30));
			return shop;
		}
	}
}
