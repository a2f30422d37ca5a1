/*
 * Syncs the site's script files through the shared handler base, which reads the alias and folder
 * from the SyncHandler attribute. The constructor picks a serializer by name, and the base then
 * uses that serializer for every export and import. To export, the base asks GetChildItems for the
 * root's children and writes one file per item. Import and report work from the files in the
 * handler's folder instead.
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
///  Script handler
/// </summary>
[SyncHandler("ScriptFileHandler", "Scripts", "Scripts", 1016,
    EntityType = "script", IsTwoPass = false,
    Icon = "icon-script")]
public class ScriptHandler : FileHandlerBase<IScript>, ISyncHandler
{
    /// <summary>
    /// Handles the script files of the site.
    /// </summary>
    public ScriptHandler(
        IFileService fileService,
        ILogger<SyncHandlerBase<IScript, IFileService>> logger,
        IEntityService entityService,
        AppCaches appCaches,
        IShortStringHelper shortStringHelper,
        SyncFileService syncFileService,
        uSyncEventService mutexService,
        uSyncConfigService uSyncConfig,
        ISyncItemFactory syncItemFactory)
        : base(fileService, logger, entityService, appCaches, shortStringHelper, syncFileService, mutexService, uSyncConfig, syncItemFactory)
    {
        // The name must equal the Name of a serializer registered for IScript. The collection
        // returns the first one that matches, and null when there is no match.
        this.serializer = syncItemFactory.GetSerializer<IScript>("scriptSerializer");
    }

    /// <summary>
    /// Only the root id returns anything: all scripts from FileService.GetScripts, cast to IEntity.
    /// The base's Export passes Constants.System.Root, so that single call lists every script, and
    /// any other parent gives an empty list.
    /// </summary>
    protected override IEnumerable<IEntity> GetChildItems(int parent)
        => parent == Constants.System.Root
        ? FileService.GetScripts().Cast<IEntity>()
        : Enumerable.Empty<IEntity>();
}
