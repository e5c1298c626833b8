// Stand-in for Prime31's Google Play in-app billing plug-in (GoogleIAB): a store that answers unpaid, with prices from catalogue.csv in this folder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        private static bool paid = false;
        private static List<string> ownedProductIds = new List<string>();
        private static Dictionary<string, GoogleSkuInfo> catalogue = null;

        static GoogleIAB()
        {
            EngineHost.onReset += reset;
        }

        private static void reset()
        {
            paid = false;
            ownedProductIds.Clear();
        }

        // Only tests call this: while set, a purchase is paid for and succeeds.
        public static void setPaidForTests(bool isPaid)
        {
            paid = isPaid;
        }

        // Only tests call this: the player owns the product, as if bought on an earlier install.
        public static void setOwnedForTests(string productId)
        {
            if (!ownedProductIds.Contains(productId))
            {
                ownedProductIds.Add(productId);
            }
        }

        public static void init(string publicKey)
        {
            EngineHost.Print("store: billing started");
            GoogleIABManager.raiseBillingSupported();
        }

        // Answers with every owned purchase and the details of the asked products the catalogue sells.
        public static void queryInventory(string[] skus)
        {
            Dictionary<string, GoogleSkuInfo> sold = loadCatalogue();
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            for (int i = 0; i < ownedProductIds.Count; i++)
            {
                purchases.Add(new GooglePurchase(ownedProductIds[i]));
            }
            List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
            for (int i = 0; i < skus.Length; i++)
            {
                if (sold.ContainsKey(skus[i]))
                {
                    skuInfos.Add(sold[skus[i]]);
                }
            }
            EngineHost.Print("store: inventory " + skuInfos.Count + " products, " + purchases.Count + " owned");
            GoogleIABManager.raiseQueryInventorySucceeded(purchases, skuInfos);
        }

        public static void purchaseProduct(string sku)
        {
            if (!loadCatalogue().ContainsKey(sku))
            {
                EngineHost.Print("store: purchase " + sku + " refused: item unavailable");
                GoogleIABManager.raisePurchaseFailed("Item unavailable", 4);
                return;
            }
            if (!paid)
            {
                EngineHost.Print("store: purchase " + sku + " refused: payment not completed");
                GoogleIABManager.raisePurchaseFailed("Payment not completed", 1);
                return;
            }
            if (!ownedProductIds.Contains(sku))
            {
                ownedProductIds.Add(sku);
            }
            EngineHost.Print("store: purchase " + sku + " paid");
            GoogleIABManager.raisePurchaseSucceeded(new GooglePurchase(sku));
        }

        public static void consumeProduct(string sku)
        {
            if (ownedProductIds.Remove(sku))
            {
                EngineHost.Print("store: consumed " + sku);
            }
            else
            {
                EngineHost.Print("store: consume " + sku + " refused: item not owned");
            }
        }

        // catalogue.csv: one product a line, "productId,title,price", after a header line (the title is not used).
        private static Dictionary<string, GoogleSkuInfo> loadCatalogue()
        {
            if (catalogue == null)
            {
                catalogue = new Dictionary<string, GoogleSkuInfo>();
                string path = Path.Combine(Path.GetDirectoryName(typeof(GoogleIAB).Assembly.Location), "Prime31", "catalogue.csv");
                string[] lines = File.ReadAllLines(path);
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cells = lines[i].Split(',');
                    if (cells.Length >= 3)
                    {
                        catalogue[cells[0].Trim()] = new GoogleSkuInfo(cells[0].Trim(), cells[2].Trim());
                    }
                }
            }
            return catalogue;
        }
    }
}
