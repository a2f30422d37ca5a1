/*
 * Tracks changes to a file's XML by comparing only its single Contents element, so a change
 * appears as a change in the file's text.
 */
using Umbraco.Cms.Core.Models;

using uSync.Core.Serialization;
using uSync.Core.Tracking;

namespace uSync.Files.Trackers;
public class FileTrackerBase<TObject>(SyncSerializerCollection serializers)
    : SyncXmlTracker<TObject>(serializers) where TObject : IFile
{
    public override List<TrackingItem> TrackingItems => [TrackingItem.Single("Contents", "/Contents")];
}
