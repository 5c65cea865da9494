using System.Collections.Generic;
using System;
using RubiconServer.Enums;

namespace RubiconServer.Configurations.Areas
{
    /// <summary>
    /// Twelve-byte record: bytes 0-5 hold the target area's SNID and bytes 6-7 the use case.
    /// </summary>
    public sealed class AreaLink : TCO
    {
        /// <summary>
        /// минимальное количество байт, необходимое для хранения информации о ссылке на область
        /// </summary>
        public static readonly int DATALENGTH = 12;

        /// <summary>
        /// высвечиваемое имя
        /// </summary>
        public override string Name
        {
            get => Area?.Name;
            set{
                // Throws if Area is null, while the getter returns null in that case; the name is
                // stored on the target area, so renaming a link renames the area.
                Area.Name = value;
            }
        }

        /// <summary>
        /// устанавливает область на которую впоказывает ссылка
        /// </summary>
        public Area Area { get; set; }

        /// <summary>
        /// создает ссылку на область по заданой области
        /// </summary>
        /// <param name="area">заданая область</param>
        public AreaLink(Area area) : base(TCOType.AREA_LINK)
        {
            Area = area;
            // The link takes the device serial number of the target area.
            ObjSNID.SerialNumber = area.ObjSNID.SerialNumber;
        }

        /// <summary>
        /// создает ссылку на область по заданому массиву байт
        /// </summary>
        /// <param name="area">ссылаемая область</param>
        /// <param name="data">информация об ссылке на область</param>
        public AreaLink(Area area, byte[] data) : base(data)
        {
            Area = area;
        }

        public override string ToString()
        {
            if (Area == null)
                return "[Неизвестная ссылка]";

            string deviceInfo = string.Empty;

            if (!string.IsNullOrEmpty(_name))
                return _name;

            if (ObjSNID.SerialNumber != 0 && DeviceName != null)
                deviceInfo = " / " + DeviceName;

            return Area.Name + deviceInfo;
        }

        public override IEnumerable<TCUsecase> AllowUseCases { get; } = new List<TCUsecase>
        {
            TCUsecase.AREA_LINK
        };
        public override TCUsecase Usecase => TCUsecase.AREA_LINK;

        public override string GetFirstName()
        {
            if (Area != null)
                return Area.Name;

            return "[Неизвестная ссылка]";
        }

        public override void SetData(byte[] data)
        {
            // Data of any other length is ignored without error.
            if (data.Length != DATALENGTH)
                return;

            Array.Copy(data, 0, Data, 0, data.Length);
        }

        public override byte[] GetData()
        {
            byte[] data = new byte[DATALENGTH];

            // With no target area, a placeholder Area with ID 1 is created and kept, so the result
            // is always a full record.
            if (Area == null)
                Area = new Area(1);

            // Bytes 0-5 take the first six bytes of the area's SNID Data, and bytes 6-7 take the
            // use case; bytes 8-11 stay zero.
            Array.Copy(Area.ObjSNID.Data, 0, data, 0, 6);
            BitConverter.GetBytes((ushort)Area.UCase).CopyTo(data, 6);

            return data;
        }
    }
}
