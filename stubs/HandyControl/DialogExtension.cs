// Stand-in for HandyControl's dialog extensions, which NuGet here does not serve.
using System;
using System.Threading.Tasks;
using System.Windows;
using HandyControl.Controls;

namespace HandyControl.Tools.Extension
{
    public interface IDialogResultable<T>
    {
        T Result { get; set; }

        Action CloseAction { get; set; }
    }

    public static class DialogExtension
    {
        private static object ViewModel(Dialog dialog)
        {
            return (dialog.Content as FrameworkElement)?.DataContext;
        }

        // Completes with the view model's Result once the dialog closes; the view model's
        // CloseAction closes it.
        public static Task<T> GetResultAsync<T>(this Dialog dialog)
        {
            var done = new TaskCompletionSource<T>();
            var resultable = ViewModel(dialog) as IDialogResultable<T>;
            if (resultable != null) resultable.CloseAction = dialog.Close;
            dialog.Closed += (s, e) => done.TrySetResult(resultable != null ? resultable.Result : default(T));
            return done.Task;
        }

        public static Dialog Initialize<TViewModel>(this Dialog dialog, Action<TViewModel> configure)
        {
            if (ViewModel(dialog) is TViewModel viewModel) configure(viewModel);
            return dialog;
        }
    }
}
