/*
 * Immutable record of one device's train, type, serial, short address and logic number, all fixed
 * by the constructor.
 */
namespace RunModule
{
    /// <summary>
    /// Запись о типе АУ с сериным номером и короткий адрес
    /// </summary>
    internal class AUData
    {
        internal TrainSNID.Trains Train { get; private set; }
        internal Protocol.AUTypes TRType { get; private set; }
        internal uint Serial { get; private set; }
        internal byte ShortAddress { get; private set; }
        internal byte LogicNumber { get; private set; }

        internal AUData(TrainSNID.Trains train, Protocol.AUTypes trType, uint serial, byte shortAddress, byte logicNumber)
        {
            Train = train;
            TRType = trType;
            Serial = serial;
            ShortAddress = shortAddress;
            LogicNumber = logicNumber;
        }

        public override string ToString()
        {
            // Pads the serial to 8 digits and the short address to 3, e.g. serial 1234 and short 5
            // give "[serial: 00001234] [short: 005]", and left-aligns the type in 20 characters;
            // Train and LogicNumber are not printed.
            return $"[serial: {Serial:D8}] [short: {ShortAddress:D3}] {TRType,-20}";
        }
    }
}
