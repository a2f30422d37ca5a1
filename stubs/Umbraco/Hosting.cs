// Stand-in for Umbraco.Web.Common's hosting environment (not served for Umbraco 13): a site
// folder is the content root and its wwwroot the web root.
using Umbraco.Cms.Core.Hosting;

namespace Stubs.Hosting;

public class SiteHostingEnvironment(string site) : IHostingEnvironment
{
    public string SiteName => Path.GetFileName(site);
    public string ApplicationId => site;
    public string ApplicationPhysicalPath => site;
    public string LocalTempPath => Path.Combine(site, "umbraco", "Data", "TEMP");
    public string ApplicationVirtualPath => "/";
    public bool IsDebugMode => false;
    public bool IsHosted => false;
    public Uri ApplicationMainUrl => null;

    public string MapPathWebRoot(string path) => Path.Combine(site, "wwwroot", path.TrimStart('~', '/'));
    public string MapPathContentRoot(string path) => Path.Combine(site, path.TrimStart('~', '/'));
    public string ToAbsolute(string virtualPath) => "/" + virtualPath.TrimStart('~', '/');
    public void EnsureApplicationMainUrl(Uri currentApplicationUrl) { }
}
