// Stand-in for the billing plug-in: a store that answers unpaid. Its answers come as events on a later
// frame, through the event manager in the scene. Only a test's own call (Grant) pays for a product.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_EVERYTHING }

    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public int checkInventoryTimeoutMs;
        public int discoveryTimeoutMs;
        public OptionsVerifyMode verifyMode;
        public string[] prefferedStoreNames;
        public string[] availableStoreNames;
        public Dictionary<string, string> storeKeys;
        public SearchStrategy storeSearchStrategy;
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public class Purchase
    {
        public string Sku;
    }

    public class SkuDetails
    {
        public string Sku;
        public string Price;
    }

    public class Inventory
    {
        internal readonly Dictionary<string, SkuDetails> details = new Dictionary<string, SkuDetails>();
        internal readonly List<Purchase> purchases = new List<Purchase>();

        public SkuDetails GetSkuDetails(string sku) => details[sku];
        public List<Purchase> GetAllPurchases() => purchases;
    }

    public class OpenIABEventManager : MonoBehaviour
    {
        public static Action billingSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<string> purchaseFailedEvent;

        // Delivers the answers the store gave before this Update; those it gives meanwhile wait a frame.
        void Update()
        {
            for (int n = OpenIAB.answers.Count; n > 0; n--)
            {
                OpenIAB.answers.Dequeue()();
            }
        }
    }

    public static class OpenIAB
    {
        // The store's products and their prices.
        static readonly Dictionary<string, string> catalogue = new Dictionary<string, string> {
            { "unlock_all", "$2.99" }, { "tyni_coins", "$0.99" }, { "medium_coins", "$1.99" }, { "large_coins", "$4.99" } };
        static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();
        static readonly List<Purchase> held = new List<Purchase>();
        internal static readonly Queue<Action> answers = new Queue<Action>();

        public static void mapSku(string sku, string storeName, string storeSku) => storeSkus[sku] = storeSku;

        public static void init(Options options) => answers.Enqueue(() => OpenIABEventManager.billingSupportedEvent?.Invoke());

        public static void queryInventory(string[] skus)
        {
            Inventory inventory = new Inventory();
            foreach (string sku in skus)
            {
                inventory.details[sku] = new SkuDetails { Sku = sku, Price = catalogue[storeSkus[sku]] };
            }
            inventory.purchases.AddRange(held);
            answers.Enqueue(() => OpenIABEventManager.queryInventorySucceededEvent?.Invoke(inventory));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            Purchase paid = held.Find(p => p.Sku == sku);
            if (paid != null)
            {
                answers.Enqueue(() => OpenIABEventManager.purchaseSucceededEvent?.Invoke(paid));
                return;
            }
            answers.Enqueue(() =>
            {
                Debug.Log("Purchase of " + sku + " failed: not paid");
                OpenIABEventManager.purchaseFailedEvent?.Invoke("not paid");
            });
        }

        public static void consumeProduct(Purchase purchase) => held.Remove(purchase);

        // A test's own call: the player has paid for this product, and the store holds the purchase.
        public static void Grant(string sku) => held.Add(new Purchase { Sku = sku });

        // A fresh store, for a test.
        public static void Reset()
        {
            held.Clear();
            answers.Clear();
            OpenIABEventManager.billingSupportedEvent = null;
            OpenIABEventManager.queryInventorySucceededEvent = null;
            OpenIABEventManager.purchaseSucceededEvent = null;
        }
    }
}
