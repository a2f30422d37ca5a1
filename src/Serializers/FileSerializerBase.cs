using System.Xml.Linq;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;
using Umbraco.Extensions;

using uSync.Core;
using uSync.Core.Models;
using uSync.Core.Serialization;
using uSync.Core.Versions;

namespace uSync.Files.Serializers;

/// <summary>
/// Base serializer for file items, which are found by path rather than by key or id.
/// </summary>
public abstract class FileSerializerBase<TObject>
    : SyncSerializerBase<TObject>
    where TObject : IFile
{

    protected IFileService _fileService;
    protected uSyncCapabilityChecker _capabilityChecker;
    protected readonly IConfiguration _configuration;

    protected FileSerializerBase(
        IFileService fileService,
        IEntityService entityService,
        ILogger<SyncSerializerBase<TObject>> logger,
        uSyncCapabilityChecker capabilityChecker,
        IConfiguration configuration)
        : base(entityService, logger)
    {
        _fileService = fileService;
        _capabilityChecker = capabilityChecker;
        _configuration = configuration;
    }

    /// <summary>
    ///  override for finditem by path
    /// </summary>
    public override TObject FindItem(Guid key) => default;

    /// <summary>
    /// Files have no numeric id, so lookups by id always return the default value.
    /// </summary>
    public override TObject FindItem(int id) => default;

    /// <summary>
    ///  override for alias - it's path
    /// </summary>
    public override string ItemAlias(TObject item) => item.Path;

    /// <summary>
    /// Only checked when the runtime mode capability exists, so sites without it never block
    /// imports.
    /// </summary>
    private bool FileContentIsReadonly()
        => _capabilityChecker.HasRuntimeMode && uSyncRuntimeModeChecker.IsUmbracoRunningInProductionMode(_configuration);

    /// <summary>
    ///  deserialize this item - 
    /// </summary>
    protected override SyncAttempt<TObject> DeserializeCore(XElement node, SyncSerializerOptions options)
    {
        // check this is okay to run.
        // files are read-only in live sites - so boot will fail if this runs on live site.
        // (not in the constructor or serializer set up, as these can run anytime).
        if (FileContentIsReadonly())
            return SyncAttempt<TObject>.Fail(node.GetAlias(), ChangeType.Fail, "Site is running in Production mode, files are readonly / compiled");

        // The alias is the file path, because ItemAlias returns item.Path.
        var alias = node.GetAlias();

        var item = FindItem(alias);
        // A missing file is created from the alias, so importing a path that does not exist yet
        // adds it.
        if (item == null) item = CreateNew(alias);

        // The file contents are replaced wholesale; a missing Contents element gives an empty
        // file.
        item.Content = DeserializeContent(node, options);

        // With DoNotSave the item is changed only in memory and the success result still reports
        // an import.
        if (!options.Flags.HasFlag(SerializerFlags.DoNotSave))
            SaveItem(item);

        return SyncAttempt<TObject>.Succeed(item.Name, item, ChangeType.Import);
    }



    /// <summary>
    ///  Deserialize the file content to a string.
    /// </summary>
    protected virtual string DeserializeContent(XElement node, SyncSerializerOptions options)
        => node.Element("Contents").ValueOrDefault(string.Empty);

    /// <summary>
    ///  create a new item on deserialization,
    /// </summary>
    protected abstract TObject CreateNew(string alias);

    /// <summary>
    ///  serialize this item - 
    /// </summary>
    protected override SyncAttempt<XElement> SerializeCore(TObject item, SyncSerializerOptions options)
    {
        var node = InitializeBaseNode(item, ItemAlias(item));
        node.Add(SerializeContent(item, options));
        return SyncAttempt<XElement>.Succeed(item.Name, node, typeof(TObject), ChangeType.Export);

    }

    /// <summary>
    /// The key comes from the type name and path, so the same file gets the same key on every site,
    /// e.g. "IScript_" followed by the path. Renaming or moving a file changes its key.
    /// </summary>
    public override Guid ItemKey(TObject item)
        => string.Concat(typeof(TObject).Name, "_", ItemAlias(item)).ToGuid();

    /// <summary>
    ///  Serialize the file content
    /// </summary>
    protected virtual XElement SerializeContent(IFile item, SyncSerializerOptions options)
    {
        var contentXml = new XElement("Contents");
        using (var s = GetFileContentStream(item.Path))
        {
            using (var sr = new System.IO.StreamReader(s))
            {
                var content = sr.ReadToEnd();
                // Stored as CDATA so markup in the file survives as text in the XML.
                contentXml.Add(new XCData(content));
            }
        }

        return contentXml;
    }

    /// <summary>
    ///  Get the content stream for the file
    /// </summary>
    protected abstract System.IO.Stream GetFileContentStream(string path);
}
