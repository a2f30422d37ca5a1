/*
 * Lets the sync tree browse partial view files by pointing the shared file-based manager at the
 * partial views file system.
 */
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Services;

using uSync.Core.Sync;

namespace uSync.Files.Core.ItemManagers;

[SyncItemManager("partial-view", "partialViews")]
public class PartialViewItemManager : SyncFileItemManagerBase, ISyncItemManager
{
    public PartialViewItemManager(IFileService fileService, FileSystems fileSystems)
    {
        FileSystem = fileSystems.PartialViewsFileSystem;
    }

    /// <summary>
    /// These items appear in the settings section's partialViews tree; the entity type argument is
    /// not used.
    /// </summary>
    public override SyncEntityInfo GetSyncInfo(string entityType)
        => new SyncEntityInfo()
        {
            TreeAlias = "partialViews",
            SectionAlias = "settings"
        };
}
