/*
 * Keeps device configurations on disk under a root folder chosen by the user. Each PPK panel and
 * each KD2 device has its own subdirectory with an XML file of connection and view settings.
 * Panels also hold binary .rcf files, one per configuration object, named by a hexadecimal file
 * id. LoadConfigurations drives startup: it makes sure the root exists, builds view models from
 * the XML files, and then reads each panel's .rcf files into a RubiconConfigInfo. The .rcf readers
 * share the static _dir, which ReadFullConfiguration sets, so Read and ReadFile resolve against
 * the panel most recently read. The other methods create, rename, delete and save these folders
 * and files, and most of them swallow IO errors and return false or nothing.
 */
using NLog;
using Prism.Mvvm;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Properties;
using Notifications = ResourceLibrary.Properties.Notifications;
using RubiconServer.ConfigFiles;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.CommonSettings;
using RubiconServer.Configurations.Devices.IP;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Configurations.SMS;
using RubiconServer.Configurations.UDP;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using RubiconServer.Structs;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using Utils = ValreVia.UI.Helpers.Utils;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace ValreVia.UI.Models
{
    static class ConfigManager
    {
        static Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Panel folder that Read and ReadFile build file paths from. Only ReadFullConfiguration
        /// assigns it, so calling those readers before any full read, or expecting them to target a
        /// different panel, resolves against a stale or null folder.
        /// </summary>
        private static string _dir;
        /// <summary>
        /// Holds the panel view models created in the first pass of LoadConfigurations so the
        /// second pass can fill their children. The list is cleared at the end of each load.
        /// </summary>
        private static readonly List<PPKVM> _ppksTemp = new List<PPKVM>();
        /// <summary>
        /// Calls add for every panel view model first and every KD2 view model next. Only after
        /// that does it read each panel's binary files and attach the results as children. A
        /// panel's tree is therefore still empty when add receives it.
        /// </summary>
        internal static void LoadConfigurations(Action<RubiconVisualObjectBase> add)
        {
            // If the user cancels the folder dialog, nothing is loaded and add is never called.
            if (!initDirectory()) return;
            // Takes the two id sequences returned for the subdirectories of the configured root:
            // panel serials and KD2 serials.
            var (ppks, kd2s) = Utils.GetConfigIds(Directory.GetDirectories(Settings.Default.Path));
            // For each panel serial the folder is created if missing and its XML is read over a
            // PPKSettings of type Unknown; the result is then wrapped in a PPKVM.
            foreach (var ppkVM in ppks.Select(number => createNewConfiguration(number) ?? new PPKSettings(PPKType.Unknown)).Select(ppkConfig => new PPKVM(ppkConfig)))
            {
                add(ppkVM);
                _ppksTemp.Add(ppkVM);
            }

            foreach (var kd2 in kd2s)
            {
                var kd2SettingsWithSerial = createKD2Configuration(kd2);
                add(new KD2StdVM(kd2SettingsWithSerial));
            }

            // ReadFullConfiguration points _dir at this panel's folder before reading, so each
            // RubiconConfigInfo comes from its own panel's .rcf files.
            foreach (var item in _ppksTemp)
            {
                var info = new RubiconConfigInfo(item.CFG);
                ReadFullConfiguration(info);
                item.UpdateChildren(info);
            }
            // Emptied so that a second load does not reprocess panels from the previous one.
            _ppksTemp.Clear();
        }
        #region KD2
        /// <summary>
        /// Makes sure the KD2 folder exists under the root so a later Save has a target. It then
        /// overlays the XML values on the defaults from the KD2Settings constructor. A missing or
        /// unreadable file leaves those defaults in place.
        /// </summary>
        private static KD2Settings createKD2Configuration(ushort kd2Sn)
        {
            var kd2Settings = new KD2Settings(kd2Sn);
            var kd2Directory = Path.Combine(Settings.Default.Path, Notifications.KD2FolderName + kd2Sn);
            if (!Directory.Exists(kd2Directory)) Directory.CreateDirectory(kd2Directory);
            readFromXML(kd2Settings);
            return kd2Settings;
        }
        #endregion


        #region Save
        /// <summary>
        /// Rewrites the panel's XML file in the folder given for its serial number. The file name
        /// is built by getCfgFileName in panel form.
        /// </summary>
        internal static void Save(PPKSettings cfg)
        {
            var directoryNumber = Utils.GetRubiconDirectory(cfg.SerialNumber);
            var cfgFileName = getCfgFileName(directoryNumber, cfg.SerialNumber, false);
            writeToXML(cfg, cfgFileName);
        }

        /// <summary>
        /// The path is root plus the KD2 folder prefix and serial, and the file inside carries the
        /// same prefix and serial with .xml. For example, serial 12 gives a folder of prefix plus
        /// "12" and a file of prefix plus "12.xml".
        /// </summary>
        internal static void Save(KD2Settings kd2)
        {
            var kd2Directory = Path.Combine(Path.Combine(Settings.Default.Path, Notifications.KD2FolderName + kd2.SerialNumber), $"{Notifications.KD2FolderName}{kd2.SerialNumber}.xml");
            writeToXML(kd2, kd2Directory);
        }

        #endregion Save

        #region New Serial
        /// <summary>
        /// Renames a panel to newSerial on disk. The XML file is renamed inside the old folder
        /// first, and then the whole folder is moved. It returns false, with nothing changed, if
        /// the target folder already exists, if the old folder is missing, or if any step throws.
        /// </summary>
        internal static bool SetNewSerialNumber(PPKSettings ppk, uint newSerial)
        {
            if (isExist(newSerial, false))
            {
                DialogWindowService.ShowConfirmDialog(Notifications.DeviceAllreadyExist, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            string dirWithOldNum = Utils.GetRubiconDirectory(ppk.SerialNumber);
            if (!Directory.Exists(dirWithOldNum)) return false;
            try
            {
                var oldCfgFileName = getCfgFileName(dirWithOldNum, ppk.SerialNumber, false);
                var newCfgFileName = getCfgFileName(dirWithOldNum, newSerial, false);

                // Remembered so the rollback can tell whether to move the file back or delete the
                // empty placeholder it created.
                var hadOldCfgFile = File.Exists(oldCfgFileName);
                if (hadOldCfgFile)
                    File.Move(oldCfgFileName, newCfgFileName);
                else
                    File.Create(newCfgFileName).Close();
                // Example: serial 5 to 7 first renames the panel prefix plus "5.xml" to the prefix
                // plus "7.xml" inside the old folder. It then moves that folder to the one given
                // for serial 7, so the file name matches the folder afterwards.
                var dirWithNewNumber = Utils.GetRubiconDirectory(newSerial);
                try
                {
                    Directory.Move(dirWithOldNum, dirWithNewNumber);
                }
                catch (Exception)
                {
                    // Undoes the file step so that the folder and its XML name still match the old
                    // serial.
                    if (hadOldCfgFile)
                        File.Move(newCfgFileName, oldCfgFileName);
                    else
                        File.Delete(newCfgFileName);
                    return false;
                }
                // Only the folder path is updated here; SerialNumber on ppk stays as it was, so
                // the caller has to set it.
                ppk.SDCardPath = dirWithNewNumber;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Reports whether the folder for a serial exists. isKD2 selects the KD2 or the panel
        /// folder scheme. KD2 callers pass ushort serials, so the narrowing cast keeps the value.
        /// Any exception while building or checking the path yields false.
        /// </summary>
        private static bool isExist(uint serialNumber, bool isKD2)
        {
            try
            {
                var value = isKD2 ? Utils.GetKD2Directory((ushort)serialNumber) : Utils.GetRubiconDirectory(serialNumber);
                return Directory.Exists(value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Delete
        /// <summary>
        /// Removes the panel folder recursively, including its XML and all .rcf files. Nothing
        /// happens if the folder does not exist.
        /// </summary>
        internal static void DeleteConfiguration(PPKSettings cfg)
        {
            if (Directory.Exists(cfg.SDCardPath))
                Directory.Delete(cfg.SDCardPath, true);
        }
        #endregion Delete

        #region Create
        /// <summary>
        /// Shows a notice when the folder already exists, then still creates any missing folder or
        /// empty file and writes the XML over it. If creating the folder or file throws, it returns
        /// without writing.
        /// </summary>
        internal static void CreateConfiguration(PPKSettings cfg)
        {
            if (isExist(cfg.SerialNumber, false)) DialogWindowService.ShowConfirmDialog(Notifications.DeviceAllreadyExist, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            var dir = Utils.GetRubiconDirectory(cfg.SerialNumber);
            var cfgFileName = getCfgFileName(dir, cfg.SerialNumber, false);
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                if (!File.Exists(cfgFileName))
                    File.Create(cfgFileName).Close();
            }
            catch
            {
                return;
            }
            writeToXML(cfg, cfgFileName);
        }
        #endregion Create

        /// <summary>
        /// Returns true at once when the configured root exists. Otherwise it explains why, lets
        /// the user pick a folder starting at the temp path, and persists the choice with
        /// Settings.Save. A cancelled dialog returns false.
        /// </summary>
        private static bool initDirectory()
        {
            if (Directory.Exists(Settings.Default.Path))
                return true;
            // A blank setting and a setting that points to a missing folder get different
            // messages.
            var msg = string.IsNullOrWhiteSpace(Settings.Default.Path) ? Notifications.CatalogNotSet : Notifications.DirectoryNotExist;

            System.Windows.MessageBox.Show(msg, Notifications.ProgramName, MessageBoxButton.OK, MessageBoxImage.Information);
            var dialog = new FolderBrowserDialog
            {
                SelectedPath = Path.GetTempPath()
            };
            if (dialog.ShowDialog() != DialogResult.OK) return false;
            Settings.Default.Path = dialog.SelectedPath;
            Settings.Default.Save();
            return true;
        }

        /// <summary>
        /// Always returns a settings object, even when the folder had no XML. In that case the
        /// serial and folder are set and the rest are constructor defaults with type Unknown.
        /// </summary>
        private static PPKSettings createNewConfiguration(uint serial)
        {
            string dir = Utils.GetRubiconDirectory(serial);
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            var ppk = new PPKSettings(PPKType.Unknown) { SDCardPath = dir, SerialNumber = serial };
            readFromXML(ppk);
            return ppk;
        }

        #region Read-Write XML

        /// <summary>
        /// Loads panel settings from the panel's XML file. Each child element of the root is
        /// matched by name, and its first attribute holds the value. A missing, unparsable or empty
        /// file leaves rubCfg untouched.
        /// </summary>
        private static void readFromXML(PPKSettings rubCfg)
        {
            var dirNumber = Utils.GetRubiconDirectory(rubCfg.SerialNumber);
            var cfgFileName = Path.Combine(dirNumber, Notifications.FolderName + rubCfg.SerialNumber + ".xml");
            if (!File.Exists(cfgFileName)) return;
            var rubConfigDoc = new XmlDocument();
            try
            {
                rubConfigDoc.Load(cfgFileName);
            }
            catch (Exception ex)
            {
                // A malformed file is treated like a missing one, and the exception is discarded.
                return;
            }

            // A root with no children returns before the flag reset below, so the flags keep
            // whatever values they had.
            if (rubConfigDoc.DocumentElement != null && !rubConfigDoc.DocumentElement.HasChildNodes) return;
            // These five flags are cleared first so that an element missing from a non-empty file
            // reads as false. The per-element rules below can then raise them.
            rubCfg.IsAreaEnableNumbers = false;
            rubCfg.IsCompareConfig = false;
            rubCfg.IsPacketWriteConfig = false;
            rubCfg.ShowStatistic = false;
            rubCfg.IsViewAreaStatus = false;

            if (rubConfigDoc.DocumentElement == null) return;
            bool boolValue;
            var node = rubConfigDoc.DocumentElement.FirstChild;
            // XmlNode.Attributes is null for anything that is not an element, so the loop stops at
            // the end of the children or at the first comment or text node. Element order does not
            // matter inside the loop.
            while (node?.Attributes != null)
            {
                switch (node.Name)
                {
                    case "Name":
                        rubCfg.Name = node.Attributes[0].Value;
                        break;
                    // Values that do not parse as integers are skipped and leave the previous
                    // value in place.
                    case "COM":
                        if (Int32.TryParse(node.Attributes[0].Value, out var number))
                            rubCfg.PortNumber = number;
                        break;
                    case "Speed":
                        if (Int32.TryParse(node.Attributes[0].Value, out number))
                            rubCfg.BaudRate = number;
                        break;
                    // The number is cast to PPKType without checking that it is defined, unlike
                    // ConType below.
                    case "Version":
                        if (Int32.TryParse(node.Attributes[0].Value, out number))
                            rubCfg.PPKVersion = (PPKType)number;
                        break;
                    case "ConType":
                        // An integer that is not a defined ConnectionType falls back to RS485. For
                        // example, 99 becomes RS485, while "abc" fails TryParse and leaves the
                        // property unchanged.
                        if (Int32.TryParse(node.Attributes[0].Value, out number))
                            rubCfg.ConnectionType = Enum.IsDefined(typeof(ConnectionType), number) ? (ConnectionType)number : ConnectionType.RS485;
                        break;
                    case "HostName":
                        rubCfg.HostName = node.Attributes[0].Value;
                        break;
                    case "HostPort":
                        if (Int32.TryParse(node.Attributes[0].Value, out number))
                            rubCfg.HostPort = number;
                        break;
                    case "ProjectAreaEnableNumbers":
                        if (Boolean.TryParse(node.Attributes[0].Value, out boolValue))
                            rubCfg.IsAreaEnableNumbers = boolValue;
                        break;
                    case "ProjectCompareConfig":
                        // An unparsable value counts as true here. For example, "yes" gives
                        // IsCompareConfig = true, "False" gives false, and a missing element keeps
                        // the false set above.
                        rubCfg.IsCompareConfig = !Boolean.TryParse(node.Attributes[0].Value, out boolValue) || boolValue;
                        break;
                    case "PacketWriteConfig":
                        // Same rule as ProjectCompareConfig: only a parsed false turns this off.
                        rubCfg.IsPacketWriteConfig = !Boolean.TryParse(node.Attributes[0].Value, out boolValue) || boolValue;
                        break;
                    case "ProjectViewStatistic":
                        // The opposite default: only a parsed "true" in any letter case sets
                        // ShowStatistic, and "yes" gives false.
                        rubCfg.ShowStatistic = Boolean.TryParse(node.Attributes[0].Value, out boolValue) && boolValue;
                        break;
                    case "ProjectViewAreaStatus":
                        rubCfg.IsViewAreaStatus = Boolean.TryParse(node.Attributes[0].Value, out boolValue) && boolValue;
                        break;
                }
                node = node.NextSibling;
            }
            if (node?.Attributes == null) return;
            rubCfg.Name = node.Attributes[0].Value;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out var intValue))
                rubCfg.PortNumber = intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out intValue))
                rubCfg.BaudRate = intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out intValue))
                rubCfg.PPKVersion = (PPKType)intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out intValue))
                rubCfg.ConnectionType = (ConnectionType)intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            rubCfg.HostName = node.Attributes[0].Value;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out intValue))
                rubCfg.HostPort = intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (bool.TryParse(node.Attributes[0].Value, out boolValue))
                rubCfg.IsAreaEnableNumbers = boolValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (bool.TryParse(node.Attributes[0].Value, out boolValue))
                rubCfg.IsCompareConfig = boolValue;
            else rubCfg.IsCompareConfig = true;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (node.Name == "PacketWriteConfig")
            {
                if (bool.TryParse(node.Attributes[0].Value, out boolValue))
                    rubCfg.IsPacketWriteConfig = boolValue;
                else rubCfg.IsPacketWriteConfig = true;
                node = node.NextSibling;
                if (node?.Attributes == null) return;
            }
            if (bool.TryParse(node.Attributes[0].Value, out boolValue))
                rubCfg.ShowStatistic = boolValue;
            else rubCfg.ShowStatistic = false;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (bool.TryParse(node.Attributes[0].Value, out boolValue))
                rubCfg.IsViewAreaStatus = boolValue;
            else rubCfg.IsViewAreaStatus = false;
        }

        /// <summary>
        /// The KD2 counterpart of the panel reader. It knows only Name, COM, Speed and ConType, and
        /// element names it does not know are ignored. The file is located through the KD2 folder
        /// scheme, with the prefix plus the serial and .xml.
        /// </summary>
        private static void readFromXML(KD2Settings kd2Cfg)
        {
            var cfgFileName = Path.Combine(Utils.GetKD2Directory(kd2Cfg.SerialNumber), Notifications.KD2FolderName + kd2Cfg.SerialNumber + ".xml");
            if (!File.Exists(cfgFileName)) return;
            var rubConfigDoc = new XmlDocument();
            try
            {
                rubConfigDoc.Load(cfgFileName);
            }
            catch (Exception ex)
            {
                return;
            }

            // No flags are reset for KD2, so an empty root simply keeps the constructor values.
            if (rubConfigDoc.DocumentElement != null && !rubConfigDoc.DocumentElement.HasChildNodes) return;

            if (rubConfigDoc.DocumentElement == null) return;
            var node = rubConfigDoc.DocumentElement.FirstChild;
            // Stops at the first child that is not an element, as in the panel reader.
            while (node?.Attributes != null)
            {
                switch (node.Name)
                {
                    case "Name":
                        kd2Cfg.Name = node.Attributes[0].Value;
                        break;
                    case "COM":
                        if (Int32.TryParse(node.Attributes[0].Value, out var number))
                            kd2Cfg.PortNumber = number;
                        break;
                    case "Speed":
                        if (Int32.TryParse(node.Attributes[0].Value, out number))
                            kd2Cfg.BaudRate = number;
                        break;
                    case "ConType":
                        if (Int32.TryParse(node.Attributes[0].Value, out number))
                            kd2Cfg.ConnectionType = Enum.IsDefined(typeof(ConnectionType), number) ? (ConnectionType)number : ConnectionType.RS485;
                        break;

                }
                node = node.NextSibling;
            }
            if (node?.Attributes == null) return;
            kd2Cfg.Name = node.Attributes[0].Value;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out var intValue))
                kd2Cfg.PortNumber = intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out intValue))
                kd2Cfg.BaudRate = intValue;
            node = node.NextSibling;
            if (node?.Attributes == null) return;
            if (int.TryParse(node.Attributes[0].Value, out intValue))
                kd2Cfg.ConnectionType = (ConnectionType)intValue;


        }



        /// <summary>
        /// Writes every panel setting as an element under a Settings root, each with one "value"
        /// attribute, which is the attribute readFromXML takes first. The file is written as UTF-16
        /// and replaces any existing content.
        /// </summary>
        private static void writeToXML(PPKSettings rubCfg, string cfgFileName)
        {
            var xtw = new XmlTextWriter(cfgFileName, Encoding.Unicode);
            xtw.WriteStartDocument();
            xtw.WriteStartElement("Settings");
            xtw.WriteStartElement("Name");
            xtw.WriteAttributeString("value", rubCfg.Name);
            xtw.WriteEndElement();
            xtw.WriteStartElement("COM");
            xtw.WriteAttributeString("value", rubCfg.PortNumber.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("Speed");
            xtw.WriteAttributeString("value", rubCfg.BaudRate.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("Version");
            // Enums are stored as their integer values, matching the Int32.TryParse path in the
            // reader.
            xtw.WriteAttributeString("value", ((int)rubCfg.PPKVersion).ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("ConType");
            xtw.WriteAttributeString("value", ((int)rubCfg.ConnectionType).ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("HostName");
            xtw.WriteAttributeString("value", rubCfg.HostName);
            xtw.WriteEndElement();
            xtw.WriteStartElement("HostPort");
            xtw.WriteAttributeString("value", rubCfg.HostPort.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("ProjectAreaEnableNumbers");
            // bool.ToString writes "True" or "False", which Boolean.TryParse reads back regardless
            // of letter case.
            xtw.WriteAttributeString("value", rubCfg.IsAreaEnableNumbers.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("ProjectCompareConfig");
            xtw.WriteAttributeString("value", rubCfg.IsCompareConfig.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("PacketWriteConfig");
            xtw.WriteAttributeString("value", rubCfg.IsPacketWriteConfig.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("ProjectViewStatistic");
            xtw.WriteAttributeString("value", rubCfg.ShowStatistic.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("ProjectViewAreaStatus");
            xtw.WriteAttributeString("value", rubCfg.IsViewAreaStatus.ToString());
            xtw.WriteEndElement();
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();
        }

        /// <summary>
        /// Writes the four KD2 settings in the same element-with-value layout that the KD2 reader
        /// expects.
        /// </summary>
        private static void writeToXML(KD2Settings kd2Settings, string cfgFileName)
        {
            var xtw = new XmlTextWriter(cfgFileName, Encoding.Unicode);
            xtw.WriteStartDocument();
            xtw.WriteStartElement("Settings");
            xtw.WriteStartElement("Name");
            xtw.WriteAttributeString("value", kd2Settings.Name);
            xtw.WriteEndElement();
            xtw.WriteStartElement("COM");
            xtw.WriteAttributeString("value", kd2Settings.PortNumber.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("Speed");
            xtw.WriteAttributeString("value", kd2Settings.BaudRate.ToString());
            xtw.WriteEndElement();
            xtw.WriteStartElement("ConType");
            xtw.WriteAttributeString("value", ((int)kd2Settings.ConnectionType).ToString());
            xtw.WriteEndElement();
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();
        }

        /// <summary>
        /// Builds the XML path inside directory from the KD2 or panel prefix plus the decimal
        /// serial and ".xml". For example, the panel form with serial 42 gives the panel prefix
        /// plus "42.xml".
        /// </summary>
        private static string getCfgFileName(string directory, uint serial, bool isKD2)
        {
            var subPath = isKD2 ? $"{Notifications.KD2FolderName}{serial}.xml" : $"{Notifications.FolderName}{serial}.xml";
            return Path.Combine(directory, subPath);
        }
        #endregion XML


        #region Delete Settings Files

        /// <summary>
        /// Deletes the panel's .rcf files whose names are the given ids in lowercase hexadecimal.
        /// For example, id 26 gives "1a.rcf". Each delete swallows its own failure, so one locked
        /// file does not stop the rest.
        /// </summary>
        public static void Delete(Guid ppkid, params ushort[] ids)
        {
            // The panel folder comes from the tree's view model for ppkid, not from _dir.
            var dir = TreeHelper.GetPPK(ppkid).CFG.SDCardPath;
            foreach (var id in ids)
            {
                var file = id.ToString("x") + ".rcf";
                try
                {
                    File.Delete(Path.Combine(dir, file));

                }
                catch { }
            }
        }
        /// <summary>
        /// Range-type ids (areas, time zones, access levels, scripts, IP and net devices) stand for
        /// a whole block of files. For these, every existing .rcf in the block is deleted. Any
        /// other id names a single file.
        /// </summary>
        public static void Delete(Guid ppkid, FileID id)
        {
            var dir = TreeHelper.GetPPK(ppkid).CFG.SDCardPath;
            switch (id)
            {
                case FileID.AREAS:
                case FileID.TIMEZONES:
                case FileID.ACCESSLEVELS:
                case FileID.SCRIPTS:
                case FileID.IP_DEVICES:
                case FileID.NET_DEVICES:
                    // The ranges come from getIds below, and only files present in the folder
                    // within that inclusive range are listed.
                    var (from, to) = getIds(id);
                    var ids = getFilesList(dir, from, to).Select(f => f.ID).ToArray();
                    Delete(ppkid, ids);
                    break;
                default:
                    Delete(ppkid, (ushort)id);
                    break;
            }
        }
        /// <summary>
        /// Maps a range-type file id to its inclusive first and last ids. Ids not listed here give
        /// (0, 0), but Delete only calls this for the six listed ones.
        /// </summary>
        private static Tuple<ushort, ushort> getIds(FileID fileId)
        {
            ushort from = 0, to = 0;
            switch (fileId)
            {
                case FileID.AREAS:
                    from = Area.FIRST_AREA_ID;
                    to = Area.LAST_AREA_ID;
                    break;
                case FileID.ACCESSLEVELS:
                    from = AccessLevel.FIRST_AL;
                    to = AccessLevel.LAST_AL;
                    break;
                case FileID.TIMEZONES:
                    from = TimeZone.FIRST_TZ;
                    to = TimeZone.LAST_TZ;
                    break;
                case FileID.SCRIPTS:
                    from = Script.FIRST_FILE_ID;
                    to = Script.LAST_FILE_ID;
                    break;
                case FileID.NET_DEVICES:
                    from = NetDevice.FIRST_DEVICE_ID;
                    to = NetDevice.LAST_DEVICE_ID;
                    break;
                case FileID.IP_DEVICES:
                    from = IpDeviceBase.FIRST_FILE_ID;
                    to = IpDeviceBase.LAST_FILE_ID;
                    break;
            }
            return Tuple.Create(from, to);
        }

        #endregion Delete File
        /// <summary>
        /// Serializes one object to its file pack and writes it into the panel folder under the
        /// file name that GetFileData returns.
        /// </summary>
        public static void Save<T>(Guid ppkid, T configObject) where T : ConfigObjectBase
        {
            var data = RubiconServer.Utils.Utils.GetFileData(configObject.GetFilePack(), out var fileName);
            var ppk = TreeHelper.GetPPK(ppkid);
            // File.Create has already created or truncated the file before save runs, so a null
            // payload leaves a zero-length file.
            save(data, File.Create(Path.Combine(ppk.CFG.SDCardPath, fileName)));
        }
        /// <summary>
        /// Users do not get a file each: they all go into one user database file.
        /// </summary>
        public static void Save<T>(Guid ppkid, IEnumerable<T> configs) where T : ConfigObjectBase
        {
            // Matches when the sequence's runtime type implements IEnumerable<User>, for example a
            // List<User>. The whole set is then written as one UserDBFile.
            if (configs is IEnumerable<User> users)
            {
                var data = RubiconServer.Utils.Utils.GetFileData(new UserDBFile(users), out var fileName);
                var ppk = TreeHelper.GetPPK(ppkid);
                save(data, File.Create(Path.Combine(ppk.CFG.SDCardPath, fileName)));
            }
            else
                foreach (var item in configs)
                    Save(ppkid, item);
        }

        /// <summary>
        /// Writes the bytes and closes the stream. On a null payload it only closes the stream, and
        /// any write error is swallowed.
        /// </summary>
        private static void save(byte[] data, Stream fileStream)
        {
            if (data == null)
            {
                fileStream.Close();
                return;
            }
            try
            {
                fileStream.Write(data, 0, data.Length);
                fileStream.Flush();
                fileStream.Close();
            }
            catch { }
        }

        /// <summary>
        /// Splits a mixed batch: users are collected into one UserDBFile, and every other object
        /// contributes its own file pack. All the files are then written to the panel folder.
        /// </summary>
        public static void Save(Guid ppkid, IEnumerable<ConfigObjectBase> configs)
        {
            // The sequence is materialized so that it is enumerated only once.
            configs = configs.ToList();
            var users = new List<User>();
            var files = new List<ICongigFile>();
            foreach (var config in configs)
                if (config is User user)
                    users.Add(user);
                else
                    files.Add(config.GetFilePack());
            // The user database is added only when at least one user is present, so a batch
            // without users leaves the existing user file alone.
            if (users.Any()) files.Add(new UserDBFile(users));

            var dir = TreeHelper.GetPPK(ppkid).CFG.SDCardPath;
            foreach (var file in files)
            {
                var data = RubiconServer.Utils.Utils.GetFileData(file, out var fileName);
                save(data, File.Create(Path.Combine(dir, fileName)));
            }
        }

        /// <summary>
        /// Fills rc from the .rcf files in its panel folder. The set of files read depends on the
        /// panel type.
        /// </summary>
        public static void ReadFullConfiguration(RubiconConfigInfo rc)
        {
            // Must come first: every Read and ReadFile call below and in other callers resolves
            // file names against _dir.
            _dir = rc.RubiconConfig.SDCardPath;
            rc.CommonSettings = Read<CommonSettings>(FileID.CommonSettings);
            // RS485 settings and the calendar fall back to new objects so that their Devices and
            // TimeZones lists can always be assigned. The other single-file settings stay null
            // when their file is missing or unreadable.
            rc.RS485Settings = Read<RS485Settings>(FileID.RS485_CONF) ?? new RS485Settings();
            // Range reads return empty lists, never null, when no files match.
            rc.RS485Settings.Devices = ReadFile<NetDevice>(FileID.NET_DEVICES).ToList();
            rc.AreasList = ReadFile<Area>(FileID.AREAS).ToList();
            rc.UsersList = ReadFile<User>(FileID.USERDB_FILE).ToList();
            rc.AccessLevels = ReadFile<AccessLevel>(FileID.ACCESSLEVELS).ToList();
            rc.Calendar = Read<Calendar>(FileID.CALENDAR_FILE) ?? new Calendar();
            rc.Calendar.TimeZones = ReadFile<TimeZone>(FileID.TIMEZONES).ToList();
            // Which files a panel type has follows the file sets of RubiconServer's
            // GetStuffedFilePacks: periphery only on PPK_E; RS232, IP, SMS and UDP on PPK_E, PPK_E_9
            // and PPK_T; address wires on all types but PPK_E_9 and PPK_T; scripts on all types.
            if (rc.PPKVersion == PPKType.PPK_E)
                rc.PeripheryConf = Read<PeripheryConf>(FileID.PERIPHERY_CONF);
            if (rc.PPKVersion == PPKType.PPK_E || rc.PPKVersion == PPKType.PPK_E_9 || rc.PPKVersion == PPKType.PPK_T)
            {
                rc.RS232Settings = Read<RS232Settings>(FileID.RS232CONF);
                rc.IPDeviceSettings = Read<IPDeviceSettings>(FileID.IP_CONF);
                rc.IpDevices = ReadFile<IpPpk>(FileID.IP_DEVICES).ToList();
                rc.SMSCommands = Read<SMSCommands>(FileID.SMS_FILE);
                rc.UdpSettings = Read<UDPServerSettings>(FileID.UDP_CONF);
            }

            if (rc.PPKVersion != PPKType.PPK_E_9 && rc.PPKVersion != PPKType.PPK_T)
            {
                rc.AISettings = Read<AISettings>(FileID.AI_CONF);
                rc.WireSettings1 = Read<WireSettings>(FileID.WIRE1);
                rc.WireSettings2 = Read<WireSettings>(FileID.WIRE2);
            }
            // Read for every panel type, after the type-specific blocks.
            rc.Scripts = ReadFile<Script>(FileID.SCRIPTS).ToList();
        }

        /// <summary>
        /// Returns every object of type T stored in the current _dir for a file id. For range-type
        /// ids it reads each existing file in the id range. Missing or unreadable files are
        /// skipped, so the result can be shorter than the range, or empty.
        /// </summary>
        public static IEnumerable<T> ReadFile<T>(FileID fileid) where T : ConfigObjectBase
        {
            var items = new List<T>();
            if (fileid == FileID.USERDB_FILE)
            {
                // The user database is one file that holds all users. Its users are filtered to T,
                // and a missing file gives the empty list.
                var usersFile = readFile<UserDBFile>(Path.Combine(_dir, $"{(ushort)FileID.USERDB_FILE:x}.rcf"));
                return usersFile?.Users.OfType<T>() ?? items;
            }
            // The range comes from the server library's GetIds, not from the local getIds used by
            // Delete.
            var (from, to) = RubiconServer.Utils.Utils.GetIds(fileid);
            var files = ReadFiles(_dir, from, to).ToList();
            if (files.Count == 0)
                return items;
            foreach (var file in files)
            {
                // Each listed file is read again by id through Read, which picks the file type
                // from that id.
                var item = Read<T>(file.FileID);
                if (item != null)
                    items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Reads one .rcf file from _dir and returns the object it carries. The file type is chosen
        /// from the id. T must match the object that file type carries, or the final cast throws.
        /// </summary>
        public static T Read<T>(FileID fileID) where T : ConfigObjectBase
        {
            // The file name is the id formatted in hexadecimal followed by ".rcf".
            var fileName = Path.Combine(_dir, $"{fileID:x}.rcf");
            IConfigFile<ConfigObjectBase> configFile = null;
            switch (fileID)
            {
                case FileID.CommonSettings:
                    configFile = readFile<CommonSettingsFile>(fileName);
                    break;
                case FileID.RS485_CONF:
                    configFile = readFile<RS485SettingsFile>(fileName);
                    break;
                case FileID.RS232CONF:
                    configFile = readFile<RS232SettingsFile>(fileName);
                    break;
                case FileID.IP_CONF:
                    configFile = readFile<IPDeviceSettingsFile>(fileName);
                    break;
                case FileID.UDP_CONF:
                    configFile = readFile<UDPServerSettingsFile>(fileName);
                    break;
                case FileID.USERDB_FILE:
                    configFile = readFile<UserDBFile>(fileName);
                    break;
                case FileID.CALENDAR_FILE:
                    configFile = readFile<CalendarFile>(fileName);
                    break;
                case FileID.SMS_FILE:
                    configFile = readFile<SMSCommandsFile>(fileName);
                    break;
                case FileID.WIRE1:
                case FileID.WIRE2:
                    configFile = readFile<WireSettingsFile>(fileName);
                    break;
                case FileID.AI_CONF:
                    configFile = readFile<AISettingsFile>(fileName);
                    break;
                case FileID.PERIPHERY_CONF:
                    configFile = readFile<PeripheryConfFile>(fileName);
                    break;
                default:
                    // Per-object ids are matched against the ranges in this order, and the first
                    // range that contains the id decides the file type. An id outside every range
                    // leaves configFile null, so the method returns null.
                    var fileId = (ushort)fileID;
                    if (fileId >= AccessLevel.FIRST_AL && fileId <= AccessLevel.LAST_AL)
                        configFile = readFile<AccessLevelFile>(fileName);
                    else if (fileId >= Script.FIRST_FILE_ID && fileId <= Script.LAST_FILE_ID)
                        configFile = readFile<ScriptFile>(fileName);
                    else if (fileId >= NetDevice.FIRST_DEVICE_ID && fileId <= NetDevice.LAST_DEVICE_ID)
                        configFile = readFile<NetDevFile>(fileName);

                    else if (fileId >= TimeZone.FIRST_TZ && fileId <= TimeZone.LAST_TZ)
                        configFile = readFile<TimeZoneFile>(fileName);
                    else if (fileId >= Area.FIRST_AREA_ID && fileId <= Area.LAST_AREA_ID)
                        configFile = readFile<AreaFile>(fileName);
                    else if (fileId >= IpDeviceBase.FIRST_FILE_ID && fileId <= IpDeviceBase.LAST_FILE_ID)
                        configFile = readFile<IpPpkFile>(fileName);
                    break;

            }
            // Null when the file is missing, unreadable or of an unknown id. Otherwise the carried
            // object is cast to T.
            return (T)configFile?.ConfigObject;
        }

        #region File reader

        /// <summary>
        /// Lists the .rcf files in dir whose ids fall within the inclusive range from to to, as
        /// CfgFile entries carrying id and size. Version and CRC come through as zero.
        /// </summary>
        public static IEnumerable<ICongigFile> ReadFiles(string dir, ushort from, ushort to)
        {
            var files = new List<ICongigFile>();
            List<RubiconFileInfo> rubiconFiles;
            do
            {
                rubiconFiles = getFilesList(dir, from, to);
                foreach (var item in rubiconFiles)
                {
                    files.Add(new CfgFile
                    {
                        FileID = (FileID)item.ID,
                        FileVersion = item.Version,
                        CRC = item.CRC16,
                        FileDataSize = item.Size
                    });
                    // from moves past the highest id seen, so the next pass lists only larger ids
                    // and the loop ends when a pass finds none. For example, files 10 and 12 (hex)
                    // in a range of 10 to 1f: pass one adds both and sets from to 13, and pass two
                    // is empty.
                    from = (ushort)Math.Max(from, item.ID + 1);
                }
            } while (rubiconFiles.Count > 0);
            return files;
        }
        /// <summary>
        /// Reads the whole file into memory and constructs T through its constructor that takes a
        /// byte array. A missing file or any exception during reading or construction returns
        /// default, which is null for the file classes used here.
        /// </summary>
        private static T readFile<T>(string filePath) where T : IConfigFile<ConfigObjectBase>
        {
            if (!File.Exists(filePath))
                return default;
            try
            {
                var fileStream = new FileStream(filePath, FileMode.Open);
                var reader = new BinaryReader(fileStream);
                var data = reader.ReadBytes((int)reader.BaseStream.Length);
                reader.Close();
                return (T)Activator.CreateInstance(typeof(T), new object[] { data });
            }
            catch
            {
                return default;
            }
        }

        #endregion FileReader

        /// <summary>
        /// Collects the files in dir whose paths contain ".rcf" and whose names without the
        /// extension parse as a hexadecimal ushort within the inclusive range from to to. A missing
        /// folder gives an empty list.
        /// </summary>
        private static List<RubiconFileInfo> getFilesList(string dir, ushort from, ushort to)
        {
            var result = new List<RubiconFileInfo>();
            if (!Directory.Exists(dir)) return result;
            var files = Directory.GetFiles(dir);
            foreach (var file in files)
            {
                // For example, "1a.rcf" parses to 26 and is kept for a range of 20 to 30.
                // "readme.rcf" fails the hex parse and is skipped.
                if (!file.Contains(".rcf") || !ushort.TryParse(Path.GetFileNameWithoutExtension(file), System.Globalization.NumberStyles.HexNumber, null, out ushort id) || id < from || id > to) continue;
                // Version and CRC are recorded as zero, and the size is the file length narrowed
                // to ushort.
                result.Add(new RubiconFileInfo(id, 0, (ushort)new FileInfo(file).Length, 0));
            }
            return result;
        }

        #region Add Delete Edit KD2

        /// <summary>
        /// KD2 counterpart of CreateConfiguration. The existence notice does not stop it: it
        /// creates any missing folder or file and writes the XML. It returns silently if creating
        /// them throws.
        /// </summary>
        public static void CreateConfiguration(KD2StdVM kd2)
        {
            if (isExist(kd2.CFG.SerialNumber, true))
                DialogWindowService.ShowConfirmDialog(Notifications.DeviceAllreadyExist, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            var dir = Path.Combine(Settings.Default.Path, Notifications.KD2FolderName + kd2.CFG.SerialNumber);
            var cfgFileName = Path.Combine(dir, $"{Notifications.KD2FolderName}{kd2.CFG.SerialNumber}.xml");
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                if (!File.Exists(cfgFileName))
                    File.Create(cfgFileName).Close();
            }
            catch (Exception)
            {
                return;
            }
            writeToXML(kd2.CFG, cfgFileName);
        }

        /// <summary>
        /// Removes the KD2 folder under the root recursively. A missing folder is skipped and
        /// failures are ignored.
        /// </summary>
        public static void Delete(KD2StdVM kd2)
        {
            var kd2Dir = Path.Combine(Settings.Default.Path, Notifications.KD2FolderName + kd2.CFG.SerialNumber);
            if (!Directory.Exists(kd2Dir)) return;
            try
            {
                Directory.Delete(kd2Dir, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames a KD2 device the same way as a panel: first the XML inside the old folder, then
        /// the folder itself. It returns false when the target exists, when the old folder is
        /// missing, or when any step throws.
        /// </summary>
        public static bool SetNewSerialNumber(KD2Settings cfg, ushort newSerial)
        {
            if (isExist(newSerial, true))
            {
                DialogWindowService.ShowConfirmDialog(Notifications.DeviceAllreadyExist, null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            string dirKd2WithOldNum = Utils.GetKD2Directory(cfg.SerialNumber);
            if (!Directory.Exists(dirKd2WithOldNum)) return false;
            try
            {
                var oldCfgFileName = getCfgFileName(dirKd2WithOldNum, cfg.SerialNumber, true);
                var newCfgFileName = getCfgFileName(dirKd2WithOldNum, newSerial, true);

                // Creates an empty XML under the new name when none existed, so the moved folder
                // always contains a file that matches the new serial.
                if (File.Exists(oldCfgFileName))
                    File.Move(oldCfgFileName, newCfgFileName);
                else
                    File.Create(newCfgFileName).Close();
                var dirKd2WithNewNumber = Utils.GetKD2Directory(newSerial);
                Directory.Move(dirKd2WithOldNum, dirKd2WithNewNumber);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        #endregion KD2
    }
}
