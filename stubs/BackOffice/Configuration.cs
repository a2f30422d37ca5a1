// Stand-in for the sync framework's uSync.BackOffice.Configuration: handler set settings, bound
// from configuration as named options (one per set), and the service that hands them out.
using Microsoft.Extensions.Options;

namespace uSync.BackOffice.Configuration;

public class HandlerSettings
{
    public Dictionary<string, string> Settings { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}

public class uSyncHandlerSetSettings
{
    public string[] DisabledHandlers { get; set; } = [];
    public HandlerSettings HandlerDefaults { get; set; } = new();
}

public class uSyncConfigService(IOptionsMonitor<uSyncHandlerSetSettings> setSettings)
{
    public uSyncHandlerSetSettings GetSetSettings(string setName) => setSettings.Get(setName);
}
