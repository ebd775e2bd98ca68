// Stand-in for Windows' device query (WMI, System.Management), which Mono does not implement.
// Only the members the library calls. It answers
//   SELECT * FROM Win32_PnPEntity where PnpDeviceID Like "..."
// from the device ids that the registry holds under
// HKEY_LOCAL_MACHINE\System\CurrentControlSet\Enum (enumerator\device\instance), matching with
// WQL LIKE ('%' any run, '_' one character, backslash escapes in the literal), case-insensitive.
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.Win32;

namespace System.Management;

/// <summary>
/// Answers only a Win32_PnPEntity query filtered by PnpDeviceID LIKE, and throws
/// ManagementException for any other text, whereas WMI accepts any valid WQL query.
/// </summary>
public class ManagementObjectSearcher
{
    private const string EnumKey = @"System\CurrentControlSet\Enum";
    private readonly string _query;

    public ManagementObjectSearcher(string queryString)
    {
        _query = queryString;
    }

    public IEnumerable<ManagementBaseObject> Get()
    {
        var match = Regex.Match(_query,
            @"^\s*SELECT\s+\*\s+FROM\s+Win32_PnPEntity\s+WHERE\s+PnpDeviceID\s+LIKE\s+""((?:[^""\\]|\\.)*)""\s*$",
            RegexOptions.IgnoreCase);
        if (!match.Success)
        {
            throw new ManagementException("Invalid query");
        }

        var pattern = new Regex("^" + LikeToRegex(Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1")) + "$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        var found = new List<ManagementBaseObject>();
        using var root = Registry.LocalMachine.OpenSubKey(EnumKey);
        if (root == null)
        {
            return found;
        }

        foreach (var enumerator in root.GetSubKeyNames())
        {
            using var enumeratorKey = root.OpenSubKey(enumerator);
            foreach (var device in enumeratorKey?.GetSubKeyNames() ?? [])
            {
                using var deviceKey = enumeratorKey!.OpenSubKey(device);
                foreach (var instance in deviceKey?.GetSubKeyNames() ?? [])
                {
                    var id = $@"{enumerator}\{device}\{instance}";
                    if (pattern.IsMatch(id))
                    {
                        found.Add(new ManagementBaseObject(id));
                    }
                }
            }
        }

        return found;
    }

    private static string LikeToRegex(string like)
    {
        var sb = new StringBuilder();
        foreach (var c in like)
        {
            sb.Append(c switch
            {
                '%' => ".*",
                '_' => ".",
                _ => Regex.Escape(c.ToString())
            });
        }

        return sb.ToString();
    }
}

public class ManagementBaseObject
{
    private readonly string _pnpDeviceId;

    internal ManagementBaseObject(string pnpDeviceId)
    {
        _pnpDeviceId = pnpDeviceId;
    }

    /// <summary>
    /// Only PnpDeviceID is known here; a Win32_PnPEntity from WMI also has properties such as Name
    /// and Caption, and in this stub those throw.
    /// </summary>
    public object GetPropertyValue(string propertyName)
    {
        if (string.Equals(propertyName, "PnpDeviceID", StringComparison.OrdinalIgnoreCase))
        {
            return _pnpDeviceId;
        }

        throw new ManagementException("Not found");
    }
}

public class ManagementException : Exception
{
    public ManagementException(string message) : base(message)
    {
    }
}
