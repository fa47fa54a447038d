// Stand-in for HandyControl's Dialog, which NuGet here does not serve: it shows a content over the
// panel whose Dialog.Token matches, or in a window of its own where none does.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class Dialog : ContentControl
    {
        private static readonly Dictionary<string, Panel> Hosts = new Dictionary<string, Panel>();

        // The mask (Background) covers the host panel, takes its clicks, and the content sits on
        // it at the content alignments.
        static Dialog()
        {
            var mask = new FrameworkElementFactory(typeof(Border));
            mask.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(HorizontalAlignmentProperty, new TemplateBindingExtension(HorizontalContentAlignmentProperty));
            content.SetValue(VerticalAlignmentProperty, new TemplateBindingExtension(VerticalContentAlignmentProperty));
            mask.AppendChild(content);
            TemplateProperty.OverrideMetadata(typeof(Dialog), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Dialog)) { VisualTree = mask }));
        }

        public static readonly DependencyProperty TokenProperty = DependencyProperty.RegisterAttached(
            "Token", typeof(string), typeof(Dialog), new PropertyMetadata(null, OnTokenChanged));

        public static void SetToken(DependencyObject element, string value) { element.SetValue(TokenProperty, value); }

        public static string GetToken(DependencyObject element) { return (string)element.GetValue(TokenProperty); }

        private static void OnTokenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Panel panel && e.NewValue is string token) Hosts[token] = panel;
        }

        private Panel host;
        private Window window;

        public event EventHandler Closed;

        public static Dialog Show<T>(string token = "") where T : new()
        {
            return Show(new T(), token);
        }

        public static Dialog Show(object content, string token = "")
        {
            var dialog = new Dialog
            {
                Content = content,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
                Background = new SolidColorBrush(Color.FromArgb(0x66, 0, 0, 0))
            };
            if (token != null && Hosts.TryGetValue(token, out Panel panel))
            {
                dialog.host = panel;
                Grid.SetRowSpan(dialog, int.MaxValue);
                Grid.SetColumnSpan(dialog, int.MaxValue);
                panel.Children.Add(dialog);
            }
            else
            {
                dialog.window = new Window
                {
                    Content = dialog,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    Owner = Application.Current?.MainWindow
                };
                dialog.window.Closed += (s, e) => dialog.OnClosed();
                dialog.window.Show();
            }
            return dialog;
        }

        public void Close()
        {
            if (host != null)
            {
                host.Children.Remove(this);
                host = null;
                OnClosed();
            }
            else if (window != null)
            {
                window.Close();
            }
        }

        private void OnClosed()
        {
            window = null;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    // Stand-in for HandyControl's LoadingCircle: a ring drawn while it is visible.
    public class LoadingCircle : Control
    {
        public LoadingCircle()
        {
            Width = Height = 40;
        }

        /// <summary>
        /// This stub draws one static white ring and never animates, unlike HandyControl's
        /// LoadingCircle, which shows an animated circle of dots.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            double r = Math.Min(ActualWidth, ActualHeight) / 2 - 2;
            drawingContext.DrawEllipse(null, new Pen(Brushes.White, 4), new Point(ActualWidth / 2, ActualHeight / 2), r, r);
        }
    }
}
