/*
 * Plain data shapes for a user's order history: UserOrdersModel wraps a success flag, status code,
 * timestamp and a list of OrderModel entries, each carrying an amount, order identifiers, state
 * text and creation date.
 */
using System.Collections.Generic;

namespace EasyPay.Model
{
    public class UserOrdersModel
    {
        public bool succ { get; set; }
        public int statusCode { get; set; }

        public  List<OrderModel> data { get; set; }

        public long time { get; set; }
    }

    public class OrderModel    {
        public int vipLength { get; set; }
        public string orderNo { get; set; }
        public float orderAmount { get; set; }
        public string subject { get; set; }
        public string datasource { get; set; }
        public string outTradeNo { get; set; }
        public string state { get; set; }
        public string createDate { get; set; }
    }
}
