// Stand-in for Prime31's GooglePurchase and GoogleSkuInfo (Google Play in-app billing plug-in): an owned purchase and a product's store details.
namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;

        public GooglePurchase(string productId)
        {
            this.productId = productId;
        }
    }

    public class GoogleSkuInfo
    {
        public string productId;
        public string price;

        public GoogleSkuInfo(string productId, string price)
        {
            this.productId = productId;
            this.price = price;
        }
    }
}
