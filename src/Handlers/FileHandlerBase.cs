/*
 * Supplies what every file handler shares: the "Files" group, item names taken from the file's
 * Name, and a stored file service that subclasses can query for items. All other constructor
 * arguments pass unchanged to the base sync handler.
 */
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.Services;
using uSync.BackOffice.SyncHandlers;
using uSync.Core;

namespace uSync.Files.Handlers;

/// <summary>
/// Base Handler for umbraco files (scripts, stylesheets, partialviews)
/// </summary>
/// <typeparam name="TObject"></typeparam>
public abstract class FileHandlerBase<TObject>
    : SyncHandlerBase<TObject, IFileService>, ISyncHandler
    where TObject : IFile
{
    /// <summary>
    /// PartialViewHandler lists its partial views through this service.
    /// </summary>
    protected IFileService FileService;

    public override string Group => "Files";

    public FileHandlerBase(IFileService fileService,
        ILogger<SyncHandlerBase<TObject, IFileService>> logger,
        IEntityService entityService,
        AppCaches appCaches,
        IShortStringHelper shortStringHelper,
        SyncFileService syncFileService,
        uSyncEventService mutexService,
        uSyncConfigService uSyncConfig,
        ISyncItemFactory syncItemFactory)
        : base(logger, entityService, appCaches, shortStringHelper, syncFileService, mutexService, uSyncConfig, syncItemFactory)
    {
        FileService = fileService;
    }

    /// <summary>
    /// Files are named by their Name property, not by their path.
    /// </summary>
    protected override string GetItemName(TObject item) => item.Name;
}
