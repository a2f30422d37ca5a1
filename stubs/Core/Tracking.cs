// Stand-in for the sync framework's uSync.Core.Tracking: compares an incoming node with the
// site's current item, element by tracked element.
using System.Xml.Linq;
using System.Xml.XPath;

using uSync.Core.Serialization;

namespace uSync.Core.Tracking;

public interface ISyncTracker { }

public class TrackingItem
{
    public string Name { get; private init; }
    public string Path { get; private init; }

    public static TrackingItem Single(string name, string path) => new() { Name = name, Path = path };
}

public record uSyncChange(string Name, string OldValue, string NewValue);

public abstract class SyncXmlTracker<TObject>(SyncSerializerCollection serializers) : ISyncTracker
{
    public virtual List<TrackingItem> TrackingItems => [];

    protected virtual ISyncSerializer<TObject> GetSerializer(TObject item) => serializers.GetSerializer<TObject>(null);

    protected virtual ISyncSerializer<TObject> GetSerializer(XElement target) => serializers.GetSerializer<TObject>(null);

    /// <summary>
    /// One change for each tracked element whose value differs between the node and the site's
    /// item; an item that the site lacks counts as empty.
    /// </summary>
    public IEnumerable<uSyncChange> GetChanges(XElement node, SyncSerializerOptions options)
    {
        var item = GetSerializer(node).FindItem(node.GetAlias());
        var current = item is null ? null : GetSerializer(item).Serialize(item, options).Item;
        foreach (var tracked in TrackingItems)
        {
            var oldValue = current?.XPathSelectElement("." + tracked.Path)?.Value ?? string.Empty;
            var newValue = node.XPathSelectElement("." + tracked.Path)?.Value ?? string.Empty;
            if (oldValue != newValue)
                yield return new uSyncChange(tracked.Name, oldValue, newValue);
        }
    }
}
