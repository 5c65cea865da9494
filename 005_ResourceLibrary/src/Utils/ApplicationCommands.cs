/*
 * Holds app-wide Prism CompositeCommand instances as static properties, so separate modules can
 * register their own commands into one shared command and run them together. Each property returns
 * the same instance for the life of the process. Most are created by static initializers, while
 * OnReadCode and OnAppExit are created on first access.
 */
using Prism.Commands;

namespace ResourceLibrary.Utils
{
    /// <summary>
    /// Класс с Имилементацией Композитных Command 
    /// </summary>
    public static class ApplicationCommands
    {
        #region Композитные команды

        /// <summary>
        /// Добавить объект.
        /// </summary>
        public static CompositeCommand AddObject { get; }
            = new CompositeCommand();

        /// <summary>
        /// Удалить выбранный объект.
        /// </summary>
        public static CompositeCommand RemoveSelected { get; }
            = new CompositeCommand();
        
        public static CompositeCommand Notify { get; }
	        = new CompositeCommand();
        
        public static CompositeCommand SaveAll { get; }
	        = new CompositeCommand();

        public static CompositeCommand LoadConfigurations { get; }
	        = new CompositeCommand();

        public static CompositeCommand CheckConfiguration { get; }
	        = new CompositeCommand();
        
		
        public static CompositeCommand Connect { get; }
	        = new CompositeCommand();

        public static CompositeCommand Disconnect { get; }
	        = new CompositeCommand();
        
		/// <summary>
		/// Backing field for OnReadCode, not for OnRaisedLogEvent; the two properties hold separate
		/// command instances, so registering on one does not make the other run.
		/// </summary>
		private static CompositeCommand _raisedLogEvent;

		public static CompositeCommand CopySettings { get; }
			= new CompositeCommand();

		public static CompositeCommand SelectTCO { get; }
			= new CompositeCommand();

		/// <summary>
		/// Created on the first read through ??; every later read returns that same instance.
		/// </summary>
		public static CompositeCommand OnReadCode => _raisedLogEvent ?? (_raisedLogEvent = new CompositeCommand());


		private static CompositeCommand _onAppExit;
		
		public static CompositeCommand ReadConfiguration { get; }
			= new CompositeCommand();

		public static CompositeCommand WriteConfiguration { get; }
			= new CompositeCommand();

		public static CompositeCommand DeleteConfiguration { get; }
			= new CompositeCommand();

		public static CompositeCommand OnRaisedLogEvent { get; }
			= new CompositeCommand();

		/// <summary>
		/// Created lazily in the same way as OnReadCode, from _onAppExit.
		/// </summary>
		public static CompositeCommand OnAppExit => _onAppExit ?? (_onAppExit = new CompositeCommand());

		#endregion
    }
}
