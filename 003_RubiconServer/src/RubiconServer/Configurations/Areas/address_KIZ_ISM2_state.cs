namespace RubiconServer.Configurations.Areas
{
    /// <summary>
    /// Logical devices of an A2ISM2 module (as Utils.GetTCONameByType names them): 0 tamper, 1 relay 1,
    /// 2 relay 2, 3 reed switch.
    /// </summary>
    public enum address_KIZ_ISM2_state : byte
    {
        IND1_1_PI_ISM2_INIT = 0,
        IND1_2_PI_ISM2_ACT = 1,
        IND2_PI_ISM2_ACT = 2,
        IND3_PA_ISM2_MANAGE = 3
    }
}
