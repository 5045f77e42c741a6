// Stand-in for Plugin.InAppBilling: billing that answers unpaid. Products are listed with a price, a purchase is cancelled and nothing is owned, unless a test sets NextPurchaseState or OwnedPurchases.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
	public enum ItemType
	{
		InAppPurchase,
		Subscription
	}

	public enum PurchaseState
	{
		Purchased,
		Canceled,
		PaymentPending,
		Unknown
	}

	public class InAppBillingProduct
	{
		public string ProductId { get; set; }
		public string LocalizedPrice { get; set; }
		public string CurrencyCode { get; set; }
	}

	public class InAppBillingPurchase
	{
		public string ProductId { get; set; }
		public string PurchaseToken { get; set; }
		public PurchaseState State { get; set; }
	}

	public interface IInAppBilling
	{
		Task<bool> ConnectAsync(bool enablePendingPurchases = true);
		Task DisconnectAsync();
		Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
		Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
		Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
		Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken);
	}

	public class InAppBillingImplementation : IInAppBilling
	{
		public string LocalizedPrice = "$0.99";
		public string CurrencyCode = "USD";
		// The outcome of the next PurchaseAsync; null means the user cancels it (the call answers null).
		public PurchaseState? NextPurchaseState;
		public readonly List<InAppBillingPurchase> OwnedPurchases = new List<InAppBillingPurchase>();

		public bool IsConnected { get; private set; }

		public Task<bool> ConnectAsync(bool enablePendingPurchases = true)
		{
			IsConnected = true;
			return Task.FromResult(true);
		}

		public Task DisconnectAsync()
		{
			IsConnected = false;
			return Task.CompletedTask;
		}

		public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
		{
			IEnumerable<InAppBillingProduct> products = productIds.Select(id => new InAppBillingProduct { ProductId = id, LocalizedPrice = LocalizedPrice, CurrencyCode = CurrencyCode }).ToList();
			return Task.FromResult(products);
		}

		public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
		{
			lock (OwnedPurchases)
				return Task.FromResult<IEnumerable<InAppBillingPurchase>>(OwnedPurchases.ToList());
		}

		public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
		{
			PurchaseState? state = NextPurchaseState;
			NextPurchaseState = null;
			if (state == null)
				return Task.FromResult<InAppBillingPurchase>(null);
			InAppBillingPurchase purchase = new InAppBillingPurchase { ProductId = productId, PurchaseToken = System.Guid.NewGuid().ToString(), State = state.Value };
			if (state == PurchaseState.Purchased)
			{
				lock (OwnedPurchases)
					OwnedPurchases.Add(purchase);
			}
			return Task.FromResult(purchase);
		}

		public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken)
		{
			lock (OwnedPurchases)
				return Task.FromResult(OwnedPurchases.RemoveAll(p => p.ProductId == productId && p.PurchaseToken == purchaseToken) > 0);
		}
	}

	public static class CrossInAppBilling
	{
		public static IInAppBilling Current { get; } = new InAppBillingImplementation();
	}
}
