/*
 * Extension helpers that pack and unpack the 16-bit id of an addressable object and map between
 * control-object roles (TCUsecase) and object types (TCOType). The id keeps the address line in
 * bits 15–12, stored with an offset of 9, the network address in bits 11–4 and the logical device
 * in bits 3–0. AddrGetAddressAnalogID builds such an id from zero using the three setters.
 * GetTypeByUsecase picks one type for a role and id, and GetUsecaseByType lists the roles allowed
 * for a type; they work in opposite directions but are not exact inverses.
 */
using System.Collections.Generic;

using RubiconServer.Enums;

namespace RubiconServer.Extensions
{
    public static class TCOExtensions
    {
        public static bool IsAddrAnalogTCO(this ushort id)
        {
            // This is an open range: 0xA001–0xBFFF, which covers line numbers 1 and 2 under the
            // offset of 9. For example, 0xA123 passes, 0xA000 and 0xC000 fail on the bounds, and
            // 0xB000 is excluded explicitly.
            return id > 0xA000 && id < 0xC000 && id != 0xB000;
        }

        /// <summary>
        /// Формат адресного события (см. sABUFunctions.pas)<br/>
        /// 15-12: Номер адресной линии, к которой подключен адресный прибор<br/>
        /// 11-4: Сетевой адрес адресного прибора<br/>
        /// 3-0: Логическое устройство в адресном приборе
        /// </summary>
        /// <param name="snidID"></param>
        /// <returns></returns>
        public static byte GetAddressFromSNID(this ushort snidID)
        {
            // Example: 0xA123 >> 4 = 0xA12, masked to 0x12 (18).
            return (byte)((snidID >> 4) & 0xFF);
        }

        /// <summary>
        /// Формат адресного события (см. sABUFunctions.pas)<br/>
        /// Биты:<br/>
        /// 15-12: Номер адресной линии, к которой подключен адресный прибор<br/>
        /// 11-4: Сетевой адрес адресного прибора<br/>
        /// 3-0: Логическое устройство в адресном приборе<br/>
        /// <br/>
        /// </summary>
        /// <param name="snidID"></param>
        /// <returns></returns>
        public static byte AddrGetLineNumber(this ushort snidID)
        {
            return (byte)((snidID >> 12) - 9);
        }

        /// <summary>
        /// Формат адресного события (см. sABUFunctions.pas)<br/>
        /// 15-12: Номер адресной линии, к которой подключен адресный прибор<br/>
        /// 11-4: Сетевой адрес адресного прибора<br/>
        /// 3-0: Логическое устройство в адресном приборе
        /// </summary>
        /// <param name="snidID"></param>
        /// <returns></returns>
        public static byte AddrGetLogicalDevice(this ushort snidID)
        {
            // Example: 0xA123 gives 3.
            return (byte)(snidID & 0x000F);
        }

        public static void AddrSetAddress(ref ushort snidID, byte value)
        {
            // Mask 0xF00F keeps the line and logical-device nibbles and drops the old address
            // before the new one is ORed in.
            snidID = (ushort)((value << 4) | (snidID & 0xF00F)); ;
        }

        public static void AddrSetLineNumber(ref ushort snidID, byte value)
        {
            snidID = (ushort)(((value + 9) << 12) | snidID);
        }

        public static void AddrSetLogicalDevice(ref ushort snidID, byte value)
        {
            // Mask 0xFFF0 clears the low nibble. Because the value is ORed in unmasked, anything
            // above 15 also spills into the address bits.
            snidID = (ushort)(value | (snidID & 0xFFF0));
        }

        public static ushort AddrGetAddressAnalogID(this byte address, byte line, byte logic = 0)
        {
            ushort id = 0;
            AddrSetAddress(ref id, address);
            AddrSetLineNumber(ref id, line);
            AddrSetLogicalDevice(ref id, logic);
            return id;
        }

        /// <summary>
        /// Maps a control-object role and its id to an object type. Input and output roles split on
        /// the id range into addressable, Talralia or system types. Unlisted roles yield UNDEFINED.
        /// </summary>
        public static TCOType GetTypeByUsecase(this TCUsecase uc, ushort id)
        {
            switch (uc)
            {
                case TCUsecase.TECHNO_INPUT:
                case TCUsecase.RESET_INPUT:
                case TCUsecase.FIRE:
                case TCUsecase.MANUAL_FIRE:
                case TCUsecase.ALARM_INPUT:
                case TCUsecase.BUTTON_ARM:
                case TCUsecase.BUTTON_DISARM:
                case TCUsecase.DUTY_CONTROL_INPUT:
                case TCUsecase.REMOTE_CONTROL_INPUT:
                case TCUsecase.LAUNCH_ENDS_INPUT:
                case TCUsecase.LAUNCH_CANCELED_INPUT:
                case TCUsecase.FAILURE_INPUT:
                    {
                        // The addressable range is checked before the Talralia test, so an id
                        // matching both maps to the addressable type.
                        if (IsAddrAnalogTCO(id))
                        {
                            return TCOType.ADDR_INPUT;
                        }
                        else if (Configurations.RkLadoga.RkDevice.IsRiletaId(id))
                        {
                            return TCOType.TALRALIA_INPUT;
                        }
                        return TCOType.SYS_INPUT;
                    }
                case TCUsecase.FAILURE_OUTPUT:
                case TCUsecase.FIRE1_OUTPUT:
                case TCUsecase.FIRE2_OUTPUT:
                case TCUsecase.ALARM_OUTPUT:
                case TCUsecase.EXTINGUISH_OUTPUT:
                case TCUsecase.EVACUATION_OUTPUT:
                case TCUsecase.UNIVERSAL_OUTPUT:
                    {
                        if (IsAddrAnalogTCO(id))
                        {
                            return TCOType.ADDR_OUTPUT;
                        }
                        else if (Configurations.RkLadoga.RkDevice.IsRiletaId(id))
                        {
                            return TCOType.TALRALIA_OUTPUT;
                        }
                        return TCOType.SYS_OUTPUT;
                    }
                case TCUsecase.ANNUNCIATOR:
                case TCUsecase.READER:
                case TCUsecase.ACCESS_POINT:
                case TCUsecase.DIRECTION:
                    {
                        if (uc == TCUsecase.ANNUNCIATOR)
                        {
                            // Annunciators with ids 0x2201–0x22FF count as addressable outputs;
                            // every other annunciator id is a BIS indicator.
                            if (id >= 0x2201 && id <= 0x22FF)
                            {
                                return TCOType.ADDR_OUTPUT;
                            }
                            return TCOType.SYS_BISINDICATOR;
                        }
                        else if (uc == TCUsecase.READER)
                        {
                            return TCOType.READER;
                        }
                        else if (uc == TCUsecase.ACCESS_POINT)
                        {
                            return TCOType.SYS_AP;
                        }
                        else if (uc == TCUsecase.DIRECTION)
                        {
                            // DIRECTION maps to SYS_INPUT, but GetUsecaseByType does not list
                            // DIRECTION among the roles for input types.
                            return TCOType.SYS_INPUT;
                        }
                        break;
                    }
            };
            return TCOType.UNDEFINED;
        }

        /// <summary>
        /// Returns a new list; a type with no case here, such as UNDEFINED, gives an empty list.
        /// sis_addr only matters for output types (OSZ) and input types (AR5).
        /// </summary>
        public static System.Collections.Generic.IEnumerable<TCUsecase> GetUsecaseByType(this TCOType type, ushort objID, AUType sis_addr)
        {
            var result = new List<TCUsecase>();

            switch (type)
            {
                case TCOType.SYS_OUTPUT:
                case TCOType.ADDR_OUTPUT:
                case TCOType.TALRALIA_OUTPUT:
                    {
                        // For OSZ the list is only UNIVERSAL_OUTPUT, whatever objID is.
                        if (sis_addr == AUType.OSZ)
                        {
                            result.Add(TCUsecase.UNIVERSAL_OUTPUT);
                            break;
                        }
                        else
                        {
                            result.Add(TCUsecase.FIRE1_OUTPUT);
                            result.Add(TCUsecase.FIRE2_OUTPUT);
                            result.Add(TCUsecase.ALARM_OUTPUT);
                            result.Add(TCUsecase.FAILURE_OUTPUT);
                            result.Add(TCUsecase.TCO_SCRIPT);
                            result.Add(TCUsecase.EXTINGUISH_OUTPUT);
                            result.Add(TCUsecase.EVACUATION_OUTPUT);
                            // This is the same 0x2201–0x22FF range that GetTypeByUsecase maps
                            // annunciators to ADDR_OUTPUT, so those ids also accept the
                            // universal-output role.
                            if (objID >= 0x2201 && objID <= 0x22FF)
                            {
                                result.Add(TCUsecase.UNIVERSAL_OUTPUT);
                            }
                            result.Add(TCUsecase.FAILURE_INPUT);
                            break;
                        }
                    }
                case TCOType.SYS_INPUT:
                case TCOType.ADDR_INPUT:
                case TCOType.TALRALIA_INPUT:
                    {
                        // A high byte of 0x27, as in 0x2705, limits the roles to FAILURE_AU alone.
                        if (objID >> 8 == 0x27)
                        {
                            result.Add(TCUsecase.FAILURE_AU);
                            break;
                        }
                        else
                        {
                            result.Add(TCUsecase.FIRE);
                            result.Add(TCUsecase.MANUAL_FIRE);

                            result.Add(TCUsecase.ALARM_INPUT);
                            result.Add(TCUsecase.BUTTON_ARM);
                            result.Add(TCUsecase.FAILURE_INPUT);
                            result.Add(TCUsecase.DUTY_CONTROL_INPUT);
                            result.Add(TCUsecase.TECHNO_INPUT);
                            result.Add(TCUsecase.RESET_INPUT);
                            result.Add(TCUsecase.REMOTE_CONTROL_INPUT);
                            result.Add(TCUsecase.LAUNCH_ENDS_INPUT);
                            result.Add(TCUsecase.LAUNCH_CANCELED_INPUT);
                            // Example: with AR5, id 0xA125 has logical device 5, so
                            // UNIVERSAL_OUTPUT is offered on top of the input roles.
                            if (sis_addr == AUType.AR5 && (TCOExtensions.AddrGetLogicalDevice(objID) == 5))
                            {
                                result.Add(TCUsecase.UNIVERSAL_OUTPUT);
                            }
                            result.Add(TCUsecase.BUTTON_DISARM);
                            break;
                        }
                    }
                case TCOType.SYS_BISINDICATOR:
                    {
                        result.Add(TCUsecase.UNIVERSAL_OUTPUT);
                        break;
                    }
                case TCOType.READER:
                    {
                        result.Add(TCUsecase.READER);
                        break;
                    }
                case TCOType.SYS_AP:
                    {
                        result.Add(TCUsecase.ACCESS_POINT);
                        break;
                    }
                case TCOType.AREA_LINK:
                    {
                        result.Add(TCUsecase.AREA_LINK);
                        break;
                    }
                case TCOType.TCO_SCRIPT:
                    {
                        result.Add(TCUsecase.TCO_SCRIPT);
                        break;
                    }
            };
            return result;
        }
    }
}
