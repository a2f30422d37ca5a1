// Stand-in for the sync framework's uSync.BackOffice.Services: reading and writing the XML files.
using System.Xml.Linq;

namespace uSync.BackOffice.Services;

public class SyncFileService
{
    /// <summary>
    /// Every .config file in the folder and its subfolders; none when the folder is missing.
    /// </summary>
    public IEnumerable<string> GetFiles(string folder)
        => Directory.Exists(folder) ? Directory.GetFiles(folder, "*.config", SearchOption.AllDirectories).Order() : [];

    public XElement LoadXElement(string file) => XElement.Load(file);

    public void SaveXElement(XElement node, string file)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        node.Save(file);
    }
}

/// <summary>
/// The handlers take it; nothing in the files calls it.
/// </summary>
public class uSyncEventService { }
