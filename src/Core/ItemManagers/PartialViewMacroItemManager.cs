/*
 * Lets the sync tree browse partial view macro files by pointing the shared file-based manager at
 * the macro partials file system.
 */
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Services;

using uSync.Core.Sync;

namespace uSync.Files.Core.ItemManagers;

[SyncItemManager("partial-view-macro", "partialViewMacros")]
public class PartialViewMacroItemManager : SyncFileItemManagerBase, ISyncItemManager
{
    public PartialViewMacroItemManager(IFileService fileService, FileSystems fileSystems)
    {
        // The base class resolves every listed or checked path against this file system, so it
        // must be set before any lookup.
        FileSystem = fileSystems.MacroPartialsFileSystem;
    }

    public override SyncEntityInfo GetSyncInfo(string entityType)
        => new SyncEntityInfo()
        {
            TreeAlias = "partialViewMacros",
            SectionAlias = "settings",
        };
}
