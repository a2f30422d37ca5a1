// Stand-in for the sync framework's uSync.Core.Versions runtime mode check.
using Microsoft.Extensions.Configuration;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Configuration.Models;

namespace uSync.Core.Versions;

public static class uSyncRuntimeModeChecker
{
    /// <summary>
    /// True when Umbraco's runtime mode setting (Umbraco:CMS:Runtime:Mode) is Production.
    /// </summary>
    public static bool IsUmbracoRunningInProductionMode(IConfiguration configuration)
        => configuration.GetSection(Constants.Configuration.ConfigRuntime).Get<RuntimeSettings>()?.Mode == RuntimeMode.Production;
}
