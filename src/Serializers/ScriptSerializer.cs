/*
 * Converts script files to sync XML and back by supplying the base file serializer with the file
 * service calls that find, create, save, delete and stream a script by its path.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Services;

using uSync.Core;
using uSync.Core.Serialization;

namespace uSync.Files.Serializers;

[SyncSerializer("{F5680349-BEFA-4938-A38A-2202FA703FF3}", "scriptSerializer", "ScriptFile")]
public class ScriptSerializer(
    IFileService fileService,
    IEntityService entityService,
    ILogger<SyncSerializerBase<IScript>> logger,
    uSyncCapabilityChecker capabilityChecker,
    IConfiguration configuration)
        : FileSerializerBase<IScript>(fileService, entityService, logger, capabilityChecker, configuration)
{
    /// <summary>
    /// Deletion goes by path, which the base also uses as the script's alias.
    /// </summary>
    public override void DeleteItem(IScript item) => _fileService.DeleteScript(item.Path);
    public override IScript FindItem(string alias) => _fileService.GetScript(alias);
    public override void SaveItem(IScript item) => _fileService.SaveScript(item);

    /// <summary>
    /// On import, a script not found by alias is created new at that path.
    /// </summary>
    protected override IScript CreateNew(string alias) => new Script(alias);
    /// <summary>
    /// Its content is read to the end and stored as CDATA under Contents.
    /// </summary>
    protected override Stream GetFileContentStream(string path) => _fileService.GetScriptFileContentStream(path);
}
