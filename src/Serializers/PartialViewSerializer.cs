/*
 * Converts ordinary partial view files to sync XML and back. The shared file serializer base
 * drives the work, and this class supplies the file service calls that find, create, save, delete
 * and stream a partial view by its path.
 */
using System.Xml.Linq;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

using uSync.Core;
using uSync.Core.Models;
using uSync.Core.Serialization;

namespace uSync.Files.Serializers;

/// <summary>
/// "partialViewSerializer" is the key that the partial view handler and tracker use to fetch this
/// serializer.
/// </summary>
[SyncSerializer("13A728E3-2C40-4DA6-B740-528A9B72F537", "partialViewSerializer", "PartialView")]
public class PartialViewSerializer(
    IFileService fileService,
    IEntityService entityService,
    ILogger<SyncSerializerBase<IPartialView>> logger,
    uSyncCapabilityChecker capabilityChecker,
    IConfiguration configuration)
    : FileSerializerBase<IPartialView>(fileService, entityService, logger, capabilityChecker, configuration)
{
    /// <summary>
    /// Deletion goes by path, which is the value the base uses as the item's alias.
    /// </summary>
    public override void DeleteItem(IPartialView item) => _fileService.DeletePartialView(item.Path);
    public override IPartialView FindItem(string alias) => _fileService.GetPartialView(alias);
    public override void SaveItem(IPartialView item) => _fileService.SavePartialView(item);

    /// <summary>
    /// Creates a plain partial view, not a macro one, whose path is the alias read from the XML.
    /// </summary>
    protected override IPartialView CreateNew(string alias) => new PartialView(PartialViewType.PartialView, alias);
    protected override Stream GetFileContentStream(string path) => _fileService.GetPartialViewFileContentStream(path);

    public override bool IsValid(XElement node) => base.IsValid(node);
}
