/*
 * Numbers the kinds of device in the Ladoga group. Each value equals the same-named
 * Protocol.LadogaDevTypes member, so a cast between the two keeps the name. 1 to 4 have no name,
 * and NONE is zero.
 */
namespace RubiconServer.Enums.Ladoga
{
    public enum TalraliaType
    {
        NONE = 0,
        PD_RK = 5,
        MK_RK = 6,
        MK1_RK = 7,
        IPR_RK = 8,
        FOTON12_RK = 9,
        FOTON19_RK = 10,
        FOTON_SH2_RK = 11,
        FOTON12B_RK = 12,
        GLASS_3_RK = 13,
        KTC_RK = 14,
        PIRON8_RK = 15,
        PIRON8B_RK = 16,
        STZ_RK = 17,
        GRAN_RK = 18,
        TRUBACH_RK = 19,
        TRUBACH_T_RK = 20,
        ZVON_RK = 21,
        BKV_RK = 22,
        BRV_RK = 23,
        KTC1_RK = 24,
        MK2_RK = 25,
        MK3_RK = 26,
        PIRON_S2_RK = 27,
        PIRON4_RK = 28,
        PIRON5_RK = 29,
        STZ1_RK = 30,
        MK4_RK = 31,
    }
}
