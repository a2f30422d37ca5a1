// Stand-ins for Umbraco.Infrastructure's file repositories and audit repository (not served for
// Umbraco 13): one generic repository over a file system from FileSystems, and an audit log kept
// in memory.
using System.Text;

using Umbraco.Cms.Core;
using Umbraco.Cms.Core.IO;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Persistence;
using Umbraco.Cms.Core.Persistence.Querying;
using Umbraco.Cms.Core.Persistence.Repositories;

namespace Stubs.Repositories;

public class FileRepository<TFile>(IFileSystem fileSystem, Func<string, TFile> create)
    : IReadRepository<string, TFile>, IWriteRepository<TFile>, IFileRepository, IFileWithFoldersRepository
    where TFile : IFile
{
    /// <summary>
    /// The file at the path with its content, or null when there is none.
    /// </summary>
    public TFile Get(string id)
    {
        if (!fileSystem.FileExists(id))
            return default;

        var file = create(id);
        using var reader = new StreamReader(fileSystem.OpenFile(id));
        file.Content = reader.ReadToEnd();
        return file;
    }

    /// <summary>
    /// With no names, every file, subfolders included.
    /// </summary>
    public IEnumerable<TFile> GetMany(params string[] ids)
        => (ids is { Length: > 0 } ? ids : AllFiles(string.Empty)).Select(Get).Where(x => x is not null);

    private IEnumerable<string> AllFiles(string folder)
        => fileSystem.GetFiles(folder).Concat(fileSystem.GetDirectories(folder).SelectMany(AllFiles));

    public bool Exists(string id) => fileSystem.FileExists(id);

    public void Save(TFile entity)
    {
        using var content = new MemoryStream(Encoding.UTF8.GetBytes(entity.Content ?? string.Empty));
        fileSystem.AddFile(entity.Path, content, true);
    }

    public void Delete(TFile entity) => fileSystem.DeleteFile(entity.Path);

    public Stream GetFileContentStream(string filepath) => fileSystem.FileExists(filepath) ? fileSystem.OpenFile(filepath) : null;

    public void SetFileContent(string filepath, Stream content) => fileSystem.AddFile(filepath, content, true);

    public long GetFileSize(string filepath) => fileSystem.GetSize(filepath);

    public void AddFolder(string folderPath) => Directory.CreateDirectory(fileSystem.GetFullPath(folderPath));

    public void DeleteFolder(string folderPath) => fileSystem.DeleteDirectory(folderPath, true);
}

public class PartialViewRepository(FileSystems fileSystems)
    : FileRepository<IPartialView>(fileSystems.PartialViewsFileSystem, x => new PartialView(PartialViewType.PartialView, x)), IPartialViewRepository;

public class PartialViewMacroRepository(FileSystems fileSystems)
    : FileRepository<IPartialView>(fileSystems.MacroPartialsFileSystem, x => new PartialView(PartialViewType.PartialViewMacro, x)), IPartialViewMacroRepository;

public class ScriptRepository(FileSystems fileSystems)
    : FileRepository<IScript>(fileSystems.ScriptsFileSystem, x => new Script(x)), IScriptRepository;

public class StylesheetRepository(FileSystems fileSystems)
    : FileRepository<IStylesheet>(fileSystems.StylesheetsFileSystem, x => new Stylesheet(x)), IStylesheetRepository;

public class AuditRepository : IAuditRepository
{
    private readonly List<IAuditItem> _items = [];

    public IAuditItem Get(int id) => _items.FirstOrDefault(x => x.Id == id);
    public IEnumerable<IAuditItem> GetMany(params int[] ids) => _items.Where(x => ids.Length == 0 || ids.Contains(x.Id)).ToList();
    public bool Exists(int id) => Get(id) is not null;
    public void Save(IAuditItem entity) => _items.Add(entity);
    public void Delete(IAuditItem entity) => _items.Remove(entity);
    public void CleanLogs(int maximumAgeOfLogsInMinutes) => _items.RemoveAll(x => x.CreateDate < DateTime.Now.AddMinutes(-maximumAgeOfLogsInMinutes));

    /// <summary>
    /// Query-based reads throw here, whereas Umbraco's audit repository runs these queries against
    /// its database.
    /// </summary>
    public IEnumerable<IAuditItem> Get(IQuery<IAuditItem> query) => throw new NotSupportedException();
    public int Count(IQuery<IAuditItem> query) => throw new NotSupportedException();
    public IEnumerable<IAuditItem> Get(AuditType type, IQuery<IAuditItem> query) => throw new NotSupportedException();
    public IEnumerable<IAuditItem> GetPagedResultsByQuery(IQuery<IAuditItem> query, long pageIndex, int pageSize, out long totalRecords,
        Direction orderDirection, AuditType[] auditTypeFilter, IQuery<IAuditItem> customFilter) => throw new NotSupportedException();
}
