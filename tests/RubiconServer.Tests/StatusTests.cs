using System;
using System.Linq;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Structs;
using Xunit;

namespace RubiconServer.Tests
{
    /// <summary>
    /// The status records the trackers are fed from: a NEW_STATUS reply decoded from its bytes.
    /// </summary>
    public class StatusTests
    {
        // area SNID (serial u32, id u16; empty for an area itself), object SNID, 2 status bytes, error code u16, all LE.
        private static byte[] record(ushort areaId, ushort objId, byte s0, byte s1, ushort error) =>
            BitConverter.GetBytes(areaId == 0 ? 0u : 7u).Concat(BitConverter.GetBytes(areaId)).Concat(BitConverter.GetBytes(7u))
                .Concat(BitConverter.GetBytes(objId)).Concat(new[] { s0, s1 }).Concat(BitConverter.GetBytes(error)).ToArray();

        [Fact]
        public void New_status_reply_decodes_area_and_TCO_records_and_drops_a_partial_one()
        {
            var data = new byte[] { 9 }
                .Concat(record(0, 0x4003, 0b10_00_01_01, 0b0010_1000, 0))       // area: extinguishing, burglary, fire 1; armed, not ready
                .Concat(record(0x4003, 0x1234, 0b01_11_00_10, 0b1100_0001, 0x4)) // TCO: AP blocked, no link, fire 2; bypass, on, config error
                .Concat(new byte[5]).ToArray();

            var reply = new RequestedStatusReply(data);
            var area = reply.Statuses.First();
            var tco = reply.Statuses.Last();

            Assert.Equal(9, reply.Sequence);
            Assert.Equal(2, reply.Statuses.Count());
            Assert.Equal((0u, (ushort)0, 7u, (ushort)0x4003), (area.AreaSNID.SerialNumber, area.AreaSNID.ID, area.ObjSNID.SerialNumber, area.ObjSNID.ID));
            Assert.Equal((ExtinguishingState.EXTINGUICHING, AlarmState.BURGLARY, FireState.ATTENTION), (area.Status.ExtinguichingState, area.Status.AlarmState, area.Status.FireState));
            Assert.True(area.Status.AlarmEnabled && area.Status.NotReady && !area.Status.AutomaticsOn && !area.Status.ErrorStatus);
            Assert.Equal(ERRORCODE.CODE_NOT_USED, area.ErrorCode);

            Assert.Equal(((ushort)0x4003, (ushort)0x1234), (tco.AreaSNID.ID, tco.ObjSNID.ID));
            Assert.Equal((AccessPointState.BLOCKED, TroubleState.LOSTCONNECTION, FireState.FIRE, BypassState.DISABLE_BY_RESTORE), (tco.Status.APState, tco.Status.TroubleState, tco.Status.FireState, tco.Status.Bypass));
            Assert.True(tco.Status.OnOff && tco.Status.ErrorStatus && !tco.Status.AlarmEnabled);
            Assert.Equal(ERRORCODE.CODE_NO_CONNECTION, tco.ErrorCode);
        }
    }
}
