// Stand-in for the sync framework's uSync.Core.Serialization: the serializer base, its attribute,
// options and the collection that finds a serializer by name.
using System.Reflection;
using System.Xml.Linq;

using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core.Services;

using uSync.Core.Models;

namespace uSync.Core.Serialization;

[Flags]
public enum SerializerFlags { None = 0, DoNotSave = 1 }

public class SyncSerializerOptions
{
    public SerializerFlags Flags { get; set; }
}

[AttributeUsage(AttributeTargets.Class)]
public class SyncSerializerAttribute(string id, string name, string itemType) : Attribute
{
    public Guid Id { get; } = Guid.Parse(id);
    public string Name { get; } = name;
    public string ItemType { get; } = itemType;
}

public interface ISyncSerializer<TObject>
{
    string Name { get; }
    string ItemType { get; }
    TObject FindItem(string alias);
    SyncAttempt<XElement> Serialize(TObject item, SyncSerializerOptions options);
    SyncAttempt<TObject> Deserialize(XElement node, SyncSerializerOptions options);
}

public abstract class SyncSerializerBase<TObject> : ISyncSerializer<TObject>
{
    protected SyncSerializerBase(IEntityService entityService, ILogger<SyncSerializerBase<TObject>> logger)
    {
        var attribute = GetType().GetCustomAttribute<SyncSerializerAttribute>();
        Name = attribute.Name;
        ItemType = attribute.ItemType;
    }

    public string Name { get; }
    public string ItemType { get; }

    public abstract TObject FindItem(Guid key);
    public abstract TObject FindItem(int id);
    public abstract TObject FindItem(string alias);
    public abstract string ItemAlias(TObject item);
    public abstract Guid ItemKey(TObject item);
    public abstract void SaveItem(TObject item);
    public abstract void DeleteItem(TObject item);

    /// <summary>
    /// A node is valid when its root element is named after the item type and it has an alias.
    /// </summary>
    public virtual bool IsValid(XElement node) => node.Name.LocalName == ItemType && node.GetAlias() != string.Empty;

    protected XElement InitializeBaseNode(TObject item, string alias)
        => new(ItemType, new XAttribute("Key", ItemKey(item)), new XAttribute("Alias", alias));

    public SyncAttempt<XElement> Serialize(TObject item, SyncSerializerOptions options) => SerializeCore(item, options);

    public SyncAttempt<TObject> Deserialize(XElement node, SyncSerializerOptions options)
        => IsValid(node)
        ? DeserializeCore(node, options)
        : SyncAttempt<TObject>.Fail(node.GetAlias(), ChangeType.Fail, $"Not a valid {ItemType} node");

    protected abstract SyncAttempt<XElement> SerializeCore(TObject item, SyncSerializerOptions options);
    protected abstract SyncAttempt<TObject> DeserializeCore(XElement node, SyncSerializerOptions options);
}

public class SyncSerializerCollection(IEnumerable<object> serializers)
{
    /// <summary>
    /// The serializer of the item type with this name; a null name takes the first of the type.
    /// </summary>
    public ISyncSerializer<TObject> GetSerializer<TObject>(string name)
        => serializers.OfType<ISyncSerializer<TObject>>().FirstOrDefault(x => name is null || x.Name == name);
}
