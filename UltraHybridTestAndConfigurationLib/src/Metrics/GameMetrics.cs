/*
 * Decodes a game-interface metrics block read through Fram.Read and turns it into a text report.
 * GetMetricsData reads a selector byte at the copy address to choose one of two store addresses.
 * It then reads the version byte found there and reads that version's full byte count.
 * GameMetrics.CreateMetricsReport passes the bytes to the parser for that version. For version 3,
 * the struct constructor reads every field from a BinaryReader in a fixed order and adds each
 * value into an additive checksum. The report builder rejects the data unless the live marker and
 * that checksum both match, and only then formats the header, the comm-loss history and the
 * per-game counts.
 */
namespace UltraHybridTestAndConfigurationLib.Metrics;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UltraHybridTestAndConfigurationLib.Peripherals;

/// <summary>
/// Holds one version-3 metrics image as parsed fields plus a checksum computed during parsing. The
/// stream has no tags, so the field layout only means something through the read order in the
/// constructor.
/// </summary>
internal struct GameDataMetricsValuesMemoryV3
{
    /// <summary>
    /// Sizes every per-game array and bounds the game loops in the report and in HasAccountingData.
    /// GameMetrics.GAME_NAMES has a name for each of these five indexes.
    /// </summary>
    public const uint MAX_GAME = 5;
    /// <summary>
    /// Second dimension of both pulse grids: each game keeps 10 cash-in and 10 cash-out pulse
    /// values.
    /// </summary>
    public const uint PULSES_LOGGED = 10;
    public const uint NUM_COMM_LOSS_TIMES = 5;
    /// <summary>
    /// Equals the bytes the constructor consumes: 15 for the scalar header, 80 for four uint game
    /// arrays, 200 for the two pulse grids, 30 for three ushort game arrays, 8 for the two
    /// comm-loss totals, 20 for the loss times, 1 for the write index, 4 for the stored sum, 20 for
    /// the power-seconds array and 4 for the final total, giving 382.
    /// </summary>
    public const uint NUM_BYTES = 382;

    public readonly byte nMetricVersion;
    public readonly ushort nLiveValue;
    public readonly uint nTotalPowerSeconds;
    public readonly uint nPowerUpCount;
    public readonly short nMaximumTemperature;
    public readonly short nMinimumTemperature;

    public readonly uint[] nCASHINCount;
    public readonly uint[] nCASHOUTCount;

    public readonly uint[] Reserved1;
    public readonly uint[] Reserved2;

    // Pulse Logs
    public readonly ushort[,] arrCASHINPulse;
    /// <summary>
    /// Both grids are indexed [game, slot] and read game by game, so all ten slots of game 0 come
    /// first in the stream.
    /// </summary>
    public readonly ushort[,] arrCASHOUTPulse;

    public readonly ushort[] Reserved3;

    // Loss Pulse
    public readonly ushort[] nLossCASHIN;
    public readonly ushort[] nLossCASHOUT;

    // Communication Loss Log
    public readonly uint nCommLossCount; // how many times comm loss since last initialization
    public readonly uint nCumulativeTimeCommLoss_Sec; // total seconds in comm loss

    /// <summary>
    /// Each slot pairs with the same index of nTotalPowerSecondsAtCommLoss; the report joins the
    /// two into one event per index.
    /// </summary>
    public readonly uint[] nTimeCommLoss_Sec;  // time in sec of comm losses
    public readonly byte nTimeCommLossWriteIndex;   // the index to write comm loss time

    /// <summary>
    /// Stored value, read between the write index and the power-seconds array; it is the only field
    /// the constructor does not add into the running sum.
    /// </summary>
    public readonly uint nAdditionCRC;

    public readonly uint[] nTotalPowerSecondsAtCommLoss;
    public readonly uint nTotalSecondsWithoutHostComm;

    /// <summary>
    /// Not read from the stream; the constructor builds it from every other field so the report can
    /// compare it with nAdditionCRC.
    /// </summary>
    public readonly uint CalculatedCrc;

    /// <summary>
    /// Consumes the reader strictly in storage order, so moving any read shifts every later field.
    /// Each value is added into a long as soon as it is read; the two temperatures are signed, so a
    /// minimum of -5 lowers the total by 5. If fewer than 382 bytes remain, the reader throws
    /// partway through.
    /// </summary>
    public GameDataMetricsValuesMemoryV3(BinaryReader metricsDataReader)
    {
        this.nCASHINCount = new uint[MAX_GAME];
        this.nCASHOUTCount = new uint[MAX_GAME];
        this.Reserved1 = new uint[MAX_GAME];
        this.Reserved2 = new uint[MAX_GAME];
        this.arrCASHINPulse = new ushort[MAX_GAME, PULSES_LOGGED];
        this.arrCASHOUTPulse = new ushort[MAX_GAME, PULSES_LOGGED];
        this.Reserved3 = new ushort[MAX_GAME];
        this.nLossCASHIN = new ushort[MAX_GAME];
        this.nLossCASHOUT = new ushort[MAX_GAME];
        this.nTimeCommLoss_Sec = new uint[NUM_COMM_LOSS_TIMES];
        this.nTotalPowerSecondsAtCommLoss = new uint[NUM_COMM_LOSS_TIMES];

        // A long keeps the running total from wrapping while values are added; only the final cast
        // trims it to 32 bits.
        long calculatedCRC = 0;

        this.nMetricVersion = metricsDataReader.ReadByte();
        calculatedCRC += this.nMetricVersion;
        this.nLiveValue = metricsDataReader.ReadUInt16();
        calculatedCRC += this.nLiveValue;
        this.nTotalPowerSeconds = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nTotalPowerSeconds;
        this.nPowerUpCount = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nPowerUpCount;
        this.nMaximumTemperature = metricsDataReader.ReadInt16();
        calculatedCRC += this.nMaximumTemperature;
        this.nMinimumTemperature = metricsDataReader.ReadInt16();
        calculatedCRC += this.nMinimumTemperature;
        for (int game = 0; game < MAX_GAME; game++)
        {
            this.nCASHINCount[game] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.nCASHINCount[game];
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            this.nCASHOUTCount[game] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.nCASHOUTCount[game];
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            this.Reserved1[game] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.Reserved1[game];
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            this.Reserved2[game] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.Reserved2[game];
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            for (int pulses = 0; pulses < PULSES_LOGGED; pulses++)
            {
                this.arrCASHINPulse[game, pulses] = metricsDataReader.ReadUInt16();
                calculatedCRC += this.arrCASHINPulse[game, pulses];
            }
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            for (int pulses = 0; pulses < PULSES_LOGGED; pulses++)
            {
                this.arrCASHOUTPulse[game, pulses] = metricsDataReader.ReadUInt16();
                calculatedCRC += this.arrCASHOUTPulse[game, pulses];
            }
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            this.Reserved3[game] = metricsDataReader.ReadUInt16();
            calculatedCRC += this.Reserved3[game];
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            this.nLossCASHIN[game] = metricsDataReader.ReadUInt16();
            calculatedCRC += this.nLossCASHIN[game];
        }

        for (int game = 0; game < MAX_GAME; game++)
        {
            this.nLossCASHOUT[game] = metricsDataReader.ReadUInt16();
            calculatedCRC += this.nLossCASHOUT[game];
        }

        this.nCommLossCount = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nCommLossCount;
        this.nCumulativeTimeCommLoss_Sec = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nCumulativeTimeCommLoss_Sec;
        for (int time = 0; time < NUM_COMM_LOSS_TIMES; time++)
        {
            this.nTimeCommLoss_Sec[time] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.nTimeCommLoss_Sec[time];
        }

        this.nTimeCommLossWriteIndex = metricsDataReader.ReadByte();
        calculatedCRC += this.nTimeCommLossWriteIndex;

        // Read in place but left out of the total, because it is the value the total is checked
        // against.
        this.nAdditionCRC = metricsDataReader.ReadUInt32();

        for (int time = 0; time < NUM_COMM_LOSS_TIMES; time++)
        {
            this.nTotalPowerSecondsAtCommLoss[time] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.nTotalPowerSecondsAtCommLoss[time];
        }

        this.nTotalSecondsWithoutHostComm = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nTotalSecondsWithoutHostComm;

        // Keeps the low 32 bits, so a total of 0x1_0000_0005 becomes 5 before it is compared with
        // the stored 32-bit sum.
        this.CalculatedCrc = (uint)calculatedCRC; // Alow overflow
    }

    /// <summary>
    /// On success, returns true with the report filled in. Otherwise it returns false with
    /// errorMessage set and metricsReport left empty. It checks length first, then parses, then
    /// requires the live marker and the additive checksum to match before any text is built. Bytes
    /// past the first 382 are ignored.
    /// </summary>
    public static bool CreateMetricsReport(List<byte> metricsData, string firmwareVersion, string deviceSerialNumber, string boardSerialNumber, string boardRevision, DateTime? manufacturingDate, out string metricsReport, out string errorMessage)
    {
        metricsReport = "";
        errorMessage = "";
        // Rejects short input before parsing so the constructor cannot read past the end; longer
        // input passes.
        if (metricsData.Count < GameDataMetricsValuesMemoryV3.NUM_BYTES)
        {
            errorMessage = "Device did not send enough data.";
            return false;
        }

        bool result = true;
        BinaryReader? metricsDataReader = null;
        try
        {
            // Copies the list into an array-backed stream. The finally block closes the reader,
            // including after the early returns below.
            metricsDataReader = new BinaryReader(new MemoryStream(metricsData.ToArray()));

            GameDataMetricsValuesMemoryV3 metricsDataValues = new GameDataMetricsValuesMemoryV3(metricsDataReader);
            // Checked before the checksum, so a block that is both uninitialized and corrupt
            // reports as uninitialized.
            if (metricsDataValues.nLiveValue != GameMetrics.METRICS_VALID_VALUE)
            {
                errorMessage = "Metrics have not been initialized.";
                return false;
            }

            if (metricsDataValues.CalculatedCrc != metricsDataValues.nAdditionCRC)
            {
                errorMessage = "Metrics CRC did not match calculated CRC.";
                return false;
            }

            StringBuilder report = new();
            report.Append("Ultra Hybrid Game Interface Metrics\r\n");
            // Uses the local clock at report time, so the same data yields a different date line
            // on another day.
            report.Append(DateTime.Now.ToString("MMMM d, yyyy")).Append("\r\n\r\n");
            // An empty string prints as N/A; the same rule applies to the three lines below, and a
            // null date does the same.
            report.Append($"Firmware Version:                  {(firmwareVersion != "" ? firmwareVersion : "N/A")}\r\n");
            report.Append($"Device Serial Number:              {(deviceSerialNumber != "" ? deviceSerialNumber : "N/A")}\r\n");
            report.Append($"Board Serial Number:               {(boardSerialNumber != "" ? boardSerialNumber : "N/A")}\r\n");
            report.Append($"Board Revision:                    {(boardRevision != "" ? boardRevision : "N/A")}\r\n");
            report.Append($"Manufacturing Date:                {(manufacturingDate != null ? manufacturingDate.Value.ToString("MMMM d, yyyy") : "N/A")}\r\n\r\n");
            report.Append($"Metrics Version:                   {metricsDataValues.nMetricVersion}\r\n");
            // Shows the raw count, then the same count formatted by Utils.MsToDaysHhMmSs in
            // parentheses.
            report.Append($"Total Power On Seconds:            {metricsDataValues.nTotalPowerSeconds} ({Utils.MsToDaysHhMmSs(metricsDataValues.nTotalPowerSeconds)})\r\n");
            report.Append($"Power Cycle Count:                 {metricsDataValues.nPowerUpCount}\r\n");
            report.Append($"Maximum Temperature:               {metricsDataValues.nMaximumTemperature}\r\n");
            report.Append($"Minimum Temperature:               {metricsDataValues.nMinimumTemperature}\r\n");
            report.Append($"Total Seconds Disc. from Host:     {metricsDataValues.nTotalSecondsWithoutHostComm}\r\n");
            report.Append($"Total comm. loss seconds:          {metricsDataValues.nCumulativeTimeCommLoss_Sec} ({Utils.MsToDaysHhMmSs(metricsDataValues.nCumulativeTimeCommLoss_Sec)})\r\n");
            report.Append($"Comm. loss count:                  {metricsDataValues.nCommLossCount}\r\n");
            report.Append($"\r\nLast {GameDataMetricsValuesMemoryV3.NUM_COMM_LOSS_TIMES} comm. losses (newest to oldest):\r\n");

            // Builds one event for every one of the five slots, including slots that are still
            // zero.
            List<CommLossEventV3> commLosses = new();
            for (int commLossIndex = 0; commLossIndex < GameDataMetricsValuesMemoryV3.NUM_COMM_LOSS_TIMES; commLossIndex++)
            {
                commLosses.Add(new CommLossEventV3(metricsDataValues.nTimeCommLoss_Sec[commLossIndex], metricsDataValues.nTotalPowerSecondsAtCommLoss[commLossIndex]));
            }

            // Orders by Timestamp descending rather than walking from nTimeCommLossWriteIndex. For
            // example, timestamps 500, 0, 1200 print as 1200, 500, 0, so zero slots fall to the
            // end. List.Sort is not stable, so events with equal timestamps may print in either
            // order.
            commLosses.Sort((CommLossEventV3 left, CommLossEventV3 right) => { return right.Timestamp.CompareTo(left.Timestamp); });

            foreach (CommLossEventV3 commLoss in commLosses)
            {
                report.Append($"- {commLoss.Duration} seconds ({Utils.MsToDaysHhMmSs(commLoss.Duration)}) at time {Utils.MsToDaysHhMmSs(commLoss.Timestamp)}\r\n");
            }

            // Loop through to see which games have been used.
            for (int game = 0; game < GameDataMetricsValuesMemoryV3.MAX_GAME; game++)
            {
                // A game whose counters and pulses are all zero is left out of the report.
                if (metricsDataValues.HasAccountingData(game))
                {
                    // GAME_NAMES uses the same 0-based game index as the metric arrays.
                    report.Append($"\r\n{GameMetrics.GAME_NAMES[game]} Info:\r\n");
                    report.Append($"- Cash in count:           {metricsDataValues.nCASHINCount[game]}\r\n");
                    report.Append($"- Cash out count:          {metricsDataValues.nCASHOUTCount[game]}\r\n");
                    report.Append($"- Offline cash in count:   {metricsDataValues.nLossCASHIN[game]}\r\n");
                    report.Append($"- Offline cash out count:  {metricsDataValues.nLossCASHOUT[game]}\r\n");
                    report.Append($"- Last {GameDataMetricsValuesMemoryV3.PULSES_LOGGED} Cash In Pulses:  ");
                    for (int pulses = 0; pulses < GameDataMetricsValuesMemoryV3.PULSES_LOGGED; pulses++)
                    {
                        report.Append($"{metricsDataValues.arrCASHINPulse[game, pulses]}");
                        // A separator follows every value but the last, so ten values get nine
                        // commas.
                        if (pulses != GameDataMetricsValuesMemoryV3.PULSES_LOGGED - 1)
                        {
                            report.Append(", ");
                        }
                    }

                    report.Append("\r\n");
                    report.Append($"- Last {GameDataMetricsValuesMemoryV3.PULSES_LOGGED} Cash Out Pulses: ");
                    for (int pulses = 0; pulses < GameDataMetricsValuesMemoryV3.PULSES_LOGGED; pulses++)
                    {
                        report.Append($"{metricsDataValues.arrCASHOUTPulse[game, pulses]}");
                        if (pulses != GameDataMetricsValuesMemoryV3.PULSES_LOGGED - 1)
                        {
                            report.Append(", ");
                        }
                    }

                    report.Append("\r\n");
                }
            }

            metricsReport = report.ToString();
        }
        catch (Exception ex)
        {
            // Any exception during parsing or formatting becomes false with its message.
            // metricsReport stays empty because it is assigned only after the whole report is
            // built.
            errorMessage = "Error creating report. Exception: " + ex.Message;
            result = false;
        }
        finally
        {
            if (metricsDataReader != null)
            {
                metricsDataReader.Close();
            }
        }

        return result;
    }

    /// <summary>
    /// Returns true as soon as any count, offline count or pulse for the game is nonzero. An index
    /// outside 0..4 returns false instead of throwing. Example: if only arrCASHOUTPulse[2, 7] = 15
    /// is nonzero, game 2 passes the first test as false and the pulse loop returns true.
    /// </summary>
    public bool HasAccountingData(int gameIndex)
    {
        if (gameIndex >= 0 && gameIndex < MAX_GAME)
        {
            // The four totals are tested first; the pulse loop runs only when all four are zero.
            if (this.nCASHINCount[gameIndex] != 0 || this.nCASHOUTCount[gameIndex] != 0 ||
                this.nLossCASHIN[gameIndex] != 0 || this.nLossCASHOUT[gameIndex] != 0)
            {
                return true;
            }

            for (int pulseIndex = 0; pulseIndex < PULSES_LOGGED; pulseIndex++)
            {
                if (this.arrCASHINPulse[gameIndex, pulseIndex] != 0 || this.arrCASHOUTPulse[gameIndex, pulseIndex] != 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
}

/// <summary>
/// Pairs one comm-loss duration with the power-on seconds at which it was recorded, so the two
/// parallel arrays can be sorted together.
/// </summary>
internal struct CommLossEventV3
{
    public uint Duration;
    public uint Timestamp;

    public CommLossEventV3(uint duration, uint timestamp)
    {
        this.Duration = duration;
        this.Timestamp = timestamp;
    }
}

/// <summary>
/// Reads a metrics block from a device and passes report creation to the parser that matches the
/// block's version byte.
/// </summary>
public class GameMetrics
{
    /// <summary>
    /// One name per game index 0..4, looked up by the version-3 report for each game it prints.
    /// </summary>
    public static string[] GAME_NAMES = { "Game A", "Expansion Game B", "Expansion Game C", "Expansion Game D", "Expansion Game E" };

    public const uint MEMORY_ADDRESS_METRICS_STORE = 0x1000; ///< The Game Metrics address for version 1.
    public const uint MEMORY_ADDRESS_2_METRICS_STORE = 0x1514; ///< The Game Metrics address for version 2.
    public const uint MEMORY_ADDRRES_METRIC_COPY_STORE = 0x1995; ///< The Game metrics copy address for version 2.

    /// <summary>
    /// Compared with nLiveValue by the report builders to decide whether the metrics block was
    /// initialized.
    /// </summary>
    public const uint METRICS_VALID_VALUE = 0x4321; ///< The metric valid value.

    /// <summary>
    /// Performs three reads in sequence. One byte at the copy address picks the store address, one
    /// byte at that address gives the version, and then the version's full size is read from the
    /// same address. Returns the first non-Ok result unchanged, and metricsVersion stays 0 if
    /// either of the first two reads fails. On success, metricsData holds only the last read,
    /// starting with the version byte.
    /// </summary>
    public static OpResult GetMetricsData(DevicePort devicePort, out byte metricsVersion, out List<byte> metricsData)
    {
        metricsVersion = 0;
        OpResult opResult = Fram.Read(devicePort, GameMetrics.MEMORY_ADDRRES_METRIC_COPY_STORE, 1, out metricsData);
        if (opResult != OpResult.Ok)
        {
            return opResult;
        }

        uint metricsAddress;
        // A selector of 1 picks the version-2 address; any other value, 0 or 255 included, falls
        // back to the version-1 address.
        if (metricsData[0] == 1)
        {
            // This is only to support previous firmware versions.
            metricsAddress = GameMetrics.MEMORY_ADDRESS_2_METRICS_STORE;
        }
        else
        {
            metricsAddress = GameMetrics.MEMORY_ADDRESS_METRICS_STORE;
        }

        opResult = Fram.Read(devicePort, metricsAddress, 1, out metricsData);

        if (opResult != OpResult.Ok)
        {
            return opResult;
        }

        // The version is the first byte of the block itself, the same byte each parser later reads
        // as nMetricVersion.
        metricsVersion = metricsData[0];

        if (metricsVersion == 1)
        {
            opResult = Fram.Read(devicePort, metricsAddress, GameDataMetricsValuesMemoryV1.NUM_BYTES, out metricsData);
        }
        else if (metricsVersion == 2)
        {
            opResult = Fram.Read(devicePort, metricsAddress, GameDataMetricsValuesMemoryV2.NUM_BYTES, out metricsData);
        }
        else if (metricsVersion == 3)
        {
            opResult = Fram.Read(devicePort, metricsAddress, GameDataMetricsValuesMemoryV3.NUM_BYTES, out metricsData);
        }
        else
        {
            // For an unknown version, the result is Failed; metricsVersion keeps the unknown value
            // and metricsData still holds the one-byte read.
            opResult = OpResult.Failed;
        }

        return opResult;
    }

    /// <summary>
    /// Hands the bytes to the parser for versions 1 to 3, and that parser sets metricsReport and
    /// errorMessage. Any other version returns false with a message naming the version.
    /// </summary>
    public static bool CreateMetricsReport(byte metricsVersion, List<byte> metricsData, string firmwareVersion, string deviceSerialNumber, string boardSerialNumber, string boardRevision, DateTime? manufacturingDate, out string metricsReport, out string errorMessage)
    {
        metricsReport = "";
        errorMessage = "";
        if (metricsVersion == 1)
        {
            return GameDataMetricsValuesMemoryV1.CreateMetricsReport(metricsData, firmwareVersion, deviceSerialNumber, boardSerialNumber, boardRevision, manufacturingDate, out metricsReport, out errorMessage);
        }
        else if (metricsVersion == 2)
        {
            return GameDataMetricsValuesMemoryV2.CreateMetricsReport(metricsData, firmwareVersion, deviceSerialNumber, boardSerialNumber, boardRevision, manufacturingDate, out metricsReport, out errorMessage);
        }
        else if (metricsVersion == 3)
        {
            return GameDataMetricsValuesMemoryV3.CreateMetricsReport(metricsData, firmwareVersion, deviceSerialNumber, boardSerialNumber, boardRevision, manufacturingDate, out metricsReport, out errorMessage);
        }
        else
        {
            errorMessage = $"Unsupported metrics version ({metricsVersion}). Please update to the latest software version.";
            return false;
        }
    }
}
