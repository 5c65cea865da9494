using System.Threading.Tasks;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Services.Dialogs;
using ResourceLibrary.Properties;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.ViewModels;
using RubiconServer;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using Application = System.Windows.Application;

namespace ValreVia.UI.Models.Children
{
    /// <summary>
    /// View model for one user of the panel's user database. The database is one file holding every
    /// user (UsersVM.Configs), so saving and deleting go through the whole list, while the panel is
    /// written and cleared one user at a time. The card codes (iButton, Wiegand) are read from a
    /// panel reader with the card reader dialog.
    /// </summary>
    internal sealed class UserVM : RubiconObject<User>
    {
        private DelegateCommand _readIButtonCode;
        private DelegateCommand _readWiegandCode;

        /// <summary>Файл базы пользователей, в которой хранится пользователь</summary>
        public override FileID FileID => FileID.USERDB_FILE;

        /// <summary>Читает код iButton пользователя со считывателя прибора</summary>
        public DelegateCommand ReadIButtonCodeCommand => _readIButtonCode ??= new DelegateCommand(
            () => readCode(ReaderInterface.TouchMemory_IButton), () => Connected).ObservesProperty(() => Connected);

        /// <summary>Читает код Wiegand пользователя со считывателя прибора</summary>
        public DelegateCommand ReadWiegandCodeCommand => _readWiegandCode ??= new DelegateCommand(
            () => readCode(ReaderInterface.Wiegand26), () => Connected).ObservesProperty(() => Connected);

        /// <summary>Имя пользователя</summary>
        public override string Name
        {
            get => CFG?.Name;
            set
            {
                CFG.Name = value;
                RaisePropertyChanged(nameof(Name));

                UpdateNameInDictionary();
            }
        }

        public UserVM(ushort number, System.Guid ppkid) : this(new User(number), ppkid)
        {
        }

        /// <summary>Инициализирует пользователя</summary>
        /// <param name="cfg">Конфигурация пользователя</param>
        /// <param name="ppkid">ID виртуального объекта, в котором хранится объект</param>
        public UserVM(User cfg, System.Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            CFG ??= new User();

            Img         = "Users.png";
            ContextMenu = (ContextMenu)Application.Current.Resources["BaseContextMenu"];

            UpdateNameInDictionary();
        }

        /// <summary>
        /// Opens the card reader dialog for the panel's readers; the panel's default reader of that
        /// kind (common settings) is preselected. On OK the read code becomes the user's code.
        /// </summary>
        private void readCode(ReaderInterface readerInterface)
        {
            var ppk = TreeHelper.GetPPK(PPKId);
            var common = ppk.CommonSettings.CFG;
            var defaultReader = readerInterface == ReaderInterface.Wiegand26 ? common.WiegandReader : common.IButtonReader;

            DialogWindowService.ShowCardReaderDialog(TreeHelper.GetReaders(PPKId), readerInterface, defaultReader, ppk.Users.Configs, res =>
            {
                if (res.Result != ButtonResult.OK)
                {
                    return;
                }

                var code = res.Parameters.GetValue<CardReaderDialogViewModel.SelectedReaderElement>(Consts.ReaderElement).Code ?? 0;
                if (readerInterface == ReaderInterface.Wiegand26)
                {
                    CFG.Wiegand = (uint)code;
                }
                else
                {
                    CFG.TouchMemory = code;
                }

                RaisePropertyChanged(nameof(CFG));
                RaiseChanges();
            });
        }

        /// <summary>Читает пользователя из прибора</summary>
        protected override Task<ICmdResponce<User>> readConfiguration() => RubiconConnection.Read.OneUser(CFG.Number);

        /// <summary>Записывает пользователя в прибор</summary>
        public override async Task WriteConfiguration()
        {
            if (StateContext.IsDirty)
            {
                App.ChangedObjects.SaveChanges(PPKId);
            }

            BusyFlag = true;
            var written = await RubiconConnection.WriteUser(CFG);
            BusyFlag = false;
            if (!written.IsSuccessful)
                return;
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }

        /// <summary>Удаляет пользователя из прибора: пользователи лежат в общей базе, а не в своем файле</summary>
        protected override Task<ICmdResponce> removeFromPanel() => RubiconConnection.DeleteUser(CFG);

        /// <summary>
        /// Removes the user from the tree; UsersVM then rewrites the database without it. The database
        /// file itself is kept, unlike the base class, which deletes the object's file.
        /// </summary>
        public override void Delete()
        {
            if (!AllowDelete())
            {
                return;
            }

            TreeHelper.Remove(PPKId, ID);
        }

        /// <summary>Возвращает файл базы пользователей прибора</summary>
        public override ICongigFile GetFile() => new UserDBFile(TreeHelper.GetPPK(PPKId).Users.Configs);

        /// <summary>Обновляет имя в словаре имен пользователей (номер пользователя и прибор)</summary>
        public override void UpdateNameInDictionary() => RubiconVisualObjectBase.AllUsersNames[((ulong)CFG.Number << USEROFFSET) | TreeHelper.GetPPKComplexID(PPKId)] = Name;
    }
}
