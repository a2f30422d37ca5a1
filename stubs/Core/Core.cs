// Stand-in for the sync framework's uSync.Core basics: change types, the capability checker,
// the item factory and the XML helpers that the files call.
using System.Xml.Linq;

using uSync.Core.Serialization;
using uSync.Core.Tracking;

namespace uSync.Core;

public enum ChangeType { NoChange, Update, Import, Export, Fail }

public class uSyncCapabilityChecker
{
    /// <summary>
    /// Umbraco 13 has runtime modes.
    /// </summary>
    public bool HasRuntimeMode => true;
}

public interface ISyncItemFactory
{
    ISyncSerializer<TObject> GetSerializer<TObject>(string name);
    IEnumerable<SyncXmlTracker<TObject>> GetTrackers<TObject>();
}

public class SyncItemFactory(SyncSerializerCollection serializers, IEnumerable<ISyncTracker> trackers) : ISyncItemFactory
{
    public ISyncSerializer<TObject> GetSerializer<TObject>(string name) => serializers.GetSerializer<TObject>(name);
    public IEnumerable<SyncXmlTracker<TObject>> GetTrackers<TObject>() => trackers.OfType<SyncXmlTracker<TObject>>();
}

public static class XElementExtensions
{
    public static string GetAlias(this XElement node) => node.Attribute("Alias")?.Value ?? string.Empty;

    /// <summary>
    /// A missing element gives the default.
    /// </summary>
    public static string ValueOrDefault(this XElement node, string defaultValue) => node?.Value ?? defaultValue;
}
