using System.Linq;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;

using uSync.BackOffice;
using uSync.BackOffice.Configuration;

namespace uSync.Files;

/// <summary>
/// Composed after the back office composer so the handler set settings this extension
/// post-configures are already registered.
/// </summary>
[ComposeAfter(typeof(uSyncBackOfficeComposer))]
public class uSyncFilesComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder)
    {
        builder.AdduSyncFiles();
    }
}

/// <summary>
///  Add the files uSync handlers
/// </summary>
public static class uSyncFilesBuilderExtensions
{
    /// <summary>
    /// These names must match the aliases in the SyncHandler attributes of the file handlers, or
    /// the handlers stay enabled in the default set.
    /// </summary>
    private static readonly string[] DisabledFromDefaultHandlers =
        {
            "PartialFileHandler",
            "PartialMacroFileHandler",
            "ScriptFileHandler",
            "StyleSheetHandler"
        };

    public static IUmbracoBuilder AdduSyncFiles(this IUmbracoBuilder builder)
    {
        // Applies only to the handler set named "Default"; other sets keep their own disabled
        // lists.
        builder.Services.PostConfigure<uSyncHandlerSetSettings>("Default", options =>
        {
            // Read when the options are built, so a missing key counts as false and the file
            // handlers stay out of the default set.
            var enableDefault = builder.Config.GetValue<bool>("uSync:Files:EnableDefault", false);
            if (!enableDefault)
            {
                // Distinct keeps the list free of duplicates when the same names are already
                // disabled in configuration.
                options.DisabledHandlers = options.DisabledHandlers.Concat(DisabledFromDefaultHandlers).Distinct().ToArray();
            }
            else
            {
                // by default when we ARE using the Default handler set. the Files
                // handlers are not full synced,  we need to up the sync includes
                options.HandlerDefaults.Settings["IncludeContent"] = "true";
            }
        });

        return builder;
    }
}
