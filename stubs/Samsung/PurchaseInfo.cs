// Stand-in for the Samsung In-App Purchase plugin's receipts: the Galaxy Store isn't on this
// machine, so nothing is purchased and none of these is ever handed out.
namespace Samsung
{
    public class PurchasedInfo
    {
        public string ReceiptId { get; }
    }

    public class OwnedProductVo
    {
        public string ReceiptId { get; }
    }
}
