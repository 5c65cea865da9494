// Stand-in for Prism.Services.Dialogs: the dialog view model contract, its parameters and result.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        Abort = 3,
        Cancel = 2,
        Ignore = 5,
        No = 7,
        None = 0,
        OK = 1,
        Retry = 4,
        Yes = 6
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
    }

    public class DialogParameters : IDialogParameters, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        /// <summary>
        /// Adding a key that is already present throws in this stub, because entries live in a
        /// dictionary; Prism's DialogParameters keeps a list and accepts a repeated key.
        /// </summary>
        public void Add(string key, object value) => _entries.Add(key, value);
        public bool ContainsKey(string key) => _entries.ContainsKey(key);
        public T GetValue<T>(string key) => _entries.TryGetValue(key, out var value) ? (T)value : default;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; } = new DialogParameters();
        public ButtonResult Result { get; }

        public DialogResult() { }
        public DialogResult(ButtonResult result) => Result = result;
        public DialogResult(ButtonResult result, IDialogParameters parameters) : this(result) => Parameters = parameters;
    }

    public interface IDialogAware
    {
        string Title { get; }
        event Action<IDialogResult> RequestClose;
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
    }
}
