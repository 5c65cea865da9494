/*
 * View model for a type 2 keypad shown in the tree. It is not tied to a panel, so it writes every
 * edit, rename or serial change straight to ConfigManager. Reading, writing, removing its
 * configuration and PPKId all throw NotSupportedException, so callers must use Delete and the
 * property setters instead. Delete checks AllowDelete, then deletes the stored config before
 * removing the node from the tree.
 */
namespace ValreVia.UI.Models.Objects
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Helpers;
    using Interfaces;
    using ResourceLibrary.Properties;
    using RubiconServer.Configurations;

    /// <summary>
    /// Клавиатура 2-го типа
    /// </summary>
    internal sealed class KD2StdVM : RubiconVisualObjectBase, IDeletable
    {
        #region Переменные

        /// <summary>
        /// The keypad is shown with this image from construction on.
        /// </summary>
        private const string _disconnectedImg = "PpkDisconnected.png";

        private KD2Settings _cfg;

        #endregion

        #region Свойства
        /// <summary>
        /// Свойство серийного номера
        /// </summary>
        public ushort SerialNumber
        {
            get => CFG.SerialNumber;
            set
            {
                // The serial number changes only if ConfigManager accepts it. The change
                // notification is raised either way, so a refused value is replaced in the UI by
                // the stored one.
                if (ConfigManager.SetNewSerialNumber(CFG, value))
                {
                    CFG.SerialNumber = value;
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Свойство конфигурации
        /// </summary>
        public KD2Settings CFG { get => _cfg; private set => SetProperty(ref _cfg, value); }

        public override string Name
        {
            get => CFG.Name;
            set
            {
                CFG.Name = value;
                // A rename is saved at once instead of waiting for a separate apply step.
                ConfigManager.Save(CFG);
            }
        }

        public override bool CanDelete => true;

        /// <summary>
        /// The keypad has no owning panel, so any caller that reads this property gets an
        /// exception.
        /// </summary>
        public override Guid PPKId => throw new NotSupportedException();

        public override AdditionalParamsManager AdditionalParamsManager { get; }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="KD2StdVM"/>.
        /// </summary>
        /// <param name="serialNumber">Серийный номер</param>
        public KD2StdVM(ushort serialNumber) : this(new KD2Settings(serialNumber))
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="KD2StdVM"/>.
        /// </summary>
        /// <param name="cfg">Конфигурация</param>
        public KD2StdVM(KD2Settings cfg)
        {
            ContextMenu = (ContextMenu)Application.Current.Resources["KD2Menu"];
            // CFG goes through SetProperty, so a bound view is notified when it is set.
            CFG = cfg;
            Img = _disconnectedImg;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Чтение конфигурации
        /// </summary>
        public override void ReadConfiguration()
        {
            throw new NotSupportedException();
        }
        public override Task WriteConfiguration()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Удаление конфигурации
        /// </summary>
        protected override void RemoveConfiguration()
        {
            throw new NotSupportedException();
        }

        public override void Delete()
        {
            // If AllowDelete returns false, the config and tree node are both left in place.
            if (!AllowDelete())
            {
                return;
            }

            // The stored config is deleted first, then the node is taken out of the tree.
            ConfigManager.Delete(this);
            TreeHelper.Remove(this);
        }

        public override void GetHelp()
        {
            // Opens the keypad help target through the shell.
            Process.Start(new ProcessStartInfo(Notifications.HelpKD2) { UseShellExecute = true });
        }

        /// <summary>
        /// Every edit is saved at once, as a rename is.
        /// </summary>
        protected override void RaiseChanges(object prop = null)
        {
            ConfigManager.Save(CFG);
        }

        #endregion
    }
}
