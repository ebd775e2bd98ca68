namespace UltraHybridTestAndConfigurationLib.Peripherals
{
    /// <summary>
    /// Each EGM group takes a block of four values (0, 4, 8, 12, 16) with three outputs used in
    /// each, leaving a gap at the fourth.
    /// </summary>
    public enum EgmOutput : byte
    {
        SR_EGM2_OUT_1 = 0, // RS_EGM2_OUT1 shift register is connected to 74LVC1G125GW OE pin. Out pins are tri-stated if input is high.
        SR_EGM2_OUT_2, // RS_EGM2_OUT2 shift register is connected to the direction 74LVC1G125GW DIR pin
        SR_EGM2_OUT_3, // RS_EGM2_OUT3 shift register is connected to the load switch NCD59080SN4T3G that enables/disables topper power.
        SR_EGM3_OUT_1 = 4, // RS_EGM3_OUT1 shift register is connected to 74LVC1G125GW OE pin. Out pins are tri-stated if input is high.
        SR_EGM3_OUT_2, // RS_EGM3_OUT2 shift register is connected to the direction 74LVC1G125GW DIR pin
        SR_EGM3_OUT_3, // RS_EGM3_OUT3 shift register is connected to the load switch NCD59080SN4T3G that enables/disables topper power.
        SR_EGM4_OUT_1 = 8, // RS_EGM4_OUT1 shift register is connected to 74LVC1G125GW OE pin. Out pins are tri-stated if input is high.
        SR_EGM4_OUT_2, // RS_EGM4_OUT2 shift register is connected to the direction 74LVC1G125GW DIR pin
        SR_EGM4_OUT_3, // RS_EGM4_OUT3 shift register is connected to the load switch NCD59080SN4T3G that enables/disables topper power.
        SR_EGM5_OUT_1 = 12, // RS_EGM5_OUT1 shift register is connected to 74LVC1G125GW OE pin. Out pins are tri-stated if input is high.
        SR_EGM5_OUT_2, // RS_EGM5_OUT2 shift register is connected to the direction 74LVC1G125GW DIR pin
        SR_EGM5_OUT_3, // RS_EGM5_OUT3 shift register is connected to the load switch NCD59080SN4T3G that enables/disables topper power.
        SR_EGM_OUT_1 = 16, // RS_EGM_OUT1 shift register is connected to 74LVC1G125GW OE pin. Out pins are tri-stated if input is high.
        SR_EGM_OUT_2,// RS_EGM_OUT2 shift register is connected to the direction 74LVC1G125GW DIR pin
        SR_EGM_OUT_3,// RS_EGM_OUT3 shift register is connected to the load switch NCD59080SN4T3G that enables/disables topper power.
    };

    /// <summary>
    /// Ok must stay 0; every caller tests for Ok alone and treats any other value as failure.
    /// </summary>
    public enum OpResult : int
    {
        Ok = 0,
        Failed,       // General failure during operation
        NoResponse,   // Target never responds
    };

    /// <summary>
    /// Off is 0 so a default value means the LED is off.
    /// </summary>
    public enum LedState : byte
    {
        Off = 0,
        Green,
        Red,
        Amber
    };
}
