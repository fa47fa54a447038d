/*
 * Only keeps a reference to the evaluation window it serves.
 */
using System.Windows;

namespace EasyPay.ViewModel
{
    /// <summary>
    /// 评价窗口的视图模型，持有其窗口
    /// </summary>
    public class EvaluationWindowViewModel
    {
        public Window Window { get; set; }
    }
}
