/*
 * Tracks script files through the shared file tracker, so only their Contents element is compared.
 */
using Umbraco.Cms.Core.Models;

using uSync.Core.Serialization;
using uSync.Core.Tracking;

namespace uSync.Files.Trackers;

public class ScriptTracker(SyncSerializerCollection serializers)
    : FileTrackerBase<IScript>(serializers)
{ }
