/*
 * Syncs partial view files. The constructor binds the handler to the serializer registered as
 * partialViewSerializer. When asked for children, it returns every partial view from the file
 * service for the root and nothing for any other parent. All partial views are therefore handled
 * as one flat set under the root.
 */
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.Services;
using uSync.BackOffice.SyncHandlers;
using uSync.Core;

namespace uSync.Files.Handlers;

/// <summary>
///  PartialView handler
/// </summary>
[SyncHandler("PartialFileHandler", "PartialView", "PartialView", 1018,
    EntityType = "partial-view", IsTwoPass = false,
    Icon = "icon-article")]
public class PartialViewHandler : FileHandlerBase<IPartialView>, ISyncHandler
{
    public PartialViewHandler(
        IFileService fileService,
        ILogger<SyncHandlerBase<IPartialView, IFileService>> logger,
        IEntityService entityService,
        AppCaches appCaches,
        IShortStringHelper shortStringHelper,
        SyncFileService syncFileService,
        uSyncEventService mutexService,
        uSyncConfigService uSyncConfig,
        ISyncItemFactory syncItemFactory)
        : base(fileService, logger, entityService, appCaches, shortStringHelper, syncFileService, mutexService, uSyncConfig, syncItemFactory)
    {
        // The lookup is by registered name, which must match the name on PartialViewSerializer's
        // attribute.
        this.serializer = syncItemFactory.GetSerializer<IPartialView>("partialViewSerializer");
    }

    /// <summary>
    /// Only the root id yields items; any other parent id gets an empty sequence.
    /// </summary>
    protected override IEnumerable<IEntity> GetChildItems(int parent)
        => parent == Constants.System.Root
        ? FileService.GetPartialViews().Cast<IEntity>()
        : Enumerable.Empty<IEntity>();
}
