/*
 * Lets the sync tree browse stylesheet files by pointing the shared file-based manager at the
 * stylesheets file system.
 */
using Umbraco.Cms.Core.IO;

using uSync.Core.Sync;

namespace uSync.Files.Core.ItemManagers;

[SyncItemManager("stylesheet", "stylesheets")]
public class StylesheetItemManager : SyncFileItemManagerBase, ISyncItemManager
{
    /// <summary>
    /// Unlike the sibling managers, this one needs only the file systems and takes no file service.
    /// </summary>
    public StylesheetItemManager(FileSystems fileSystems)
    {
        FileSystem = fileSystems.StylesheetsFileSystem;
    }

    public override SyncEntityInfo GetSyncInfo(string entityType)
        => new SyncEntityInfo()
        {
            TreeAlias = "stylesheets",
            SectionAlias = "settings"
        };
}
