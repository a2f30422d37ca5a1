/*
 * Syncs the site's stylesheet files the same way the script handler syncs scripts, differing in
 * alias, folder, priority, icon and serializer. The attribute supplies the alias and folder that
 * the base handler uses for its files. The constructor chooses the serializer, and GetChildItems
 * supplies the items to export when the base asks for the root's children.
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
///  Stylesheet handler
/// </summary>
[SyncHandler("StyleSheetHandler", "Stylesheets", "Stylesheets", 1017,
    EntityType = "stylesheet", IsTwoPass = false,
    Icon = "icon-brackets")]
public class StylesheetHandler : FileHandlerBase<IStylesheet>, ISyncHandler
{
    /// <summary>
    /// Handles the stylesheet files of the site.
    /// </summary>
    public StylesheetHandler(
        IFileService fileService,
        ILogger<SyncHandlerBase<IStylesheet, IFileService>> logger,
        IEntityService entityService,
        AppCaches appCaches,
        IShortStringHelper shortStringHelper,
        SyncFileService syncFileService,
        uSyncEventService mutexService,
        uSyncConfigService uSyncConfig,
        ISyncItemFactory syncItemFactory)
        : base(fileService, logger, entityService, appCaches, shortStringHelper, syncFileService, mutexService, uSyncConfig, syncItemFactory)
    {
        // The lookup matches a registered IStylesheet serializer whose Name is exactly "Stylesheet
        // Serializer", including the space. If no serializer has that name, the field is left
        // null.
        this.serializer = syncItemFactory.GetSerializer<IStylesheet>("Stylesheet Serializer");
    }

    /// <summary>
    /// Every stylesheet from FileService.GetStylesheets is returned as a child of the root id,
    /// which is the only parent that Export asks for. Any other parent gives no items.
    /// </summary>
    protected override IEnumerable<IEntity> GetChildItems(int parent)
        => parent == Constants.System.Root
        ? FileService.GetStylesheets().Cast<IEntity>()
        : Enumerable.Empty<IEntity>();
}
