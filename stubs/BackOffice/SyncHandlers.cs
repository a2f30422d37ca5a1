// Stand-in for the sync framework's uSync.BackOffice.SyncHandlers: the handler base that exports,
// imports and reports a handler's items through its serializer and trackers.
using System.Reflection;
using System.Xml.Linq;

using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Models.Entities;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;

using uSync.BackOffice.Configuration;
using uSync.BackOffice.Services;
using uSync.Core;
using uSync.Core.Serialization;
using uSync.Core.Tracking;

namespace uSync.BackOffice.SyncHandlers;

[AttributeUsage(AttributeTargets.Class)]
public class SyncHandlerAttribute(string alias, string name, string folder, int priority) : Attribute
{
    public string Alias { get; } = alias;
    public string Name { get; } = name;
    public string Folder { get; } = folder;
    public int Priority { get; } = priority;
    public string EntityType { get; set; }
    public bool IsTwoPass { get; set; }
    public string Icon { get; set; }
}

/// <summary>
/// What one handler did to one item; Changes holds a report's differences.
/// </summary>
public record uSyncAction(ChangeType Change, string Path, string Message = null, List<uSyncChange> Changes = null);

public interface ISyncHandler
{
    string Alias { get; }
    List<uSyncAction> Export(string root);
    List<uSyncAction> Import(string root);
    List<uSyncAction> Report(string root);
}

public abstract class SyncHandlerBase<TObject, TService> : ISyncHandler
{
    protected ISyncSerializer<TObject> serializer;

    private readonly SyncFileService _syncFileService;
    private readonly ISyncItemFactory _itemFactory;
    private readonly SyncSerializerOptions _options = new();

    protected SyncHandlerBase(
        ILogger<SyncHandlerBase<TObject, TService>> logger,
        IEntityService entityService,
        AppCaches appCaches,
        IShortStringHelper shortStringHelper,
        SyncFileService syncFileService,
        uSyncEventService mutexService,
        uSyncConfigService uSyncConfig,
        ISyncItemFactory itemFactory)
    {
        var attribute = GetType().GetCustomAttribute<SyncHandlerAttribute>();
        Alias = attribute.Alias;
        Folder = attribute.Folder;
        TypeName = typeof(TObject).Name;
        _syncFileService = syncFileService;
        _itemFactory = itemFactory;
    }

    public string Alias { get; }
    public string Folder { get; }
    public string TypeName { get; protected set; }
    public virtual string Group => "Settings";

    protected abstract IEnumerable<IEntity> GetChildItems(int parent);

    protected virtual string GetItemName(TObject item) => item.ToString();

    /// <summary>
    /// One file per item, named by the item under the folder of its alias, so same-named items
    /// in different folders stay apart.
    /// </summary>
    public List<uSyncAction> Export(string root)
        => GetChildItems(Constants.System.Root).OfType<TObject>().Select(item =>
        {
            var attempt = serializer.Serialize(item, _options);
            var alias = attempt.Item.GetAlias();
            _syncFileService.SaveXElement(attempt.Item, Path.Combine(root, Folder, Path.GetDirectoryName(alias), GetItemName(item) + ".config"));
            return new uSyncAction(attempt.Change, alias);
        }).ToList();

    public List<uSyncAction> Import(string root)
        => ReadNodes(root).Select(node =>
        {
            var attempt = serializer.Deserialize(node, _options);
            return new uSyncAction(attempt.Change, node.GetAlias(), attempt.Message);
        }).ToList();

    public List<uSyncAction> Report(string root)
        => ReadNodes(root).Select(node =>
        {
            var changes = _itemFactory.GetTrackers<TObject>().SelectMany(x => x.GetChanges(node, _options)).ToList();
            return new uSyncAction(changes.Count > 0 ? ChangeType.Update : ChangeType.NoChange, node.GetAlias(), null, changes);
        }).ToList();

    private IEnumerable<XElement> ReadNodes(string root)
        => _syncFileService.GetFiles(Path.Combine(root, Folder)).Select(_syncFileService.LoadXElement);
}
