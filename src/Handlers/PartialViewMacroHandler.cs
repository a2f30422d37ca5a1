/*
 * Syncs partial view macro files. It reads them from the partial view macro repository inside a
 * core scope instead of through the file service. It binds to the serializer registered as
 * partialViewMacroSerializer and takes its TypeName from that serializer's item type. Children
 * exist only under the root, where every returned macro partial is listed as one flat set.
 */
using System.Data;

using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Cms.Core.Persistence.Repositories;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;
using Umbraco.Cms.Infrastructure.Scoping;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.Services;
using uSync.BackOffice.SyncHandlers;
using uSync.Core;

namespace uSync.Files.Handlers;

/// <summary>
/// PartialViewMacro Handler
/// </summary>
[SyncHandler("PartialMacroFileHandler", "PartialViewMacros", "PartialViewMacros", 1069,
    EntityType = "partial-view-macro", IsTwoPass = false,
    Icon = "icon-article")]
public class PartialViewMacroHandler : FileHandlerBase<IPartialView>, ISyncHandler
{
    private readonly IPartialViewMacroRepository _partialViewMacroRepository;
    private readonly IScopeProvider _scopeProvider;

    public PartialViewMacroHandler(
        IPartialViewMacroRepository partialViewMacroRepository,
        IScopeProvider scopeProvider,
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
        // The repository and the scope provider are used together; a repository call here is made
        // only inside a scope from this provider.
        _partialViewMacroRepository = partialViewMacroRepository;
        _scopeProvider = scopeProvider;
        this.serializer = syncItemFactory.GetSerializer<IPartialView>("partialViewMacroSerializer");
        // This line reads the serializer assigned just above, so the two lines cannot be swapped.
        this.TypeName = this.serializer.ItemType;
    }

    /// <summary>
    /// As with partial views, any parent other than the root gets an empty sequence.
    /// </summary>
    protected override IEnumerable<IEntity> GetChildItems(int parent)
        => parent == Constants.System.Root
        ? GetPartialMacroViews().Cast<IEntity>()
        : Enumerable.Empty<IEntity>();

    /// <summary>
    /// GetChildItems calls this with no names, which passes an empty array to GetMany.
    /// </summary>
    public IEnumerable<IPartialView> GetPartialMacroViews(params string[] names)
    {
        // The scope is disposed when the method returns.
        using var scope = _scopeProvider.CreateCoreScope();
        return _partialViewMacroRepository.GetMany(names);
    }
}
