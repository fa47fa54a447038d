namespace EasyPay.Model
{
    public class PurchaseItem
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }
        string displayPrice;
        /// <summary>
        /// 展示价格
        /// </summary>
        public string DisplayPrice
        {
            // Falls back to Price when blank, so assigning an empty string shows Price again.
            get
            {
                if (string.IsNullOrWhiteSpace(displayPrice))
                {
                    return Price;
                }
                return displayPrice;
            }
            set { displayPrice = value; }
        }
        /// <summary>
        /// 商品价格
        /// </summary>
        public string Price { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public string StoreID { get; set; }
        /// <summary>
        /// 是否为推荐
        /// </summary>
        public bool IsRecommand { get; set; }
        /// <summary>
        /// 购买的月数 等于 1 2 3 6 9 12 18 
        /// </summary>
        public int? VIPType { get; set; }
    }
}
