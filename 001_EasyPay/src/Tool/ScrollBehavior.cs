/*
 * Makes an ItemsControl scroll like a ticker. A timer started on attach fires every two seconds,
 * and each tick slides TargetTransform up by one ItemHeight over 400 ms. When the slide ends, the
 * first item of an IList ItemsSource moves to the end and the offset returns to zero. Detaching
 * stops the timer and unhooks its handler.
 */
using System.Windows.Interactivity;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace EasyPay.Tool
{
    public class ScrollBehavior : Behavior<ItemsControl>
    {
        /// <summary>
        /// Height of one scroll step in device-independent pixels. With the default of 30, each
        /// tick animates Y from 0 to -30.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(ScrollBehavior), new PropertyMetadata(30.0));

        public static readonly DependencyProperty TargetTransformProperty =
            DependencyProperty.Register("TargetTransform", typeof(TranslateTransform), typeof(ScrollBehavior), new PropertyMetadata(null));

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        public TranslateTransform TargetTransform
        {
            get => (TranslateTransform)GetValue(TargetTransformProperty);
            set => SetValue(TargetTransformProperty, value);
        }

        private DispatcherTimer _timer;

        protected override void OnAttached()
        {
            base.OnAttached();
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(2) // 滚动间隔
            };
            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Tick -= Timer_Tick;
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            StartScrollAnimation();
        }

        /// <summary>
        /// With no transform, or fewer than two items, a tick does nothing, but the timer keeps
        /// running and checks again on the next tick.
        /// </summary>
        private void StartScrollAnimation()
        {
            // 检查是否有数据时才启动动画
            if (TargetTransform == null || AssociatedObject.Items.Count < 2)
                return;

            var offsetAnimation = new DoubleAnimation
            {
                From = 0,
                To = -ItemHeight,
                Duration = TimeSpan.FromMilliseconds(400),
                FillBehavior = FillBehavior.HoldEnd
            };

            offsetAnimation.Completed += (s, e) =>
            {
                // 移动集合的第一项到末尾
                TargetTransform.Y = -ItemHeight;
                // Items rotate only when ItemsSource is an IList. With items added directly,
                // ItemsSource is null, so the slide still plays but the order never changes.
                var itemsSource = AssociatedObject.ItemsSource as IList;
                if (itemsSource != null && itemsSource.Count > 1)
                {
                    var firstItem = itemsSource[0];
                    itemsSource.RemoveAt(0);
                    itemsSource.Add(firstItem);
                }

                //  动画完成后静态属性变更。
                TargetTransform.BeginAnimation(TranslateTransform.YProperty, null);
                // The animation is cleared first because an animated Y hides any local value.
                // Resetting Y to 0 after the rotation puts the new first item where the old one
                // started.
                TargetTransform.Y = 0;
            };

            TargetTransform.BeginAnimation(TranslateTransform.YProperty, offsetAnimation);
        }



    }
}
