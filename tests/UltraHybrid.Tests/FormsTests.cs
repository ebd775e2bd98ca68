/*
 * Builds the utility's main window and its dialogs on an STA thread and checks their starting
 * state, reading private controls by reflection through Field. The main window starts with every
 * read and write button disabled and both firmware labels saying no device is connected. Ticking
 * the expansion games box on the second tab shows that group and grows the coin config group from
 * 150 to 275 pixels high. The dialogs are built from DevicePort objects made directly, so no
 * discovery is involved.
 */
using System.Reflection;
using System.Windows.Forms;

using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

using UltraHybridUtility;

namespace UltraHybrid.Tests;

/// <summary>The program's windows, created and shown as the program does, under Xvfb.</summary>
public class FormsTests
{
    /// <summary>Runs a body on a thread of its own, as Windows Forms wants its windows.</summary>
    public static void OnUiThread(Action body)
    {
        // Set on the UI thread and read only after Join, so the failure crosses back to the test
        // thread.
        Exception? failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                body();
            }
            catch (Exception e)
            {
                failure = e;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // Join blocks until the body ends, so every assertion inside it has run before the test
        // returns.
        thread.Join();
        if (failure != null)
        {
            // Rethrowing on the calling thread makes xUnit report the body's failure, with the
            // original kept as the inner exception.
            throw new Exception(failure.Message, failure);
        }
    }

    /// <summary>
    /// Reads a private instance field by name; a misspelt name makes GetField return null, and the
    /// call then throws.
    /// </summary>
    public static T Field<T>(object form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(form);

    [Fact]
    public void MainWindowOpensWithBothTabsInTheirNoDeviceState()
    {
        OnUiThread(() =>
        {
            var form = new FormMain();
            form.Show();
            // DoEvents lets queued load and layout messages run before any control is inspected.
            Application.DoEvents();

            Assert.Equal("Ultra Hybrid Utility V1.0G", form.Text);
            Assert.NotNull(form.Icon);
            Assert.Equal("no device connected", Field<Label>(form, "lblHostFirmware").Text);
            Assert.Equal("no device connected", Field<Label>(form, "lblGameFirmware").Text);
            foreach (var name in new[] { "btnHostWriteLocationData", "btnHostReadLocationData", "btnWriteCashoutLimit",
                         "btnReadCashoutLimit", "btnHostWriteDateAndTime", "btnHostReadDateAndTime",
                         "btnGameWriteCoinConfig", "btnGameReadCoinConfig" })
            {
                Assert.False(Field<Button>(form, name).Enabled, name);
            }

            Assert.True(Field<Button>(form, "btnHostConnect").Enabled);
            Assert.Equal(150, Field<GroupBox>(form, "grpGameCoinConfig").Height);
            Field<TabControl>(form, "tabControl").SelectedIndex = 1;
            Field<CheckBox>(form, "chkShowExpGames").Checked = true;
            Assert.True(Field<GroupBox>(form, "grpExpansionGames").Visible);
            Assert.Equal(275, Field<GroupBox>(form, "grpGameCoinConfig").Height);

            // With nothing changed, closing does not ask.
            form.Close();
            // A form shown modelessly is disposed when it closes, so IsDisposed shows the close
            // went through without being cancelled.
            Assert.True(form.IsDisposed);
        });
    }

    [Fact]
    public void DialogsOpenForTheirBoard()
    {
        OnUiThread(() =>
        {
            var host = new DevicePort(true, "/dev/null", MsgSource.MSG_SOURCE_HOST);
            var game = new DevicePort(true, "/dev/null", MsgSource.MSG_SOURCE_GAME_INTERFACE);
            using var hostPanId = new FormPanId(host);
            using var gamePanId = new FormPanId(game);
            using var metrics = new FormMetrics("Host Metrics", host);
            hostPanId.Show();
            gamePanId.Show();
            metrics.Show();
            Application.DoEvents();

            Assert.Equal("Set Host Wireless Network ID", hostPanId.Text);
            Assert.Equal("Set Game Wireless Network ID", gamePanId.Text);
            Assert.Equal("Host Metrics", metrics.Text);
            Assert.False(Field<Button>(metrics, "btnSave").Enabled);
        });
    }
}
