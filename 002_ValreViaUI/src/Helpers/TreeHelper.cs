/*
 * Keeps a process-wide registry of loaded PPK view models keyed by Guid, plus a list of KD2 view
 * models, and mirrors both into one observable collection that the UI tree binds to. Add, Remove
 * and Clear update the lookups and that collection together, so callers should go through them
 * rather than editing RubiconObjects directly. Most other members resolve a PPK by Guid and reach
 * into its sections (areas, scripts, RS485 devices, users, calendar, access levels, address wires)
 * to return configs or view models. Members that index the dictionary directly throw
 * KeyNotFoundException for an unknown ID, while those guarded by ContainsKey return an empty or
 * null result instead.
 */
using ValreVia.UI.Helpers.Extensions;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Interfaces;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using ResourceLibrary;
using ResourceLibrary.Utils;
using Prism.Services.Dialogs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ValreVia.UI.Helpers
{
    /// <summary>
    /// All state is static, so it is shared by every caller for the life of the process until Clear
    /// runs.
    /// </summary>
    internal static class TreeHelper
    {
        private static readonly Dictionary<Guid, PPKVM> _ppks = new Dictionary<Guid, PPKVM>();
        private static readonly List<KD2StdVM> _kd2Collection = new List<KD2StdVM>();
        public static ObservableCollection<RubiconVisualObjectBase> RubiconObjects { get; } = new ObservableCollection<RubiconVisualObjectBase>();

        /// <summary>
        /// Throws KeyNotFoundException if the PPK was never added.
        /// </summary>
        public static uint GetPPKComplexID(Guid ppkid) => _ppks[ppkid].ComplexID;

        public static void Add(PPKVM ppk)
        {
            // The indexer overwrites an entry with the same ID instead of throwing, while the
            // visible collection still gets the object appended.
            _ppks[ppk.ID] = ppk;
            RubiconObjects.Add(ppk);
        }

        public static void Add(KD2StdVM kd2)
        {
            _kd2Collection.Add(kd2);
            RubiconObjects.Add(kd2);
        }

        public static string GetPPKName(Guid ppkid) => _ppks.ContainsKey(ppkid) ? _ppks[ppkid].Name : string.Empty;

        /// <summary>
        /// Returns null when no area in that PPK has the given AreaID.
        /// </summary>
        public static AreaVM GetArea(Guid ppkid, ushort areaid) => _ppks[ppkid].Areas.Children.FirstOrDefault(a => a.CFG.AreaID.Equals(areaid));

        /// <summary>
        /// Only SCRIPTS asks the PPK for a free number; an unknown PPK or any other file type
        /// yields null.
        /// </summary>
        public static ushort? GetEmptyID(Guid ppkid, FileID fileId) => !_ppks.ContainsKey(ppkid) ? null : fileId == FileID.SCRIPTS ? _ppks[ppkid].Scripts.GetEmptyID() : (ushort?)null;

        public static void SetPPKPin(Guid ppkId, uint password)
        {
            if(!_ppks.ContainsKey(ppkId)) return;

            _ppks[ppkId].CFG.RootPin = password;
        }

        /// <summary>
        /// Returns an empty list rather than throwing when the PPK is unknown.
        /// </summary>
        public static IEnumerable<ComboBoxItem<SNID>> GetReaders(Guid ppkid)
        {
            var readers = new List<ComboBoxItem<SNID>>();
            if(!_ppks.ContainsKey(ppkid)) return readers;

            // Walks every area config and keeps only TCOs of type SYS_AP or READER, pairing each
            // SNID with its display text; a TCO listed in two areas appears twice.
            foreach(var arConfig in _ppks[ppkid].Areas.Configs)
                foreach(var tco in arConfig.TCOs.Where(tco => tco.TCOType == TCOType.SYS_AP || tco.TCOType == TCOType.READER)) readers.Add(new ComboBoxItem<SNID>(tco.ObjSNID, tco.ToString()));

            return readers;
        }

        /// <summary>
        /// Extension on Guid, so callers can write id.GetPPK().
        /// </summary>
        public static PPKVM GetPPK(this Guid ppkid) => _ppks[ppkid];

        public static IEnumerable<NetDeviceVM> GetNetDevices(Guid ppkid)
        {
            return _ppks.ContainsKey(ppkid) ? _ppks[ppkid].GetDevices() : new List<NetDeviceVM>();
        }

        public static IEnumerable<Area> GetAreasConfigs(Guid ppkid)
        {
            return !_ppks.ContainsKey(ppkid) ? new List<Area>() : _ppks[ppkid].Areas.Configs;
        }

        /// <summary>
        /// Returns the first KA2 on the PPK's RS485 bus that has the wire as a direct child, or
        /// null.
        /// </summary>
        public static KA2VM GetKA2ByWireID(Guid ppkId, Guid wireId) => _ppks[ppkId].RS485.Children.OfType<KA2VM>().FirstOrDefault(ka => ka.ContainsChild(wireId));
        /// <summary>
        /// Depth-first search: for each item that has children it first checks direct children,
        /// then recurses into that item's subtree, returning the first parent found or null.
        /// </summary>
        private static RubiconObjectBase findParent(IEnumerable<RubiconObjectBase> items, Guid id)
        {
            foreach(var item in items.Where(i => i.HasChildren))
            {
                if(item.ContainsChild(id)) return item;

                var r = findParent((item as IChildren)?.Children, id);
                if(r != null) return r;
            }

            return null;
        }

        public static IEnumerable<AreaVM> GetAreas(Guid ppkId) => _ppks[ppkId].Areas.Children;

        public static Script GetScript(Guid ppkId, ushort scriptId)
            => _ppks[ppkId].Scripts.Configs.Find(s => s.FileID.Equals(scriptId));

        public static IEnumerable<Script> GetScriptsConfigs(Guid ppkId) => _ppks[ppkId].Scripts.Configs;

        public static IDeviceConnection GetConnection(Guid ppkId) => _ppks[ppkId].RubiconConnection;

        public static PPKVM GetPPKBySerialNumber(ushort sn)
            => _ppks.Values.FirstOrDefault(p => p.SerialNumber.Equals(sn));

        public static IEnumerable<NetDevice> GetNetDeviceConfigs(Guid ppkId) => _ppks[ppkId].RS485.Configs;

        public static PPKType GetPPKType(Guid ppkId) => _ppks[ppkId].Version;

        public static IDisposable SubscribeToPPK(Guid ppkId, RubiconVisualObjectBase deviceVm)
        {
            return _ppks[ppkId].Subscribe(deviceVm);
        }

        /// <summary>
        /// Fully qualified with global:: so the name is not confused with System.TimeZone, which
        /// the System using would otherwise bring in.
        /// </summary>
        public static IEnumerable<global::RubiconServer.Configurations.CalendarAndTimeZones.TimeZone> GetTimeZoneConfigs(Guid ppkId) => _ppks[ppkId].Calendar.Configs;
        /// <summary>
        /// Merges PPK serial numbers with KD2 serials widened to uint; ToList takes a snapshot so
        /// later adds do not change the result.
        /// </summary>
        public static IEnumerable<uint> GetSerialNumbers() => _ppks.Values.Select(p => p.SerialNumber).Concat(_kd2Collection.Select(c => (uint)c.SerialNumber)).ToList();

        public static IEnumerable<AccessLevel> GetAccessLevelsConfigs(Guid ppkId) => _ppks[ppkId].AccessLevels.Configs;

        /// <summary>
        /// Only Wiegand26 and TouchMemory_IButton map to a configured reader; any other interface
        /// returns null.
        /// </summary>
        public static SNID GetReaderSnid(Guid ppkId, ReaderInterface readerInterface)
        {
            switch(readerInterface)
            {
                case ReaderInterface.Wiegand26: return _ppks[ppkId].CommonSettings.CFG.WiegandReader;
                case ReaderInterface.TouchMemory_IButton: return _ppks[ppkId].CommonSettings.CFG.IButtonReader;
                default: return null;
            }
        }

        public static IEnumerable<User> GetUserConfigs(Guid ppkid) => _ppks[ppkid].Users.Configs;

        /// <summary>
        /// Writes the Wiegand reader slot only.
        /// </summary>
        public static void SetReader(Guid ppkId, SNID elemReader) => _ppks[ppkId].CommonSettings.CFG.WiegandReader = elemReader;

        public static IEnumerable<AccessLevel> GetAccessLevels(Guid ppkId) => _ppks[ppkId].AccessLevels.Configs;
        
        public static void Remove(Guid ppkId, Guid id)
        {
            // Searches only inside this PPK's subtree and does nothing if no parent holds the ID;
            // the PPK itself must exist.
            findParent(_ppks[ppkId].Children, id)?.RemoveChild(id);
        }

        public static IEnumerable<PPKVM> GetPPKs()
        {
            return _ppks.Values;
        }

        public static IEnumerable<PPKVM> GetPPKs(Guid ppkid)
        {
            // Every registered PPK except the one with the given ID.
            return _ppks.Values.Where(ppk => !ppk.ID.Equals(ppkid));
        }

        /// <summary>
        /// Clears the two lookups, the visible tree and the unsaved objects together so they stay consistent.
        /// </summary>
        public static void Clear()
        {
            App.ChangedObjects.Clear();
            _ppks.Clear();
            _kd2Collection.Clear();
            RubiconObjects.Clear();
        }

        public static void AddScript(Guid ppkId, ScriptVM clone)
        {
            // The config is added to the list and the view model to the tree before
            // ConfigManager.Save persists the same config.
            _ppks[ppkId].Scripts.Configs.Add(clone.CFG);
            _ppks[ppkId].Scripts.AddChild(clone);
            ConfigManager.Save(ppkId, clone.CFG);
        }

        public static RS485Settings GetRS485CFG(Guid ppkId) => _ppks[ppkId].RS485.CFG;

        /// <summary>
        /// A net device returns its own HID; a wire on the PPK returns the PPK's IP config HID; a
        /// wire on a KA2 is found by reference among each KA2's children and returns that KA2's
        /// HID; anything else returns null.
        /// </summary>
        public static HID GetHID(this Guid ppkid, RubiconVisualObjectBase selectedSu)
        {
            var ppk = _ppks[ppkid];
            switch(selectedSu)
            {
                case NetDeviceVM netDevice: return netDevice.CFG.HID;
                case WireVM wire:
                    switch(wire.ParentType)
                    {
                        case NetDevType.PPK: return ppk.IPCFG.HID;
                        case NetDevType.KA2:
                            var kaVm = ppk.RS485.Children.FirstOrDefault(ch => (ch as KA2VM)?.Children.Contains(wire) ?? false);
                            if(kaVm != null) return kaVm.CFG.HID;
                            break;
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Only PPKVM and KD2StdVM have a lookup entry to drop; any other type is removed from the
        /// visible collection only.
        /// </summary>
        public static void Remove<T>(T obj) where T : RubiconVisualObjectBase
        {
            switch(obj)
            {
                case PPKVM ppk:
                    // The dictionary entry is removed by PPKId.
                    _ppks.Remove(ppk.PPKId);
                    break;
                case KD2StdVM std:
                    _kd2Collection.Remove(std);
                    break;
            }

            RubiconObjects.Remove(obj);
        }

        public static void AddTCO(Guid ppkId, Action<IDialogResult> onTcoWindowClosed, TCOSelectMode tcoSelectMode, Guid areaId = default)
        {
            DialogWindowService.ShowAddTcoWindow(ppkId, onTcoWindowClosed, tcoSelectMode, areaId);
        }

        /// <summary>
        /// Picks the address wire by device type and line, then finds the device on it by address,
        /// returning null when nothing matches.
        /// </summary>
        public static SNElement GetAU(Guid ppkId, HID deviceId, byte line, byte addr)
        {
            var pp = _ppks[ppkId];
            WireSettings wire = null;
            switch(deviceId.DeviceType)
            {
                case NetDevType.PPK:
                    if(line == 1) wire = pp.AddressWires.Wire1.CFG;
                    else if(line == 2) wire = pp.AddressWires.Wire2.CFG;
                    break;
                case NetDevType.KA2:
                    var d = _ppks[ppkId].RS485.Children.OfType<KA2VM>().FirstOrDefault(ch => ch.CFG.HID.Equals(deviceId));
                    if(d != null) wire = line == 1 ? d.AddressWires.Wire1.CFG : d.AddressWires.Wire2.CFG;
                    break;
            }

            return wire?.AUDevices.Find(a => a.Address == addr);
        }

        public static void RaiseChanges(Guid ppkId, Guid areaid)
        {
            // Executes the area's RaiseChangesCommand with a null parameter, and does nothing if
            // the area is not found.
            _ppks[ppkId].Areas.Children.FirstOrDefault(ch => ch.ID.Equals(areaid))?.RaiseChangesCommand.Execute(null);
        }

        /// <summary>
        /// KD2 uses KD2 serials, any other type uses PPK serials cast to ushort, which wraps in the
        /// default unchecked context, so 70000 becomes 4464 before Helper.FindEmptyId sees it.
        /// </summary>
        public static ushort GetEmptyNumber(RubiconObjType objType) => Helper.FindEmptyId(objType == RubiconObjType.KD2 ? _kd2Collection.Select(kd => kd.CFG.SerialNumber) : _ppks.Values.Select(p => (ushort)p.SerialNumber));
    }
}
