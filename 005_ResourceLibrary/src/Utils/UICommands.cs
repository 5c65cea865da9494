/*
 * Holds application-wide commands in static properties so that views and view models can share
 * them without references to each other.
 */
using Prism.Commands;

namespace ResourceLibrary.Utils
{
    public static class UICommands
    {
        /// <summary>
        /// These stay null until some code assigns them, so bindings to them do nothing until then.
        /// </summary>
        public static DelegateCommand GetHelpCommand { get; set; }
        public static DelegateCommand RemoveConfigurationCommand { get; set; }
        public static DelegateCommand ReadConfigurationCommand { get; set; }
        public static DelegateCommand WriteConfigurationCommand { get; set; }
        public static DelegateCommand CloneCommand { get; set; }
        public static DelegateCommand DeleteCommand { get; set; }
        public static DelegateCommand<object> RaiseChangesCommand { get; set; }
        public static DelegateCommand CreateChildCommand { get; set; }
        /// <summary>
        /// Created once and never replaceable, so commands registered with it stay attached for the
        /// life of the process.
        /// </summary>
        public static CompositeCommand Command { get; } = new CompositeCommand();
    }
}
