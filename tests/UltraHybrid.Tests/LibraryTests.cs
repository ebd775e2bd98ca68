/*
 * Runs library calls against the boards of the shared fixture through BoardTestsBase, which
 * supplies Host, Game, the Boards object and Logged for checking what a board recorded. Peripheral
 * tests check reads of the battery, DIP switches, key switch and keypad, and that LCD and LED
 * writes reach the board log while out-of-range values fail without being sent. Memory tests
 * round-trip FRAM, external flash, manufacturing data and the game id, and raw message tests send
 * FirmwareMessages through SerialCommManager and match responses by id.
 */
using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.BoardConfig;
using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybrid.Tests;

/// <summary>What the library does for its other callers, on board stand-ins.</summary>
public class PeripheralTests(Boards boards) : BoardTestsBase(boards)
{
    [Fact]
    public void BatteryDipSwitchesAndKeySwitchAreReadAsTheBoardGivesThem()
    {
        Assert.Equal(OpResult.Ok, Battery.ReadVoltage(Host, out var voltage));
        Assert.Equal(3.3f, voltage);

        Assert.Equal(OpResult.Ok, DipSwitches.Read(Host, out string text));
        // The text lists switch 0 first: characters 13 and 15 are 1, matching the only true
        // entries of the bool array checked next.
        Assert.Equal("0000000000000101", text);
        Assert.Equal(OpResult.Ok, DipSwitches.Read(Host, out bool[] switches));
        Assert.Equal(Enumerable.Range(0, 16).Select(i => i is 13 or 15), switches);

        Assert.Equal(OpResult.Ok, KeySwitch.Read(Host, out var isOn, out var turns));
        Assert.True(isOn);
        Assert.Equal(42u, turns);
    }

    [Fact]
    public void KeypadCountsComeInKeyIdOrderAndClear()
    {
        Assert.Equal(OpResult.Ok, KeyPad.GetKeyPressedCounts(Host, out var counts));
        // Counts run 1 to 16 by position, so counts[KEY_ID_7] being 3 shows that KEY_ID_7 indexes
        // the third entry.
        Assert.Equal(Enumerable.Range(1, 16).Select(n => (byte)n), counts);
        Assert.Equal("7", new KeyPressedCount(KeyPad.KEY_ID_7).Name);
        Assert.Equal(3, counts[KeyPad.KEY_ID_7]);
        Assert.Equal("LAST 10 CASHOUTS", new KeyPressedCount(KeyPad.KEY_ID_LAST_10_CASHOUTS).Name);

        Assert.Equal(OpResult.Ok, KeyPad.ClearKeyPressedCounts(Host));
        Assert.Equal(OpResult.Ok, KeyPad.GetKeyPressedCounts(Host, out counts));
        Assert.Equal(new byte[16], counts);
    }

    [Fact]
    public void LcdTextAndBrightnessAreSentAndOverlongValuesAreNot()
    {
        Assert.Equal(OpResult.Ok, Lcd.SetText(Host, "Ultra Hybrid", "Ready 16 chars!!"));
        // Both lines arrive in one message and are joined by a newline in the board's log.
        Assert.True(Logged(Boards.Host, "LCD text \"Ultra Hybrid\\nReady 16 chars!!\""));
        Assert.Equal(OpResult.Ok, Lcd.SetBrightness(Host, 80));
        Assert.True(Logged(Boards.Host, "LCD brightness 80"));

        // The log size before the refused calls; it must not grow, because 17 characters and
        // brightness 101 fail before any message is logged.
        var sent = Boards.Host.Log.Count;
        Assert.Equal(OpResult.Failed, Lcd.SetText(Host, "Seventeen chars!!", ""));
        Assert.Equal(OpResult.Failed, Lcd.SetBrightness(Host, 101));
        Assert.Equal(sent, Boards.Host.Log.Count);
    }

    [Fact]
    public void LedsAreSetWithOneStateForEachLedOfTheBoard()
    {
        // States cycle 0, 1, 2, 3 over the host's LEDs, so the log shows each state's number in
        // LED order.
        var hostStates = Enumerable.Range(0, Leds.NUM_HOST_LEDS).Select(i => (LedState)(i % 4)).ToList();
        Assert.Equal(OpResult.Ok, Leds.Set(Host, hostStates));
        Assert.True(Logged(Boards.Host, "LED states " + string.Join(",", hostStates.Select(s => (int)s))));
        Assert.Equal(OpResult.Ok, Leds.Set(Game, Enumerable.Repeat(LedState.Green, Leds.NUM_GAME_LEDS).ToList()));

        // The host list has NUM_HOST_LEDS entries rather than one per game LED, so Set fails for
        // the game board.
        Assert.Equal(OpResult.Failed, Leds.Set(Game, hostStates));
    }
}

public class MemoryTests(Boards boards) : BoardTestsBase(boards)
{
    [Fact]
    public void FramIsWrittenReadErasedSavedToFileAndWrittenFromFile()
    {
        var data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToList();
        Assert.Equal(OpResult.Ok, Fram.Write(Host, 5000, data));
        Assert.Equal(OpResult.Ok, Fram.Read(Host, 5000, 3000, out var read));
        Assert.Equal(data, read);

        var file = Path.Combine(Boards.Host.MemoryFolder, "saved.bin");
        Assert.True(Utils.SaveFramToFile(Host, file));
        var saved = File.ReadAllBytes(file);
        Assert.Equal(16 * 1024, saved.Length);
        // The image holds the whole FRAM, so the written bytes sit at offset 5000 in the file as
        // well.
        Assert.Equal(data, saved.Skip(5000).Take(3000));

        Assert.Equal(OpResult.Ok, Fram.EraseAll(Host));
        Assert.Equal(OpResult.Ok, Fram.Read(Host, 5000, 3000, out read));
        Assert.All(read!, b => Assert.Equal(0, b));

        // Writing the saved image back restores the range that EraseAll zeroed.
        Assert.True(Utils.WriteFramFromFile(Host, file));
        Assert.Equal(OpResult.Ok, Fram.Read(Host, 5000, 3000, out read));
        Assert.Equal(data, read);

        Assert.True(Utils.SaveFramToFile(Game, file));
        Assert.Equal(8 * 1024, new FileInfo(file).Length);
        // The game image is 8 KiB, half the host's FRAM, so writing it to the host fails.
        Assert.False(Utils.WriteFramFromFile(Host, file));
    }

    [Fact]
    public void ExternalFlashIsWrittenReadAndErasedByBlock()
    {
        var data = Enumerable.Range(0, 1500).Select(i => (byte)i).ToList();
        Assert.Equal(OpResult.Ok, ExternalFlash.Write(Host, 8192, data));
        Assert.Equal(OpResult.Ok, ExternalFlash.Read(Host, 8192, 1500, out var read));
        Assert.Equal(data, read);

        // After one minimum erase block at the same address is erased, the range reads as 0xFF,
        // where FRAM after EraseAll reads as 0.
        Assert.Equal(OpResult.Ok, ExternalFlash.Erase(Host, 8192, ExternalFlash.EXERNAL_FLASH_MIN_ERASE_BLOCK_SIZE_K));
        Assert.Equal(OpResult.Ok, ExternalFlash.Read(Host, 8192, 1500, out read));
        Assert.All(read!, b => Assert.Equal(0xFF, b));
    }

    [Fact]
    public void ManufacturingDataIsWrittenAndReadBackAndOverlongTextIsRefused()
    {
        Assert.Equal(OpResult.Ok, ManufacturingData.ReadManufacturingDate(Game, out DateTime? date));
        // Before any write, reading the date succeeds but gives null.
        Assert.Null(date);

        Assert.Equal(OpResult.Ok, ManufacturingData.WriteAll(Game, "D123456", "B654321", "Rev B2", new DateTime(2024, 3, 5)));
        Assert.Equal(OpResult.Ok, ManufacturingData.ReadAll(Game, out var device, out var board, out var revision, out date));
        Assert.Equal(("D123456", "B654321", "Rev B2", new DateTime(2024, 3, 5)), (device, board, revision, date!.Value));

        // A seven-character serial was accepted and an eight-character one is refused, as is a
        // 26-character revision; the stored serial keeps its earlier value.
        Assert.Equal(OpResult.Failed, ManufacturingData.WriteDeviceSerialNumber(Game, "D1234567"));
        Assert.Equal(OpResult.Failed, ManufacturingData.WriteBoardRevision(Game, new string('R', 26)));
        Assert.Equal(OpResult.Ok, ManufacturingData.ReadDeviceSerialNumber(Game, out device));
        Assert.Equal("D123456", device);
    }

    [Fact]
    public void GameIdIsWrittenAndReadBack()
    {
        Assert.Equal(OpResult.Ok, GameCustomerData.WriteGameId(Game, 7));
        Assert.Equal(OpResult.Ok, GameCustomerData.ReadGameId(Game, out var gameId));
        Assert.Equal(7, gameId);
    }
}

public class RawMessageTests(Boards boards) : BoardTestsBase(boards)
{
    [Fact]
    public void AVersionRequestGetsTheBoardsTypeAndFirmware()
    {
        var rsp = SerialCommManager.SendMessageAndGetResponse(new FirmwareMessage(MsgId.MSG_ID_VERSION_REQUEST), Game.PortName,
            MsgId.MSG_ID_VERSION_RESPONSE);

        Assert.NotNull(rsp);
        Assert.Equal(MsgSource.MSG_SOURCE_GAME_INTERFACE, rsp!.Source);
        Assert.Equal(MsgPort.MSG_PORT_USB_CDC, rsp.Port);
        Assert.Equal(Boards.GameFirmware, Utils.BytesToString(rsp.Data.ToArray()));

        // The same request with a different expected id gives null, because the version response
        // does not match it.
        Assert.Null(SerialCommManager.SendMessageAndGetResponse(new FirmwareMessage(MsgId.MSG_ID_VERSION_REQUEST), Game.PortName,
            MsgId.MSG_ID_BATTERY_RESPONSE));
    }

    [Fact]
    public void ASentMessageIsActedOnAndItsResponseIsReceivedOnce()
    {
        Assert.True(SerialCommManager.SendMessage(new FirmwareMessage(MsgId.MSG_ID_LCD_SET_BRIGHTNESS_REQUEST, 42), Host.PortName));
        Assert.True(Logged(Boards.Host, "LCD brightness 42"));

        // The brightness response carries 1 in Arg1; a second GetResponse finds nothing, so each
        // response is taken only once.
        var rsp = SerialCommManager.GetResponse(Host.PortName, MsgId.MSG_ID_LCD_SET_BRIGHTNESS_RESPONSE);
        Assert.NotNull(rsp);
        Assert.Equal(1u, rsp!.Arg1);
        Assert.Null(SerialCommManager.GetResponse(Host.PortName));
    }
}
