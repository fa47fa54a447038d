/*
 * Backs the payment QR dialog. On load it requests a WeChat payment for Privilege. The Alipay and
 * WeChat commands each register a pay type, await Purchase, then show the returned text as a QR
 * image or show the disconnect view, and keep the order number. Closing clears Result and invokes
 * CloseAction, then refreshes the login and looks up the historical order matching the last
 * successful purchase.
 */
using EasyPay.Tool;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using TorlaVex.AnalysisReport;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Linq;
using HandyControl.Tools.Extension;
using System.Windows.Media.Imaging;

namespace EasyPay.ViewModel
{
    /// <summary>
    /// 支付二维码
    /// </summary>
    public class QRCodeViewModel : ViewModelBase, IDialogResultable<object>
    {

        /// <summary>
        /// 商品详情
        /// </summary>
        public PrivilegeItem Privilege { get; set; }
        /// <summary>
        /// 页面加载命令
        /// </summary>
        public RelayCommand LoadedCommand { get; set; }
        /// <summary>
        /// 关闭商品页面命令
        /// </summary>
        public RelayCommand CloseCommand { get; set; }
        /// <summary>
        /// 支付宝支付命令
        /// </summary>
        public RelayCommand AliPayCommand { get; set; }
        /// <summary>
        /// 微信支付命令
        /// </summary>
        public RelayCommand WechatCommand { get; set; }
        /// <summary>
        /// 当前支付命令执行结果
        /// </summary>
        public PayResult CurrentPayResult { get; set; }
        /// <summary>
        /// 支付通道
        /// </summary>
        public string PayChannel { get; set; }
        /// <summary>
        /// 订单
        /// </summary>
        public string PurchaseOrder { get; set; }
        bool isShowDisconnect = false;
        /// <summary>
        /// 是否显示中断
        /// </summary>
        public bool IsShowDisconnect
        {
            get { return isShowDisconnect; }
            set { Set(ref isShowDisconnect, value); }
        }
        public object Result{ get; set; }
        public Action CloseAction{ get; set; }
        bool isShowProgressBar;
        /// <summary>
        /// 是否显示进度条
        /// </summary>
        public bool IsShowProgressBar
        {
            get { return isShowProgressBar; }
            set { Set(ref isShowProgressBar, value); }
        }

        BitmapImage qr;
        /// <summary>
        /// 支付二维码
        /// </summary>
        public BitmapImage QR
        {
            get { return qr; }
            set { Set(ref qr, value); }
        }
        /// <summary>
        /// 页面加载执行该方法
        /// </summary>
        public void Loaded()
        {
            // 加载微信二维码
            OnWechat();
        }
        public QRCodeViewModel()
        {
            // The false argument leaves keepTargetAlive off, so each command refers to this view
            // model's method through a weak reference.
            CloseCommand = new RelayCommand(OnClose, false);
            AliPayCommand = new RelayCommand(OnAliPay, false);
            WechatCommand = new RelayCommand(OnWechat, false);
            LoadedCommand = new RelayCommand(Loaded, false);
        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        public async void OnClose()
        {
            try
            {
                // The dialog closes before the network refresh starts, so closing does not wait on
                // it.
                Result = null;
                CloseAction?.Invoke();
                // 重新获取用户信息
                await UserAccountHelper.DefaultAccount.DefaultUserLoginAsync(false);

                (bool isSuccess, List<Model.OrderModel> orders) = await UserAccountHelper.DefaultAccount.GetHistoricalOrders();
                if (isSuccess)
                {

                    if (CurrentPayResult != null)
                    {
                        // Picks the first order that has a non-blank orderNo, state "1" and an
                        // outTradeNo equal to the last successful purchase's order. An order with
                        // an orderNo but a null state throws here, and the empty catch absorbs it.
                        var order = orders?.Where(x => !string.IsNullOrWhiteSpace(x.orderNo) && x.state.Equals("1")).
                            FirstOrDefault(x => x.outTradeNo == CurrentPayResult.PurchaseOrder);
                        if (order != null)
                        {
                            double amount = 0;
                            double.TryParse(Privilege.Price, out amount);
                        }
                    }
                }
                else
                {
                    // A failed order query only sends an analytics event; the user sees nothing.
                    AnalysisReportHelper.Report_CustomEvent("查询历史订单出错", null);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 支付宝支付
        /// </summary>
        public async void OnAliPay()
        {
            PayChannel = "alipay";
            IsShowProgressBar = true;
            UserAccountHelper.DefaultAccount.SetWin32PayType(() =>
            {
                return LoginType.ALI;
            });
            var payResult = await UserAccountHelper.DefaultAccount.Purchase(Privilege);
            ProcessResult(payResult);
            // PurchaseOrder is copied from every result, failed ones included. CurrentPayResult
            // keeps only the last successful one, which OnClose matches against.
            PurchaseOrder = payResult.PurchaseOrder;
            IsShowProgressBar = false;
        }
        /// <summary>
        /// 微信支付
        /// </summary>
        public async void OnWechat()
        {
            // Same flow as OnAliPay, using channel wechat and LoginType.WeChat. Loaded calls this
            // method, so the WeChat code is the first one shown.
            PayChannel = "wechat";
            IsShowProgressBar = true;
            UserAccountHelper.DefaultAccount.SetWin32PayType(() =>
            {
                return LoginType.WeChat;
            });
            var payResult = await UserAccountHelper.DefaultAccount.Purchase(Privilege);
            ProcessResult(payResult);
            PurchaseOrder = payResult.PurchaseOrder;
            IsShowProgressBar = false;
        }
        /// <summary>
        /// 处理支付结果
        /// </summary>
        /// <param name="payResult"></param>
        public void ProcessResult(PayResult payResult)
        {
            try
            {
                // On success the result is kept for OnClose, and its SuccessMessage text is drawn
                // as a QR code at version 5 with 4-pixel modules. On failure the image is cleared
                // and the disconnect view shows.
                if (payResult.IsSuccess)
                {
                    CurrentPayResult = payResult;
                    IsShowDisconnect = false;
                    QR = Code(payResult.SuccessMessage, 5, 4);
                }
                else
                {
                    IsShowDisconnect = true;
                    QR = null;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="msg">二维码信息</param>
        /// <param name="version">版本</param>
        /// <param name="pixel">尺寸</param>
        /// <returns></returns>
        public static BitmapImage Code(string msg, int version, int pixel)
        {
            // The text is encoded at fixed version 5 with ECC level L and forced to UTF-8 with a
            // BOM and ECI marker. QRCoder throws if the text does not fit; ProcessResult's catch
            // then leaves the previous image shown.
            QRCodeGenerator codeGenerator = new QRCodeGenerator();//实例化二维码生成器
            //生成二维码数据
            QRCodeData codeData = codeGenerator.CreateQrCode(msg, QRCodeGenerator.ECCLevel.L, true, true,
                            QRCodeGenerator.EciMode.Utf8, version);
            //使用Bitmap绘制二维码图像
            QRCode qrcode = new QRCode(codeData);
            // Four pixels per module, black on white, with no icon, so the 32 and 2 icon-size and
            // border arguments have no effect. The quiet zone is drawn.
            var bitmap = qrcode.GetGraphic(pixel, System.Drawing.Color.Black, System.Drawing.Color.White, null, 32, 2, true, null);
            // Converting through PNG keeps the module edges sharp.
            return bitmap.ToBitmapImage();
        }
    }
}
