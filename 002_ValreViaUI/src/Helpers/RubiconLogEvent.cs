/*
 * Turns a raw LogEvent into one display row: resolved area and object names, the user, the event
 * text and a background colour. All the work runs from the constructor through decodeSNID, and the
 * properties expose its results. Device names are keyed by ID shifted left 48 bits OR serial
 * number. User names are keyed by user number shifted left 32 bits OR device ID.
 */
using RubiconServer.Extensions;
using RubiconServer.Structs;
using ValreVia.UI.Helpers.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;

using Extensions = RubiconServer.Extensions.Extensions;
using RubiconServer.Data;

namespace ValreVia.UI.Helpers {
	class RubiconLogEvent {
        #region -- Fields --
        private readonly Dictionary<ulong, string> _userNames;
        private readonly Dictionary<ulong, string> _deviceNames;
        #endregion //-- Fields --
        #region -- Ctor --
        public RubiconLogEvent(LogEvent @event, Dictionary<ulong, string> allUsersNames, Dictionary<ulong, string> allDevicesNames) {
            _userNames = allUsersNames;
            _deviceNames = allDevicesNames;
            _event = @event;
            // With WithoutSnid set nothing is decoded, so LogEvent, SrcArea, SrcTCO and User stay
            // null and _background keeps its default.
            if(!_event.WithoutSnid) decodeSNID();
        }
        #endregion //-- Ctor --

        private void decodeSNID() {
            // IDs strictly between 0x4000 and 0x5000 are shown in the area column. For example,
            // destination ID 0x4001 with serial 5 is looked up under key 0x4001000000000005; if it
            // is missing, the SNID's own ToString is shown.
            if(_event.SnidDest.ID > 0x4000 && _event.SnidDest.ID < 0x5000) {
                if(!_deviceNames.TryGetValue(((ulong)_event.SnidDest.ID << 48) | _event.SnidDest.SerialNumber, out string dest))
                    dest = _event.SnidDest.ToString();
                if(!_deviceNames.TryGetValue(((ulong)_event.SnidSrc.ID << 48) | _event.SnidSrc.SerialNumber, out string src))
                    src = _event.SnidSrc.ToString();
                SrcArea = dest;
                SrcTCO = src;
            } else {
                if(!_deviceNames.TryGetValue(((ulong)_event.SnidSrc.ID << 48) | _event.SnidSrc.SerialNumber, out string src))
                    src = _event.SnidSrc.ToString();
                if(_event.SnidSrc.ID > 0x4000 && _event.SnidSrc.ID < 0x5000) {
                    SrcArea = src;
                    SrcTCO = "-";
                } else {
                    // When neither side is in that range, the destination name is shown only if
                    // the dictionary has it; otherwise the area column stays "-".
                    SrcArea = "-";
                    if(_deviceNames.TryGetValue(((ulong)_event.SnidDest.ID << 48) | _event.SnidDest.SerialNumber, out string dest))
                        SrcArea = dest;
                    SrcTCO = src;
                }
            }
            // Commands get the command text and COLOR_COMMAND. Status changes get their hint and
            // colour from the status. The area variants are used only when the destination ID is
            // not 0 and the source ID is in the area range.
            if(_event.Command != CMDCODE.STATUS_CHANGED) {
                // User numbers 0 and 0xFFFF are fixed cases. Any other number is looked up for
                // this device and falls back to a numbered label.
                if(_event.UserNum == 0) User = "Администратор";
                else if(_event.UserNum == 0xFFFF) User = string.Empty;
                else {
                    if(_userNames
                        .TryGetValue((((ulong)_event.UserNum) << 32) | _event.DeviceID, out string userName)) User = userName;
                    else User = "Пользователь " + _event.UserNum.ToString();
                }

                LogEvent = _event.Command.GetString();
                LogEvent += parseAdditionalCommandData();
                _background = ColorType.COLOR_COMMAND;
            } else if(_event.SnidDest.ID == 0)
            {
                LogEvent = _event.Status.GetTCOHint();
                _background = _event.Status.GetTCOColorType();
            }
            else if (_event.SnidSrc.ID > 0x4000 && _event.SnidSrc.ID < 0x5000)
            {
                LogEvent = _event.Status.GetAreaHint();
                _background = _event.Status.GetAreaColorType();
            }
            else
            {
                LogEvent = _event.Status.GetTCOHint();
                _background = _event.Status.GetTCOColorType();
            }
        }

        /// <summary>
        /// Adds a user name only for the two script commands and TABLET_INFO, reading it as a
        /// UInt16 at byte offset 2 in machine byte order. For example, bytes 00 00 03 00 on a
        /// little-endian machine give user 3 and the suffix ": " plus that user's name. A null
        /// array or one shorter than four bytes adds nothing.
        /// </summary>
        private string parseAdditionalCommandData() {
            var add = string.Empty;
            if(_event.AdditionParams == null || _event.AdditionParams.Length < 4) return add;
            switch(_event.Command) {
                case CMDCODE.SCRIPTCODE_STARTED:
                case CMDCODE.SCRIPTCODE_STOPED:
                case CMDCODE.TABLET_INFO: {
                    var usnum = BitConverter.ToUInt16(_event.AdditionParams, 2);
                    if(!_userNames.TryGetValue((((ulong)usnum) << 32) | _event.DeviceID, out add)) add = "Пользователь " + usnum.ToString();
                    add = ": " + add;
                }
                break;
            };
            return add;
        }

        #region -- Properties --
        private readonly LogEvent _event;
        private ColorType _background;
        public string EventTime => _event.EventTime.ToString(CultureInfo.CurrentCulture);
        public uint Background => (uint)_background;
        public string LogEvent { get; private set; }
        public string SrcArea { get; private set; }
        public string SrcTCO { get; private set; }
        public string User { get; private set; }
        public string Additional { get; }
        #endregion //-- Properties --
    }
}
