/*
 * Static helpers for the configuration UI. They show or hide a panel's sub-nodes by panel type,
 * map panel and KD2 numbers to configuration folders and parse them back, and copy config bytes.
 * They also mark each tree node saved-and-written or saved-not-written by comparing its file with
 * files read back. The rest build status request lists, copy area names onto area links, and find
 * which property a control's binding targets.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.Areas;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

using UI = ValreVia.UI;

namespace ValreVia.UI.Helpers {
    static class Utils {
        /// <summary>
        /// Returns without changes if any of the seven nodes is null. Types not listed in the
        /// switch change nothing. RS485 visibility is only set in the PPK_E_9 case, so the other
        /// cases leave it at whatever value it had.
        /// </summary>
        public static void ShowAndHideVisualTree(UI.Models.Objects.PPKVM ppkvm, PPKType version) {
            var scripts = ppkvm.Scripts;
            var addressWires = ppkvm.AddressWires;
            var ethernetVM = ppkvm.Ethernet;
            var rs232 = ppkvm.Rs232;
            var smsCommands = ppkvm.SmsCommands;
            var periphery = ppkvm.Periphery;

            var rs485 = ppkvm.RS485;
            if(scripts is null || addressWires is null || ethernetVM is null
                || rs232 is null || smsCommands is null || periphery is null || rs485 is null) return;
            switch(version) {
                case PPKType.PPK_M:
                    addressWires.Visibility = Visibility.Visible;
                    rs232.Visibility = Visibility.Collapsed;
                    ethernetVM.Visibility = Visibility.Collapsed;
                    scripts.Visibility = Visibility.Visible;
                    smsCommands.Visibility = Visibility.Collapsed;
                    periphery.Visibility = Visibility.Collapsed;
                    break;
                case PPKType.PPK_E:
                    addressWires.Visibility = Visibility.Visible;
                    rs232.Visibility = Visibility.Visible;
                    ethernetVM.Visibility = Visibility.Visible;
                    scripts.Visibility = Visibility.Visible;
                    smsCommands.Visibility = Visibility.Visible;
                    periphery.Visibility = Visibility.Visible;
                    break;
                case PPKType.PPK_E_9:
                    addressWires.Visibility = Visibility.Collapsed;
                    rs232.Visibility = Visibility.Visible;
                    ethernetVM.Visibility = Visibility.Visible;
                    scripts.Visibility = Visibility.Visible;
                    smsCommands.Visibility = Visibility.Collapsed;
                    periphery.Visibility = Visibility.Collapsed;
                    rs485.Visibility = Visibility.Collapsed;
                    break;
                case PPKType.PPK_T:
                    addressWires.Visibility = Visibility.Collapsed;
                    rs232.Visibility = Visibility.Visible;
                    ethernetVM.Visibility = Visibility.Visible;
                    scripts.Visibility = Visibility.Visible;
                    smsCommands.Visibility = Visibility.Visible;
                    periphery.Visibility = Visibility.Collapsed;
                    break;
            }

        }

        /// <summary>
        /// Joins the settings path with FolderName plus the number; for example, num 12 gives
        /// Path\&lt;FolderName&gt;12. GetConfigIds parses that name back.
        /// </summary>
        public static string GetRubiconDirectory(uint num) {
            return System.IO.Path.Combine(Properties.Settings.Default.Path, ResourceLibrary.Properties.Notifications.FolderName + num.ToString());
        }

        /// <summary>
        /// Same layout as GetRubiconDirectory but with the KD2 prefix and a ushort number.
        /// </summary>
        public static string GetKD2Directory(ushort num) {
            return System.IO.Path.Combine(Properties.Settings.Default.Path, ResourceLibrary.Properties.Notifications.KD2FolderName + num.ToString());
        }

        /// <summary>
        /// Sorts folders into panel numbers and KD2 numbers by matching the prefix followed by one
        /// or more digits against the last path segment only. The panel pattern is tried first, and
        /// a name matching neither is skipped.
        /// </summary>
        public static Tuple<IEnumerable<uint>, IEnumerable<ushort>> GetConfigIds(IEnumerable<string> dirs) {
            var ppkIds = new List<uint>();
            var kd2ids = new List<ushort>();
            var ppkRx = new Regex("^" + ResourceLibrary.Properties.Notifications.FolderName + "[0-9]{1,}$");
            var kd2rx = new Regex("^" + ResourceLibrary.Properties.Notifications.KD2FolderName + "[0-9]{1,}$");
            foreach(string dir in dirs) {
                var fName = System.IO.Path.GetFileName(dir);
                // GetFileName yields null only for a null entry, which is skipped.
                if(fName == null) continue;
                if(ppkRx.IsMatch(fName)) {
                    // The id follows the prefix. A digit run too large for uint fails TryParse and is
                    // dropped.
                    if(uint.TryParse(fName.Substring(ResourceLibrary.Properties.Notifications.FolderName.Length), out uint result)) ppkIds.Add(result);
                    continue;
                }
                // Numbers above 65535 fail ushort.TryParse and are dropped.
                if(kd2rx.IsMatch(fName) && ushort.TryParse(fName.Substring(ResourceLibrary.Properties.Notifications.KD2FolderName.Length), out ushort kd2result)) kd2ids.Add(kd2result);
            }
            return Tuple.Create(ppkIds.AsEnumerable(), kd2ids.AsEnumerable());
        }

        /// <summary>
        /// Returns a new array holding the bytes GetData returned, so changes to the copy do not
        /// reach that array.
        /// </summary>
        public static byte[] CloneData(ConfigObjectBase cfg) {
            var objData = cfg.GetData();
            var arr = new byte[objData.Length];
            objData.CopyTo(arr, 0);
            return arr;
        }

        /// <summary>
        /// Files are matched by FileID. No matching file means SAVEDNOTWRITED, a match with equal
        /// size and CRC means SAVED_WRITED, and anything else means SAVEDNOTWRITED. Nodes without a
        /// file keep their state, but their children are still visited.
        /// </summary>
        public static void ShowConfigurationDifferences(UI.Models.RubiconVisualObjectBase rvo, IEnumerable<ICongigFile> files) {
            var cfgFile = rvo.GetFile();
            // The list is built once, so the recursive calls reuse it instead of enumerating files
            // again.
            var fileL = files.ToList();
            if(cfgFile != null) {
                var otherFile = fileL.FirstOrDefault(f => f.FileID == cfgFile.FileID);
                //Если конфига файла нет в считанных конфигурациях, значит не смогли считать информацию
                if(otherFile == null) {
                    rvo.StateContext.ChangeState(UI.Models.ObjectState.SAVEDNOTWRITED);
                } else {
                    if(otherFile.FileDataSize == cfgFile.FileData.Length && otherFile.CRC == cfgFile.CRC) {
                        rvo.StateContext.ChangeState(UI.Models.ObjectState.SAVED_WRITED);
                    } else {
                        rvo.StateContext.ChangeState(UI.Models.ObjectState.SAVEDNOTWRITED);
                    }
                }
            }
            if(rvo is UI.Models.Interfaces.IChildren ch) foreach(var child in ch.Children) ShowConfigurationDifferences(child, fileL);
        }

        /// <summary>
        /// Delegates to PPKVM.ShowConfigurationStatuses unchanged.
        /// </summary>
        public static void ShowConfigurationStatuses(UI.Models.Objects.PPKVM ppkvm, List<RequestedStatus> statuses) {
            ppkvm.ShowConfigurationStatuses(statuses);
        }
        /// <summary>
        /// Appends one request per TCO, each carrying the same area SNID and the TCO's ToString as
        /// its name.
        /// </summary>
        internal static void FillTCORequests(ICollection<RequestStruct> list, Area area, SNID areaSnid) {
            foreach(TCO tco in area.TCOs) {
                list.Add(new RequestStruct {
                    AreaSNID = areaSnid,
                    TcoSNID = tco.ObjSNID,
                    Name = tco.ToString()
                });
            }
        }

        /// <summary>
        /// Appends two requests for serial sn, with IDs 0xA000 and 0xB000 and a zero area SNID on
        /// both.
        /// </summary>
        internal static void FillWireRequest(ICollection<RequestStruct> list, uint sn) {
            list.Add(new RequestStruct {
                AreaSNID = new SNID(0, 0),
                TcoSNID = new SNID(sn, (ushort)0xA000)
            });
            list.Add(new RequestStruct {
                AreaSNID = new SNID(0, 0),
                TcoSNID = new SNID(sn, (ushort)0xB000)
            });
        }

        /// <summary>
        /// For every AreaLink in every area, finds the area with the same AreaID in the list. Its
        /// name is copied onto the link and onto the entry the view-model's indexer returns for
        /// that ID. Links whose area is not in the list keep their old name, and each link scans
        /// the whole list.
        /// </summary>
        internal static void RefreshAreaLinkNames(IEnumerable<UI.Models.Children.AreaVM> rvoAreas) {
            var areas = rvoAreas.ToList();
            foreach(UI.Models.Children.AreaVM vm in areas) {
                foreach(AreaLink areaLink in vm.CFG.TCOs.OfType<AreaLink>()) {
                    var area = areas.FirstOrDefault(a => a.CFG.AreaID == areaLink.Area.AreaID);
                    if(area != null) {
                        areaLink.Area.Name = area.CFG.Name;
                        var areaTCO = vm[area.CFG.AreaID];
                        if(areaTCO != null) areaTCO.Name = area.CFG.Name;
                    }
                }

            }
        }

        /// <summary>
        /// Сnbhjlbyfnm полученное по имени виджета значение, которое было прибиндингуно
        /// </summary>
        /// <param name="uiElement">UI виджет</param>
        /// <returns>Имя свойства, содержащегося в двусторонем бинде</returns>
        public static string GetChangedPropertyName(FrameworkElement uiElement) {
            // Only TextBox, CheckBox and ComboBox are recognised, and other elements give
            // string.Empty. A recognised element with no binding on that property gives null, so
            // callers see two different empty results.
            DependencyProperty property;
            if(uiElement is TextBox) {
                property = TextBox.TextProperty;
            } else if(uiElement is CheckBox) {
                property = CheckBox.IsCheckedProperty;
            } else if(uiElement is ComboBox) {
                property = ComboBox.SelectedValueProperty;
            } else return string.Empty;

            var expression = uiElement.GetBindingExpression(property);
            return expression?.ResolvedSourcePropertyName;
        }
    }
}
