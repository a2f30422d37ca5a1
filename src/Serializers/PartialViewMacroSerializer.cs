/*
 * Converts partial view macro files to sync XML and back. The shared file serializer base drives
 * serializing and deserializing, and this class supplies the macro-specific file service calls
 * that find, create, save, delete and stream a file by its path.
 */
using System.Xml.Linq;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

using uSync.Core;
using uSync.Core.Serialization;

namespace uSync.Files.Serializers;

/// <summary>
/// The name "partialViewMacroSerializer" is the key that the macro handler and the partial view
/// tracker use to fetch this serializer.
/// </summary>
[SyncSerializer("13A728E3-2C40-4DA6-B740-528A9B72F538", "partialViewMacroSerializer", "PartialViewMacros")]
public class PartialViewMacroSerializer(
    IFileService fileService,
    IEntityService entityService,
    ILogger<SyncSerializerBase<IPartialView>> logger,
    uSyncCapabilityChecker capabilityChecker,
    IConfiguration configuration)
    : FileSerializerBase<IPartialView>(fileService, entityService, logger, capabilityChecker, configuration)
{
    /// <summary>
    /// Deletion goes by path, which is the same value the base uses as the item's alias.
    /// </summary>
    public override void DeleteItem(IPartialView item) => _fileService.DeletePartialViewMacro(item.Path);
    public override IPartialView FindItem(string alias) => _fileService.GetPartialViewMacro(alias);
    public override void SaveItem(IPartialView item) => _fileService.SavePartialViewMacro(item);

    /// <summary>
    /// A missing file is created as a macro partial whose path is the alias read from the XML.
    /// </summary>
    protected override IPartialView CreateNew(string alias) => new PartialView(PartialViewType.PartialViewMacro, alias);
    /// <summary>
    /// The base reads this stream to the end and stores the text as CDATA under Contents.
    /// </summary>
    protected override Stream GetFileContentStream(string path) => _fileService.GetPartialViewMacroFileContentStream(path);

    public override bool IsValid(XElement node) => base.IsValid(node);

}
