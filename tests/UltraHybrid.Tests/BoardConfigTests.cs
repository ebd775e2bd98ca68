using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.BoardConfig;
using UltraHybridTestAndConfigurationLib.Metrics;
using UltraHybridTestAndConfigurationLib.Peripherals;

using UltraHybridUtility;

namespace UltraHybrid.Tests;

/// <summary>The Host and Game Interface tabs' reads and writes, through the library calls their handlers make.</summary>
public class BoardConfigTests(Boards boards) : BoardTestsBase(boards)
{
    [Fact]
    public void LocationLinesAreWrittenCutTo20CharactersAndReadBack()
    {
        Assert.Equal(OpResult.Ok, HostCustomerData.ReadLocationData(Host, out var line1, out var line2));
        Assert.Equal(("", ""), (line1, line2));

        Assert.Equal(OpResult.Ok, HostCustomerData.WriteLocationData(Host, "Main Street Bar and Grill", "Springfield"));
        Assert.Equal(OpResult.Ok, HostCustomerData.ReadLocationData(Host, out line1, out line2));
        // The 25-character first line keeps only its first 20 characters, including the trailing
        // space after "and"; the 11-character second line comes back whole.
        Assert.Equal(("Main Street Bar and ", "Springfield"), (line1, line2));
    }

    [Fact]
    public void CashoutLimitIsStoredInCentsAndReadBackInDollars()
    {
        Assert.Equal(OpResult.Ok, HostCustomerData.ReadMaxCashout(Host, out var dollars));
        Assert.Equal(5u, dollars);

        Assert.Equal(OpResult.Ok, HostCustomerData.WriteMaxCashout(Host, 250));
        Assert.Equal(OpResult.Ok, HostCustomerData.ReadMaxCashout(Host, out dollars));
        Assert.Equal(250u, dollars);
        Assert.Equal(OpResult.Ok, ExternalFlash.Read(Host, 44, 4, out var cents));
        // Flash address 44 holds the limit as four bytes in cents, in BitConverter's byte order,
        // so 250 dollars is stored as 25000.
        Assert.Equal(BitConverter.GetBytes(25000u), cents);
    }

    [Fact]
    public void HostDataIsRefusedOnAGameBoardExceptTheCashoutWrite()
    {
        Assert.Equal(OpResult.Failed, HostCustomerData.ReadLocationData(Game, out _, out _));
        Assert.Equal(OpResult.Failed, HostCustomerData.WriteLocationData(Game, "a", "b"));
        Assert.Equal(OpResult.Failed, HostCustomerData.ReadMaxCashout(Game, out var dollars));
        // Even when the read fails, the out value is 5.
        Assert.Equal(5u, dollars);
        // As its comment says, the cashout write does not check the board type.
        Assert.Equal(OpResult.Ok, HostCustomerData.WriteMaxCashout(Game, 7));
    }

    [Fact]
    public void DateAndTimeWrittenWithAnHourOffsetReadsBackWithThatOffset()
    {
        // Uses one positive and one negative hour offset, so both directions of the shift are
        // checked.
        foreach (var offset in new[] { 3, -5 })
        {
            Assert.Equal(OpResult.Ok, Rtc.SetDateAndTime(Host, offset));
            Assert.Equal(OpResult.Ok, Rtc.GetDateAndTime(Host, out var text));
            var clock = DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            // The board clock should read local time plus the offset. The 5-second window covers
            // the time between set and get and the truncation to whole seconds.
            Assert.InRange((clock - DateTime.Now.AddHours(offset)).TotalSeconds, -5, 5);
        }
    }

    [Fact]
    public void ConnectToHostShowsItsFirmwareAndTheWrittenHourOffset()
    {
        FormsTests.OnUiThread(() =>
        {
            using var form = new FormMain();
            form.Show();
            Application.DoEvents();
            Click(form, "btnHostConnect_Click");
            Assert.Equal(Boards.HostFirmware, FormsTests.Field<Label>(form, "lblHostFirmware").Text);

            var offset = FormsTests.Field<NumericUpDown>(form, "spinnerHostHourOffset");
            offset.Value = -5;
            Click(form, "btnHostWriteDateAndTime_Click");
            // The spinner is reset to 0 so that the -5 seen afterwards can only come from the read
            // handler.
            offset.Value = 0;
            Click(form, "btnHostReadDateAndTime_Click");
            Assert.Equal(-5, offset.Value);
        });
    }

    [Fact]
    public void ClosingAsksWhileAnEditIsUnwrittenThoughAnotherValueWasWrittenOrRead()
    {
        FormsTests.OnUiThread(() =>
        {
            using var form = new FormMain();
            form.Show();
            var line1 = FormsTests.Field<TextBox>(form, "txtHostLocLine1");
            var cashout = FormsTests.Field<NumericUpDown>(form, "spinnerCashoutLimit");
            // In each round one value is edited, then a handler writes or reads a different value,
            // so the edited one stays unwritten.
            foreach (var (edit, handler) in new (Action, string)[]
                     {
                         (() => { line1.Text = "Main Street"; cashout.Value = 1234; }, "btnHostWriteLocationData_Click"),
                         (() => line1.Text = "Elm Street", "btnWriteMaxCashout_Click"),
                         (() => cashout.Value = 4321, "btnHostReadLocationData_Click"),
                     })
            {
                // Reconnects in every round, because the previous round's form stays open.
                Click(form, "btnHostConnect_Click");
                edit();
                Click(form, handler);
                // Answers the question No, as a user who wants to keep the edit does.
                var asked = "";
                // Close blocks while its question is shown. This timer fires inside that modal
                // loop, records the title of every open form other than the main one, and answers
                // No.
                using var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (_, _) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        asked = box.Text;
                        box.DialogResult = DialogResult.No;
                    }
                };
                answer.Start();
                form.Close();
                answer.Stop();
                // A "Warning" title and a form that is not disposed mean the close was asked about
                // and then cancelled.
                Assert.Equal(("Warning", false), (asked, form.IsDisposed));
            }
        });
    }

    /// <summary>
    /// Passes the form as sender with empty event arguments. A handler name that does not exist
    /// makes GetMethod return null, and the Invoke call then throws.
    /// </summary>
    private static void Click(Form form, string handler) =>
        form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(form, new object[] { form, EventArgs.Empty });

    [Fact]
    public void CentsPerPulseForTheFiveGamesAreWrittenAndReadBackInOrder()
    {
        Assert.Equal(OpResult.Ok, GameCustomerData.ReadGameCreditData(Game, out var coinIn, out var coinOut));
        Assert.Equal(new uint[10], coinIn.Concat(coinOut));

        // The values range from 1 to 1000000 and differ from game to game, so any reordering or
        // truncation would show up.
        var newIn = new List<uint> { 1, 25, 100, 5000, 1000000 };
        var newOut = new List<uint> { 2, 50, 200, 10000, 999999 };
        Assert.Equal(OpResult.Ok, GameCustomerData.WriteGameCreditData(Game, newIn, newOut));
        Assert.Equal(OpResult.Ok, GameCustomerData.ReadGameCreditData(Game, out coinIn, out coinOut));
        Assert.Equal(newIn, coinIn);
        Assert.Equal(newOut, coinOut);
    }

    [Fact]
    public void PanIdIsWrittenAndReadBackOnEachBoardAndAnUnparsableOneIsNotSent()
    {
        foreach (var port in new[] { Host, Game })
        {
            Assert.Equal(OpResult.Ok, CommonCustomerData.WritePanId(port, "1234"));
            Assert.Equal(OpResult.Ok, CommonCustomerData.ReadPanId(port, out var panId));
            Assert.Equal("1234", panId);
        }

        var sent = Boards.Host.Log.Count(line => line.StartsWith("set PAN ID"));
        Assert.Equal(OpResult.Failed, CommonCustomerData.WritePanId(Host, "12a4"));
        Assert.Equal(sent, Boards.Host.Log.Count(line => line.StartsWith("set PAN ID")));
    }

    [Fact]
    public void MetricsAreReadFromFramIntoAReport()
    {
        // Each row gives the block size, the CRC offset, the two store addresses and the selector
        // address; the Game row's size is taken at index 3 to match the version 3 blocks written
        // below.
        foreach (var (port, size, crcOffset, first, second, selector) in new[]
                 {
                     (Host, MetricsReportTests.HostBlockSize, MetricsReportTests.HostCrcOffset, HostMetrics.MEMORY_ADDRESS_METRICS_STORE,
                         HostMetrics.MEMORY_ADDRESS_2_METRICS_STORE, HostMetrics.MEMORY_ADDRRES_METRIC_COPY_STORE),
                     (Game, MetricsReportTests.GameBlockSizes[3], MetricsReportTests.GameCrcOffset, GameMetrics.MEMORY_ADDRESS_METRICS_STORE,
                         GameMetrics.MEMORY_ADDRESS_2_METRICS_STORE, GameMetrics.MEMORY_ADDRRES_METRIC_COPY_STORE),
                 })
        {
            var isHost = port == Host;
            OpResult Read(out byte version, out List<byte> data) => isHost
                ? HostMetrics.GetMetricsData(port, out version, out data)
                : GameMetrics.GetMetricsData(port, out version, out data);

            // Blank FRAM holds no valid block, so the read fails.
            Assert.Equal(OpResult.Failed, Read(out _, out _));

            Fram.Write(port, first, MetricsReportTests.Block(3, size, crcOffset, 1111));
            // The second block differs only by its live argument, 0x1234.
            Fram.Write(port, second, MetricsReportTests.Block(3, size, crcOffset, 2222, live: 0x1234));
            Assert.Equal(OpResult.Ok, Read(out var version, out var data));
            Assert.Equal(3, version);
            // With the selector byte still 0 on blank FRAM, the report shows the first block's
            // value, 1111.
            Assert.Contains("1111", Report(port));

            // Writing 1 to the selector makes the next read take the second block, and report
            // creation from that read fails with the not-initialized message.
            Fram.Write(port, selector, new List<byte> { 1 });
            Assert.Equal(OpResult.Ok, Read(out version, out data));
            var created = isHost
                ? HostMetrics.CreateMetricsReport(version, data, "", "", "", "", null, out _, out var error)
                : GameMetrics.CreateMetricsReport(version, data, "", "", "", "", null, out _, out error);
            Assert.False(created);
            Assert.Equal("Metrics have not been initialized.", error);
        }
    }

    /// <summary>Reads the report as the metrics window does, with its Read button.</summary>
    private static string Report(DevicePort port)
    {
        var report = "";
        FormsTests.OnUiThread(() =>
        {
            using var form = new FormMetrics("Metrics", port);
            form.Show();
            Click(form, "btnRead_Click");
            report = FormsTests.Field<TextBox>(form, "txtMetrics").Text;
            Assert.True(FormsTests.Field<Button>(form, "btnSave").Enabled);
        });
        Assert.Contains(port.FirmwareVersion, report);
        return report;
    }
}
