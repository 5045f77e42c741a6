/*
 * Wraps Plugin.InAppBilling in one shared instance that runs each store operation on a background
 * task. Each task connects first and disconnects in a finally block. Init fills Products and
 * PreviousPurchases. PurchaseProduct sets ProductId and Purchased. RestorePurchases refreshes the
 * purchase list and maps the remove-ads and pre-order products onto Settings flags. Results return
 * to the game through a callback scheduled on the Player sprite, which the caller sets beforehand
 * and which is cleared after one use.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Plugin.InAppBilling;

namespace SyteVik
{
    public class IAPManager
    {
        private List<InAppBillingProduct> PProducts;
		private bool PPurchased;
        private static IAPManager PIAPManager;
		/// <summary>
		/// These are all the product ids queried in Init. Only the first two are matched by
		/// ProcessPreviousPurchasesList.
		/// </summary>
		private readonly string[] MyIAPIds = { "iap_clnnpoelife", "iap_clnnremoveads", "iap_clnnpgem1000", "iap_clnnpgem3500", "iap_clnnpgem6000", "iap_clnnpgem13500", "iap_clnnpgem30000" };
		private List<InAppBillingPurchase> PPreviousPurchases;
		private string PProductId = string.Empty;

        public List<InAppBillingProduct> Products
		{
            get
			{
                return PProducts;
			}
		}

		public CNPlayerSprite Player
		{
			get; set;
		}

        public bool Purchased
        {
            get
            {
                return PPurchased;
            }
        }

		public string ProductId
		{
			get
			{
				return PProductId;
			}
		}

        public static IAPManager Instance
		{
			get
			{
				return PIAPManager;
			}
		}

		public List<InAppBillingPurchase> PreviousPurchases
		{
			get
			{
				return PPreviousPurchases;
			}
		}

		static IAPManager()
		{
			PIAPManager = new IAPManager();
        }

		public IAPManager()
		{
			PProducts = new List<InAppBillingProduct>();
			PPreviousPurchases = new List<InAppBillingPurchase>();
			Player = null;
        }

		/// <summary>
		/// Connects to the App Store and fetches the list of IAP purchases
		/// </summary>
		public void Init()
		{
			// Init returns at once. Both lists are cleared and then filled on the task, so readers
			// see empty lists until it finishes, and the lists stay empty if the connection fails.
			Task.Run(async () =>
			{
				PProducts.Clear();
				PPreviousPurchases.Clear();
				var productIds = MyIAPIds;

				try
				{
					var billing = CrossInAppBilling.Current;
					var connected = await billing.ConnectAsync(true);
					if (connected)
					{
						// get purchasable products
						var MyProducts = await billing.GetProductInfoAsync(ItemType.InAppPurchase, productIds);
						PProducts.AddRange(MyProducts);

						// get previously purchased products
						var MyPreviousPurchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);
						PPreviousPurchases.AddRange(MyPreviousPurchases);
					}
				}
				finally
				{
					await CrossInAppBilling.Current.DisconnectAsync();
				}
			});
		}

		public void PurchaseProduct(string productId)
		{
			Task.Run(async () =>
			{
				// Both fields are reset before the store is contacted, so a failed or cancelled
				// purchase leaves Purchased false with ProductId still set.
				PPurchased = false;
				PProductId = productId;

				try 
				{
					var MyBilling = CrossInAppBilling.Current;
					var MyConnected = await MyBilling.ConnectAsync(true);
					if (MyConnected)
					{
						var MyPurchase = await MyBilling.PurchaseAsync(productId, ItemType.InAppPurchase);
						if (MyPurchase != null && MyPurchase.State == Plugin.InAppBilling.PurchaseState.Purchased)
						{
							PPurchased = true;
						}

						// A completed purchase is consumed after Purchased has been set.
						if (MyPurchase != null && MyPurchase.State == Plugin.InAppBilling.PurchaseState.Purchased)
						{
							// Consume purchase
							await CrossInAppBilling.Current.ConsumePurchaseAsync(MyPurchase.ProductId, MyPurchase.PurchaseToken);
						}
					}
				}
				finally
				{
					await CrossInAppBilling.Current.DisconnectAsync();

					// This runs in the finally block, so the player's handler is scheduled even
					// after a failed connection or an exception, and it then reads Purchased as
					// false. Clearing Player limits each assignment to one callback, and the 0.0
					// delay runs it on the next scheduler tick.
					if (Player != null)
					{
						Player.ScheduleOnce(Player.ProcessInAppPurchase, 0.0f);
						Player = null;
					}
				}
			});
		}

		/// <summary>
		/// With refresh false, the store is not contacted; the list cached by Init or by the last
		/// refresh is checked instead. With refresh true, the check and the Player callback run
		/// after the store has disconnected.
		/// </summary>
		public void RestorePurchases(bool refresh)
		{
			if (refresh)
			{
				Task.Run(async () =>
				{
					PPreviousPurchases.Clear();

					try
					{
						var billing = CrossInAppBilling.Current;
						var connected = await billing.ConnectAsync(true);
						if (connected)
						{
							// get previously purchased products
							var MyPurchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.InAppPurchase);
							PPreviousPurchases.AddRange(MyPurchases);
						}
					}
					finally
					{
						await CrossInAppBilling.Current.DisconnectAsync();
					}

					//
					// check list for removeads
					//
					ProcessPreviousPurchasesList();

					if (Player != null)
					{
						Player.ScheduleOnce(Player.ProcessInAppRestore, 0.0f);
						Player = null;
					}
				});
			}
			else
			{
				//
				// check list for restore
				//
				ProcessPreviousPurchasesList();
			}
		}

		/// <summary>
		/// Because the checks are joined with else-if, a purchase can set at most one flag. Flags
		/// that are already true are never cleared, and settings are saved once, only if something
		/// changed.
		/// </summary>
		private void ProcessPreviousPurchasesList()
		{
			//
			// check list
			//
			bool NeedsSave = false;
			foreach (InAppBillingPurchase MyPurchase in PPreviousPurchases)
			{
				if (!Settings.RemoveAds && MyPurchase.ProductId == "iap_clnnremoveads")
				{
					Settings.RemoveAds = true;
					NeedsSave = true;
				}
				else if (!Settings.PreOrdered && MyPurchase.ProductId == "iap_clnnpoelife")
				{
					Settings.PreOrdered = true;
					NeedsSave = true;
				}
			}

			if (NeedsSave)
			{
				Settings.SaveSettings();
			}
		}
	}
}
