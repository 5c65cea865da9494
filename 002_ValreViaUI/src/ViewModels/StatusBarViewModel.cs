/*
 * Holds the current status bar message and clears it through a 15-second timer started by each
 * notification. Messages arrive through the Notify command, which is registered with the
 * application-wide ApplicationCommands.Notify, or by direct OnNext calls through the IObserver
 * interface.
 */
using System;
using System.Timers;
using Prism.Commands;
using Prism.Mvvm;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;

namespace ValreVia.UI.ViewModels
{
    internal class StatusBarViewModel : BindableBase, IObserver<Msg>
    {
        private readonly Timer _timer;
        private Msg _msg;
        private DelegateCommand<Msg> _notify;

        public DelegateCommand<Msg> Notify => _notify ??= new DelegateCommand<Msg>(notify);

        private void notify(Msg msg)
        {
            OnNext(msg);
        }

        public Msg Msg
        {
            get => _msg;
            set=>SetProperty(ref _msg, value);
        }

        public StatusBarViewModel()
        {
            _timer = new Timer(15000);
            _timer.Elapsed += _timer_Elapsed;

            // подписываемся для обработки входящих команд
            ApplicationCommands.Notify.RegisterCommand(Notify);
        }
        
        public void OnNext(Msg value)
        {
            // A message with empty Info leaves the current text shown but still starts the timer.
            if (!string.IsNullOrEmpty(value.Info))
            {
                Msg = value;
            }

            _timer.Start();
        }

        public void OnError(Exception error)
        {
            // игнорируем ошибку
        }

        public void OnCompleted()
        {
            // игнорируем событие
        }

        /// <summary>
        /// Runs on the timer's tick; stopping after the first tick makes the clearing happen once
        /// per OnNext.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Msg = null;
            _timer.Stop();
        }


    }
}
