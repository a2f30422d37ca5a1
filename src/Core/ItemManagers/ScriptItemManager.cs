/*
 * Lets the sync tree browse script files by pointing the shared file-based manager at the scripts
 * file system.
 */
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Services;

using uSync.Core.Sync;

namespace uSync.Files.Core.ItemManagers;

[SyncItemManager("script", "scripts")]
public class ScriptItemManager : SyncFileItemManagerBase, ISyncItemManager
{
    public ScriptItemManager(IFileService fileService, FileSystems fileSystems)
    {
        FileSystem = fileSystems.ScriptsFileSystem;
    }

    /// <summary>
    /// Scripts sit in the settings section's scripts tree whatever entity type is passed.
    /// </summary>
    public override SyncEntityInfo GetSyncInfo(string entityType)
        => new SyncEntityInfo()
        {
            TreeAlias = "scripts",
            SectionAlias = "settings"
        };
}
