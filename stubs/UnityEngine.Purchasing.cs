// Stand-in for Unity IAP with the Google Play store. It lists store.tsv (id, title, description, price), and
// answers a purchase unpaid unless a test sets StoreController.AnswerPaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum InitializationFailureReason { NoProductsAvailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum PurchaseProcessingResult { Complete }

	public interface IExtensionProvider { }

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<string> productIds = new List<string>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public T Configure<T>() => (T)(object)this;

		public void SetPublicKey(string key) { }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			productIds.Add(id);
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id;
	}

	public class ProductMetadata
	{
		public string localizedTitle;
		public string localizedDescription;
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
	}

	public class ProductCollection
	{
		public Product[] all;

		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public static class UnityPurchasing
	{
		// Offers the configured products that the store lists.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Unlike Unity IAP, which asks the store and answers the listener later, this stub
			// reads the products from store.tsv and calls OnInitialized or OnInitializeFailed
			// before Initialize returns.
			var all = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "store.tsv"))
				.Select(line => line.Split('\t'))
				.Where(fields => builder.productIds.Contains(fields[0]))
				.Select(fields => new Product
				{
					definition = new ProductDefinition { id = fields[0] },
					metadata = new ProductMetadata { localizedTitle = fields[1], localizedDescription = fields[2], localizedPriceString = fields[3] }
				}).ToArray();
			if (all.Length == 0)
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else
			{
				var controller = new StoreController { listener = listener, products = new ProductCollection { all = all } };
				listener.OnInitialized(controller, controller);
			}
		}
	}

	public class StoreController : IStoreController, IExtensionProvider
	{
		/// <summary>Only a test sets this; the store otherwise answers every purchase unpaid.</summary>
		public static bool AnswerPaid;
		internal IStoreListener listener;

		public ProductCollection products { get; internal set; }

		public void InitiatePurchase(string productId)
		{
			var product = products.WithID(productId);
			// The answer comes before InitiatePurchase returns, and the result of ProcessPurchase
			// is ignored; Unity IAP answers only after the store's purchase flow.
			if (AnswerPaid)
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			else
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
