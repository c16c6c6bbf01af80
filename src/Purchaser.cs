using UnityEngine;
using UnityEngine.Purchasing;

namespace GameIAP
{
    /// <summary>
    /// In-app purchases: box levels ("box1".."box9") and spawn speed ("speed1".."speed9").
    /// </summary>
    public class Purchaser : SingletonMono<Purchaser>, IStoreListener
    {
        private IStoreController StoreController;
        private IExtensionProvider StoreExtensions;

        // The product being bought and what to do once it is paid.
        private string BuyingId;
        private BuyAfterDo AfterBuy;

        private void Start()
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (string name in new[] { "box", "speed" })
                for (int i = 1; i <= 9; i++) builder.AddProduct(name + i, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Buys a box level; AfterBuyDo runs only once the store reports it paid.
        /// </summary>
        public void BuyUpgradeBuilding(int index, BuyAfterDo AfterBuyDo)
        {
            BuyProduct("box" + index, AfterBuyDo);
        }

        /// <summary>
        /// Buys a spawn speed; AfterBuyDo runs only once the store reports it paid.
        /// </summary>
        public void BuySpawnTime(int index, BuyAfterDo AfterBuyDo)
        {
            BuyProduct("speed" + index, AfterBuyDo);
        }

        /// <summary>
        /// The store's price text, empty before the store is ready or for an unknown product.
        /// </summary>
        public string ProductPrice(string productId)
        {
            Product product = StoreController?.products.WithID(productId);
            return product == null ? "" : product.metadata.localizedPriceString;
        }

        public void RestorePurchases()
        {
            if (StoreExtensions == null) { Debug.Log("Restore: store not ready"); return; }
            StoreExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("Restore finished: " + result));
        }

        private void BuyProduct(string productId, BuyAfterDo afterBuyDo)
        {
            Product product = StoreController?.products.WithID(productId);
            if (product == null) { Debug.Log("Purchase unavailable: " + productId); return; }
            BuyingId = productId;
            AfterBuy = afterBuyDo;
            StoreController.InitiatePurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            StoreController = controller;
            StoreExtensions = extensions;
        }

        // The store reports the purchase paid.
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            string id = e.purchasedProduct.definition.id;
            Debug.Log("Purchase paid: " + id);
            if (id == BuyingId && AfterBuy != null)
            {
                BuyAfterDo afterBuy = AfterBuy;
                AfterBuy = null;
                afterBuy();
            }
            return PurchaseProcessingResult.Complete;
        }

        // Not paid: nothing is given.
        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
            AfterBuy = null;
        }
    }
}
