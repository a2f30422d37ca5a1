/*
 * Maps paths in a file system to sync tree items for file-based entity types. Each subclass sets
 * FileSystem in its constructor, and every lookup here reads it. GetEntity answers the root id
 * itself and passes other ids to the base class. GetLocalEntity resolves an id first as a file,
 * then as a folder. GetItems expands a folder Udi into the files beneath it, recursing through
 * subfolders, when IncludeChildren is set.
 */
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.IO;
using Umbraco.Extensions;

using uSync.Core;
using uSync.Core.Dependency;
using uSync.Core.Sync;

namespace uSync.Files.Core.ItemManagers;

public abstract class SyncFileItemManagerBase : SyncItemManagerIndexBase<string>
{
    /// <summary>
    /// Left null here; each subclass constructor must assign it before any file or folder lookup.
    /// </summary>
    protected IFileSystem FileSystem;

    /// <summary>
    /// Every item these managers show is reported as a file tree type.
    /// </summary>
    public override SyncTreeType GetTreeType(SyncTreeItem treeItem) => SyncTreeType.File;

    /// <summary>
    ///  override because the empty thing is root, and the normal thing with only the udi ID won't 
    ///  work for the parentId (because it's located by path).
    /// </summary>
    public override SyncLocalItem GetEntity(SyncTreeItem treeItem)
    {
        // The root id has no path, so an item with an empty Id and Name and a Udi that holds only
        // the entity type stands for the top folder, which is marked as having children.
        if (treeItem.Id == Constants.System.RootString)
            return new SyncLocalItem
            {
                EntityType = EntityType,
                HasChildren = true,
                Id = "",
                Name = "",
                Udi = Udi.Create(EntityType)
            };
        else
            return base.GetEntity(treeItem);
    }

    public override IEnumerable<SyncItem> GetItems(SyncItem item)
    {
        var folder = GetFolder(item.Udi);
        // A Udi that is not the root and names no existing folder, such as a file or a non-string
        // Udi, is returned unchanged as the only item.
        if (folder is null)
            return [item];

        var results = new List<SyncItem>();

        // Without IncludeChildren, a folder gives an empty list and is not returned itself.
        if (item.Flags.HasFlag(DependencyFlags.IncludeChildren))
        {
            // The flag is cleared from the produced items; for example, IncludeChildren combined
            // with another flag leaves only the other flag on each file item.
            DependencyFlags flags = item.Flags & ~DependencyFlags.IncludeChildren;
            // The descendants are found by using item.Name as the path.
            results.AddRange(GetDecendants(item, flags));
        }

        return results;
    }

    protected override IEnumerable<SyncItem> GetDecendants(SyncItem item, DependencyFlags flags)
        => GetDecendants(item.Name, flags);

    /// <summary>
    /// Walks depth first: the files in the path come first, then each subfolder's files in turn,
    /// all in one flat list with the same flags. Folders contribute no items of their own.
    /// </summary>
    protected IEnumerable<SyncItem> GetDecendants(string path, DependencyFlags flags)
    {
        var results = new List<SyncItem>();

        var files = FileSystem.GetFiles(path);
        if (files is not null && files.Any())
        {
            // Each file path becomes both the Name and the Udi id; for example, "css/site.css"
            // gives a Udi of this entity type with that id.
            results.AddRange(files.Select(x => new SyncItem()
            {
                Flags = flags,
                Name = x,
                Udi = Udi.Create(EntityType, x),
            }));
        }
        var folders = FileSystem.GetDirectories(path);
        if (folders is not null && folders.Any())
        {
            foreach (var folder in folders)
                results.AddRange(GetDecendants(folder, flags));
        }

        return results;
    }

    private string GetFolder(Udi udi)
    {
        // The root maps to the empty path without checking that it exists.
        if (udi.IsRoot) return "";

        if (udi is StringUdi su)
            return GetFolder(su.Id);

        // Only string Udis carry a path, so any other kind gives null.
        return null;
    }

    private string GetFolder(string path)
    {
        // Null means "not a folder," and callers either fall back or stop on it.
        if (!FileSystem.DirectoryExists(path))
            return null;

        return path;
    }

    /// <summary>
    /// Virtual, so a subclass can change how a path is matched to an existing file.
    /// </summary>
    protected virtual string GetItemFile(string path)
    {
        if (!FileSystem.FileExists(path))
            return null;

        return path;
    }

    protected override SyncLocalItem GetLocalEntity(string id)
    {
        // An existing file is tried first, then a folder; an id that names neither gives null.
        var filename = GetItemFile(id) is null ? null : FileSystem.GetFileName(id);
        if (filename is not null)
        {
            // File items have no children, and only their file name is used as the Name.
            return new SyncLocalItem()
            {
                EntityType = EntityType,
                Id = id,
                Name = filename,
                Udi = Udi.Create(EntityType, id),
                HasChildren = false,
            };
        }

        var folder = GetFolder(id);
        if (folder is not null)
        {
            // Folder items use the whole path as their Name.
            return new SyncLocalItem()
            {
                EntityType = EntityType,
                Id = id,
                Name = id,
                Udi = Udi.Create(EntityType, id),
                HasChildren = true,
            };
        }

        // Neither a file nor a folder exists at this id.
        return null;
    }
}
