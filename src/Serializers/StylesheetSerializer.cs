/*
 * Converts stylesheet files to sync XML and back by supplying the base file serializer with the
 * file service calls that find, create, save, delete and stream a stylesheet by its path.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

using uSync.Core;
using uSync.Core.Serialization;

namespace uSync.Files.Serializers;

/// <summary>
/// This serializer is registered under the name "Stylesheet Serializer", with a space, which
/// differs from the camel-case names of the other file serializers.
/// </summary>
[SyncSerializer("773DC4A7-E327-4909-8B26-1E8457342211", "Stylesheet Serializer", "Stylesheet")]
public class StylesheetSerializer(
    IFileService fileService,
    IEntityService entityService,
    ILogger<SyncSerializerBase<IStylesheet>> logger,
    uSyncCapabilityChecker capabilityChecker,
    IConfiguration configuration)
    : FileSerializerBase<IStylesheet>(fileService, entityService, logger, capabilityChecker, configuration)
{
    /// <summary>
    /// Deletion goes by path, which the base also uses as the stylesheet's alias.
    /// </summary>
    public override void DeleteItem(IStylesheet item) => _fileService.DeleteStylesheet(item.Path);
    public override IStylesheet FindItem(string alias) =>
        _fileService.GetStylesheet(alias);

    public override void SaveItem(IStylesheet item) => _fileService.SaveStylesheet(item);
    /// <summary>
    /// A stylesheet not found on import is created new at the alias path.
    /// </summary>
    protected override IStylesheet CreateNew(string alias) => new Stylesheet(alias);
    protected override Stream GetFileContentStream(string path) => _fileService.GetStylesheetFileContentStream(path);
}
