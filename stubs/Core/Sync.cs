// Stand-in for the sync framework's uSync.Core.Sync: the item manager base and the tree and item
// models that pickers and trees use.
using System.Reflection;

using Umbraco.Cms.Core;

using uSync.Core.Dependency;

namespace uSync.Core.Sync;

public enum SyncTreeType { None, File }

public class SyncEntityInfo
{
    public string TreeAlias { get; set; }
    public string SectionAlias { get; set; }
}

public class SyncTreeItem
{
    public string Id { get; set; }
}

public class SyncLocalItem
{
    public string EntityType { get; set; }
    public string Id { get; set; }
    public string Name { get; set; }
    public Udi Udi { get; set; }
    public bool HasChildren { get; set; }
}

public class SyncItem
{
    public string Name { get; set; }
    public Udi Udi { get; set; }
    public DependencyFlags Flags { get; set; }
}

[AttributeUsage(AttributeTargets.Class)]
public class SyncItemManagerAttribute(string entityType, string treeAlias) : Attribute
{
    public string EntityType { get; } = entityType;
    public string TreeAlias { get; } = treeAlias;
}

public interface ISyncItemManager
{
    string EntityType { get; }
    SyncEntityInfo GetSyncInfo(string entityType);
    SyncTreeType GetTreeType(SyncTreeItem treeItem);
    SyncLocalItem GetEntity(SyncTreeItem treeItem);
    IEnumerable<SyncItem> GetItems(SyncItem item);
}

public abstract class SyncItemManagerIndexBase<TIndex> : ISyncItemManager
{
    protected SyncItemManagerIndexBase() => EntityType = GetType().GetCustomAttribute<SyncItemManagerAttribute>().EntityType;

    public string EntityType { get; }

    public abstract SyncEntityInfo GetSyncInfo(string entityType);
    public abstract SyncTreeType GetTreeType(SyncTreeItem treeItem);
    public abstract IEnumerable<SyncItem> GetItems(SyncItem item);
    protected abstract IEnumerable<SyncItem> GetDecendants(SyncItem item, DependencyFlags flags);
    protected abstract SyncLocalItem GetLocalEntity(TIndex id);

    public virtual SyncLocalItem GetEntity(SyncTreeItem treeItem)
        => GetLocalEntity((TIndex)Convert.ChangeType(treeItem.Id, typeof(TIndex)));
}
