// Stand-in for Acr.UserDialogs (not served here): only the members the app calls.
// A dialog stays open on the screen stand-in until one of its buttons is pressed; the loading
// indicator is one shared flag that Loading() shows and Hide() clears.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
        void Hide();
    }

    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        IDisposable Alert(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true);
    }

    /// <summary>An open dialog: its texts and buttons, answered by Press.</summary>
    public class Dialog : IDisposable
    {
        private readonly TaskCompletionSource<string> _answer = new TaskCompletionSource<string>();

        public string Title { get; set; }
        public string Message { get; set; }
        public IList<string> Buttons { get; set; }
        /// <summary>The button that answers "cancel" (or the back key).</summary>
        public string CancelButton { get; set; }
        public Task<string> Answer => _answer.Task;

        public void Press(string button)
        {
            lock (UserDialogs.Open) UserDialogs.Open.Remove(this);
            _answer.TrySetResult(button);
        }

        public void Dispose() => Press(CancelButton);
    }

    public static class UserDialogs
    {
        /// <summary>The dialogs now on the screen, the newest last.</summary>
        public static readonly List<Dialog> Open = new List<Dialog>();

        /// <summary>Whether the loading indicator shows.</summary>
        public static bool IsLoading { get; private set; }

        public static IUserDialogs Instance { get; } = new ScreenDialogs();

        public static void Init(object activity) { }

        public static Dialog Show(string title, string message, string cancelButton, params string[] buttons)
        {
            var dialog = new Dialog { Title = title, Message = message, Buttons = buttons, CancelButton = cancelButton };
            lock (Open) Open.Add(dialog);
            return dialog;
        }

        private class ScreenDialogs : IUserDialogs, IProgressDialog
        {
            public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
            {
                return Alert(message, title, okText).Answer;
            }

            IDisposable IUserDialogs.Alert(string message, string title, string okText) => Alert(message, title, okText);

            private static Dialog Alert(string message, string title, string okText)
            {
                okText = okText ?? "OK";
                return Show(title, message, okText, okText);
            }

            public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
            {
                okText = okText ?? "OK";
                cancelText = cancelText ?? "Cancel";
                return await Show(title, message, cancelText, okText, cancelText).Answer == okText;
            }

            public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true)
            {
                IsLoading = show;
                return this;
            }

            public void Hide() => IsLoading = false;

            public void Dispose() => Hide();
        }
    }
}
