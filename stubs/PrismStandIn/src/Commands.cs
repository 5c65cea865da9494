// Stand-in for Prism.Commands: DelegateCommand (with ObservesProperty/ObservesCanExecute),
// DelegateCommand<T> and CompositeCommand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// Commands that pass Execute and CanExecute on to delegates; DelegateCommandBase raises
    /// CanExecuteChanged on the creating thread and whenever an observed property path changes, and
    /// CompositeCommand runs every registered command.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly List<PropertyObserver> _observers = new List<PropertyObserver>();

        /// <summary>
        /// The thread the command was made on (the UI's); a change raised on another thread is
        /// posted there, as bound controls may only be touched on their own thread.
        /// </summary>
        private readonly System.Threading.SynchronizationContext _context = System.Threading.SynchronizationContext.Current;

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            if (_context != null && _context != System.Threading.SynchronizationContext.Current)
                _context.Post(_ => CanExecuteChanged?.Invoke(this, EventArgs.Empty), null);
            else
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected abstract bool CanExecute(object parameter);
        protected abstract void Execute(object parameter);
        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);
        void ICommand.Execute(object parameter) => Execute(parameter);

        /// <summary>
        /// Raises CanExecuteChanged whenever any property along the expression's path
        /// (e.g. () => Element.Code) reports a change through INotifyPropertyChanged.
        /// </summary>
        protected void ObservesPropertyInternal<T>(Expression<Func<T>> propertyExpression) =>
            _observers.Add(new PropertyObserver(propertyExpression.Body, RaiseCanExecuteChanged));

        private class PropertyObserver
        {
            private readonly MemberInfo _member;
            private readonly PropertyObserver _next;
            private readonly Action _action;
            private INotifyPropertyChanged _source;

            public PropertyObserver(Expression body, Action action)
            {
                var path = new List<MemberInfo>();
                while (body is MemberExpression member)
                {
                    path.Insert(0, member.Member);
                    body = member.Expression;
                }
                _action = action;
                _member = path[0];
                _next = path.Count > 1 ? new PropertyObserver(path.Skip(1).ToList(), action) : null;
                Subscribe((body as ConstantExpression)?.Value);
            }

            private PropertyObserver(List<MemberInfo> path, Action action)
            {
                _member = path[0];
                _action = action;
                _next = path.Count > 1 ? new PropertyObserver(path.Skip(1).ToList(), action) : null;
            }

            private void Subscribe(object owner)
            {
                if (_source != null) _source.PropertyChanged -= OnPropertyChanged;
                _source = owner as INotifyPropertyChanged;
                if (_source != null) _source.PropertyChanged += OnPropertyChanged;
                _next?.Subscribe(Value(owner));
            }

            private object Value(object owner) => owner == null ? null
                : _member is PropertyInfo property ? property.GetValue(owner) : ((FieldInfo)_member).GetValue(owner);

            private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != _member.Name) return;
                _next?.Subscribe(Value(sender));
                _action();
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private Func<bool> _canExecute;

        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true) { }

        /// <summary>
        /// Null delegates are accepted here, unlike Prism, which throws ArgumentNullException.
        /// </summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _execute = executeMethod;
            _canExecute = canExecuteMethod;
        }

        public void Execute() => _execute();
        public bool CanExecute() => _canExecute();
        protected override void Execute(object parameter) => Execute();
        protected override bool CanExecute(object parameter) => CanExecute();

        /// <summary>
        /// Observing one expression twice adds a second observer here, unlike Prism, which throws
        /// ArgumentException.
        /// </summary>
        public DelegateCommand ObservesProperty<T>(Expression<Func<T>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecute = canExecuteExpression.Compile();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, _ => true) { }

        /// <summary>
        /// Neither T nor the delegates are checked here, unlike Prism, which throws for a
        /// non-nullable value type T and for null delegates.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _execute = executeMethod;
            _canExecute = canExecuteMethod;
        }

        public void Execute(T parameter) => _execute(parameter);
        public bool CanExecute(T parameter) => _canExecute(parameter);
        protected override void Execute(object parameter) => Execute((T)parameter);
        protected override bool CanExecute(object parameter) => CanExecute((T)parameter);
    }

    /// <summary>
    /// Runs every registered command on Execute; CanExecute is true only when there is at least one
    /// command and all of them can execute.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _commands = new List<ICommand>();

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Registering a command twice, or the composite itself, is accepted here, unlike Prism,
        /// which throws.
        /// </summary>
        public void RegisterCommand(ICommand command)
        {
            _commands.Add(command);
            command.CanExecuteChanged += OnChildCanExecuteChanged;
            OnChildCanExecuteChanged(this, EventArgs.Empty);
        }

        public void UnregisterCommand(ICommand command)
        {
            if (!_commands.Remove(command)) return;
            command.CanExecuteChanged -= OnChildCanExecuteChanged;
            OnChildCanExecuteChanged(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter) => _commands.Count > 0 && _commands.All(c => c.CanExecute(parameter));

        public void Execute(object parameter)
        {
            foreach (var command in _commands.ToList()) command.Execute(parameter);
        }

        private void OnChildCanExecuteChanged(object sender, EventArgs e) => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
