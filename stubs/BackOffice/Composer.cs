// Stand-in for the sync framework's back office composer: registers the serializers, trackers,
// handlers and item managers that the type loader finds, the framework's services and the
// handler set settings.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.Services;
using uSync.BackOffice.SyncHandlers;
using uSync.Core;
using uSync.Core.Serialization;
using uSync.Core.Sync;
using uSync.Core.Tracking;

namespace uSync.BackOffice;

public class uSyncBackOfficeComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder)
    {
        var services = builder.Services;
        var serializers = builder.TypeLoader.GetAttributedTypes<SyncSerializerAttribute>().ToList();
        serializers.ForEach(x => services.AddSingleton(x));
        services.AddSingleton(sp => new SyncSerializerCollection(serializers.Select(sp.GetRequiredService).ToList()));

        foreach (var tracker in builder.TypeLoader.GetTypes<ISyncTracker>().Where(x => !x.ContainsGenericParameters))
            services.AddSingleton(typeof(ISyncTracker), tracker);
        foreach (var handler in builder.TypeLoader.GetAttributedTypes<SyncHandlerAttribute>())
            services.AddSingleton(typeof(ISyncHandler), handler);
        foreach (var manager in builder.TypeLoader.GetAttributedTypes<SyncItemManagerAttribute>())
            services.AddSingleton(typeof(ISyncItemManager), manager);

        services.AddSingleton<ISyncItemFactory, SyncItemFactory>();
        services.AddSingleton<uSyncCapabilityChecker>();
        services.AddSingleton<SyncFileService>();
        services.AddSingleton<uSyncEventService>();
        services.AddSingleton<uSyncConfigService>();

        var sets = builder.Config.GetSection("uSync:Sets");
        foreach (var set in sets.GetChildren().Select(x => x.Key).Append("Default").Distinct())
            services.Configure<uSyncHandlerSetSettings>(set, sets.GetSection(set));
    }
}
