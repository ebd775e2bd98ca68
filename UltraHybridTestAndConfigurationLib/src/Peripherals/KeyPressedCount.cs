namespace UltraHybridTestAndConfigurationLib.Peripherals;

public class KeyPressedCount
{
    private readonly int _keyId;

    public KeyPressedCount(int keyId)
    {
        _keyId = keyId;
        Count = 0;
        // The name is fixed when the object is built; only Count changes afterward.
        Name = KeyPad.KeyIdToString(keyId);
    }

    public int Count { get; set; }
    public string Name { get; private set; }

    public int getKeyId()
    {
        return _keyId;
    }

}
