/*
 * Maps a selected tree object to the editor control shown for it, keeping one control per object
 * type. GetContent matches the object against the view-model types and creates the matching
 * control on first use, storing it in its property so later selections reuse it. Network devices
 * go on to getSUContent, which picks a control by device model. Objects of no listed type yield
 * null.
 */
using Prism.Ioc;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Models.Objects.Children;
using ValreVia.UI.Models.Objects.SU;
using ValreVia.Views;
using ValreVia.Views.IPDeviceCtrls;
using ValreVia.Views.NetDevicesCtrls;
using System.Windows.Controls;


namespace ValreVia.UI.Models
{
    internal class ContentControls
    {
        /// <summary>
        /// Each of these caches the control GetContent creates the first time its object type is
        /// shown; the private setters keep assignment inside this class.
        /// </summary>
        internal AccessLevelsCtrl AccessLevelsCtrl { get; private set; }
        internal AccessLevelCtrl AccessLevelCtrl { get; private set; }
        internal AISettingsCtrl AddressWiresCtrl { get; private set; }
        internal AreasCtrl AreasCtrl { get; private set; }
        internal AreaCtrl AreaCtrl { get; private set; }
        internal CalendarCtrl CalendarCtrl { get; private set; }
        internal CommonSettingsCtrl CommonSettingsCtrl { get; private set; }
        internal EthertnetSettingsCtrl EthertnetSettingsCtrl { get; private set; }
        internal PeripheryCtrl PeripheryCtrl { get; private set; }
        internal PPKSettingsCtrl PPKSettingsCtrl { get; private set; }
        internal RS232Ctrl RS232Ctrl { get; private set; }
        internal RS485Ctrl RS485Ctrl { get; private set; }
        internal ScriptsCtrl ScriptsCtrl { get; private set; }
        internal ScriptCtrl ScriptCtrl { get; private set; }
        internal SMSCommandsCtrl SMSCommandsCtrl { get; private set; }
        internal TCOCtrl TCOCtrl { get; private set; }
        internal UsersCtrl UsersCtrl { get; private set; }
        internal UserCtrl UserCtrl { get; private set; }
        internal TimeZoneCtrl TimeZoneCtrl { get; private set; }
        internal WireCtrl WireCtrl { get; private set; }
        internal UDPSettingsCtrl UdpSettingsCtrl { get; private set; }
        internal IpPPKSettingsCtrl IpPpkSettingsCtrl { get; private set; }
        internal RubiconServerControls.Views.KD2Settings KD2SettingsCtrl { get; private set; }
        /// <summary>
        /// The device-model controls have setters so they can be assigned from outside;
        /// getSUContent reads them but never stores into them.
        /// </summary>
        internal KA2Ctrl KA2Ctrl { get; set; }
        internal SKSHSCtrl SKSHSCtrl { get; set; }
        internal BISCtrl BISCtrl { get; set; }
        internal IBPCtrl IBPCtrl { get; set; }
        internal KD2Ctrl KD2Ctrl { get; set; }
        internal PPD01Ctrl PPD01Ctrl { get; set; }
        internal PPOCtrl PPOCtrl { get; set; }
        internal PUO03Ctrl PUO03Ctrl { get; set; }
        internal SKIUCtrl SKIUCtrl { get; set; }
        internal TICtrl TICtrl { get; set; }
        internal SKUPCtrl SKUPCtrl { get; set; }
        internal RKLadogaCtrl RKLadogaCtrl { get; set; }
        /// <summary>
        /// Switch arms are tried top to bottom and the first matching type wins, so the NetDeviceVM
        /// arm comes after the specific types and anything else returns null. Each ?? arm creates a
        /// control only while its property is still null.
        /// </summary>
        internal UserControl GetContent(RubiconVisualObjectBase obj)
        {
            return obj switch
            {
                PPKVM _ => PPKSettingsCtrl ?? (PPKSettingsCtrl = new()),
                CommonSettingsVM _ => CommonSettingsCtrl ?? (CommonSettingsCtrl = new()),
                RS485VM _ => RS485Ctrl ?? (RS485Ctrl = new()),
                RS232VM _ => RS232Ctrl ?? (RS232Ctrl = new()),
                EthernetVM _ => EthertnetSettingsCtrl ?? (EthertnetSettingsCtrl = new()),
                AddressWiresVM _ => AddressWiresCtrl ?? (AddressWiresCtrl = new()),
                AreasVM _ => AreasCtrl ?? (AreasCtrl = new()),
                UsersVM _ => UsersCtrl ?? (UsersCtrl = new()),
                AccessLevelsVM _ => AccessLevelsCtrl ?? (AccessLevelsCtrl = new()),
                CalendarVM _ => CalendarCtrl ?? (CalendarCtrl = new()),
                ScriptsVM _ => ScriptsCtrl ?? (ScriptsCtrl = new()),
                SMSCommandsVM _ => SMSCommandsCtrl ?? (SMSCommandsCtrl = new()),
                AreaVM _ => AreaCtrl ?? (AreaCtrl = new()),
                TCOVM _ => TCOCtrl ?? (TCOCtrl = new()),
                ScriptVM _ => ScriptCtrl ?? (ScriptCtrl = new()),
                TimeZoneVM _ => TimeZoneCtrl ?? (TimeZoneCtrl = new()),
                UserVM _ => UserCtrl ?? (UserCtrl = new()),
                WireVM _ => WireCtrl ?? (WireCtrl = new()),
                AccessLevelVM _ => AccessLevelCtrl ?? (AccessLevelCtrl = new()),
                PeripheryVM _ => PeripheryCtrl ?? (PeripheryCtrl = new()),
                UDPVM _ => UdpSettingsCtrl ?? (UdpSettingsCtrl = new()),
                IpDeviceVM _ => IpPpkSettingsCtrl ?? (IpPpkSettingsCtrl = new()),
                KD2StdVM _ => KD2SettingsCtrl ?? (KD2SettingsCtrl = new()),
                NetDeviceVM su => getSUContent(su),
                _ => null,
            };
        }

        private UserControl getSUContent(NetDeviceVM su)
        {
            // Several device models share one control, e.g. all four SKSHS variants map to
            // SKSHSCtrl; a model with no arm returns null.
            return su switch
            {
                KA2VM _ => initCtrl(KA2Ctrl),
                SKSHS01VM or SKSHS02VM or SKSHS04VM or SKSHS16VM => initCtrl(SKSHSCtrl),
                BIS01VM or BISRVM => initCtrl(BISCtrl),
                IBPVM _ => initCtrl(IBPCtrl),
                NetKD2VM _ => initCtrl(KD2Ctrl),
                PPD01VM _ => initCtrl(PPD01Ctrl),
                PPOVM _ => initCtrl(PPOCtrl),
                PU03rVM or PUO03VM => initCtrl(PUO03Ctrl),
                SKIU01VM or SKIU02VM or SKIU06VM => initCtrl(SKIUCtrl),
                TIVM _ => initCtrl(TICtrl),
                RvoSKUP _ => initCtrl(SKUPCtrl),
                RkLadogaVM _ => initCtrl(RKLadogaCtrl),
                _ => null,
            };
        }

        /// <summary>
        /// Returns the given control when set, otherwise a fresh one; the new instance is not
        /// written back to any property.
        /// </summary>
        private static UserControl initCtrl<T>(T ctrl) where T : UserControl, new() => ctrl ?? new T();
    }
}
