using Prism.Mvvm;
using RubiconServer.Configurations.SMS;

namespace RubiconServerControls.Helpers
{
    /// <summary>
    /// A row of the SMS command list: the command and the names shown for it.
    /// </summary>
    public class SmsCommandView : BindableBase
    {
        private string _keyWord;
        private string _commandName;
        private string _areaName;
        private string _tcoName;

        public string KeyWord { get => _keyWord; set => SetProperty(ref _keyWord, value); }
        public string CommandName { get => _commandName; set => SetProperty(ref _commandName, value); }
        public string AreaName { get => _areaName; set => SetProperty(ref _areaName, value); }
        public string TcoName { get => _tcoName; set => SetProperty(ref _tcoName, value); }
        public SMSCommand SmsCommand { get; set; } = new SMSCommand();
    }
}
