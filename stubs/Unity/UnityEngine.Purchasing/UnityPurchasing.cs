// Stand-in of Unity IAP (UnityEngine.Purchasing): a store with no payment behind it. Initialisation lists the products the game names
// (with no price), and every purchase fails; no receipt is ever given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		Unknown
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	/// <summary>The store-specific extensions; this store has none.</summary>
	public interface IExtensionProvider
	{
	}

	public interface IPurchasingModule
	{
	}

	/// <summary>The module of the platform's stores; here no store takes payment.</summary>
	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule s_instance;

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (s_instance == null) s_instance = new StandardPurchasingModule();
			return s_instance;
		}
	}

	/// <summary>The products to ask the store for.</summary>
	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>Adds a product (once per id).</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (string.IsNullOrEmpty(id)) throw new ArgumentException("a product needs an id", "id");
			if (!m_products.Any(p => p.id == id)) m_products.Add(new ProductDefinition(id, id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	/// <summary>What the store says of a product; with no store here there is no price: 0, with empty strings.</summary>
	public class ProductMetadata
	{
		internal ProductMetadata(string priceString, decimal price, string currencyCode)
		{
			localizedPriceString = priceString;
			localizedPrice = price;
			isoCurrencyCode = currencyCode;
		}

		public string localizedPriceString { get; private set; }
		public decimal localizedPrice { get; private set; }
		public string isoCurrencyCode { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>Never bought here, so never a receipt or a transaction.</summary>
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
		public string receipt { get; private set; }
		public string transactionID { get; private set; }
	}

	public class ProductCollection
	{
		readonly Product[] m_all;

		internal ProductCollection(Product[] all) { m_all = all; }

		public Product[] all { get { return m_all; } }

		internal Product WithID(string id) { return m_all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Starts the store. On the next frame the listener hears OnInitialized with every product the builder names (no price), or
		/// OnInitializeFailed(NoProductsAvailable) when it names none.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (listener == null) throw new ArgumentNullException("listener");
			if (builder == null) throw new ArgumentNullException("builder");
			Product[] products = builder.m_products.Select(d => new Product(d, new ProductMetadata("", 0m, ""))).ToArray();
			EngineLoop.PostToMainThread(() =>
			{
				if (products.Length == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				listener.OnInitialized(new UnpaidStoreController(listener, new ProductCollection(products)), new NoExtensions());
			});
		}
	}

	sealed class NoExtensions : IExtensionProvider
	{
	}

	/// <summary>
	/// The controller of a store with no payment behind it. A purchase ends, on the next frame, in OnPurchaseFailed: ProductUnavailable
	/// for an id it does not list, ExistingPurchasePending while another purchase of that product is under way, else
	/// PurchasingUnavailable. ProcessPurchase is never called.
	/// </summary>
	sealed class UnpaidStoreController : IStoreController
	{
		readonly IStoreListener m_listener;
		readonly ProductCollection m_products;
		readonly HashSet<string> m_inFlight = new HashSet<string>();

		internal UnpaidStoreController(IStoreListener listener, ProductCollection products)
		{
			m_listener = listener;
			m_products = products;
		}

		public ProductCollection products { get { return m_products; } }

		public void InitiatePurchase(string productId)
		{
			Product product = m_products.WithID(productId);
			PurchaseFailureReason reason;
			if (product == null)
			{
				product = new Product(new ProductDefinition(productId, productId, ProductType.Consumable), new ProductMetadata("", 0m, ""));
				reason = PurchaseFailureReason.ProductUnavailable;
			}
			else if (!m_inFlight.Add(productId))
			{
				reason = PurchaseFailureReason.ExistingPurchasePending;
			}
			else
			{
				reason = PurchaseFailureReason.PurchasingUnavailable;
			}
			Debug.Log("UnityPurchasing: no payment is possible here; the purchase of '" + productId + "' fails: " + reason);
			EngineLoop.PostToMainThread(() =>
			{
				if (reason != PurchaseFailureReason.ExistingPurchasePending) m_inFlight.Remove(productId);
				m_listener.OnPurchaseFailed(product, reason);
			});
		}

		public void ConfirmPendingPurchase(Product product)
		{
			Debug.LogWarning("UnityPurchasing.ConfirmPendingPurchase: nothing is pending (no purchase is ever made here): " + (product != null ? product.definition.id : "null"));
		}
	}
}
