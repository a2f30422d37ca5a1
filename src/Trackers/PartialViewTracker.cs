/*
 * Tracks both partial views and macro partials, which share the IPartialView type. It picks one of
 * the two serializers fetched once at construction: by view type when given an item, and by root
 * element name when given XML.
 */
using System.Xml.Linq;

using Umbraco.Cms.Core.Models;

using uSync.Core.Serialization;
using uSync.Core.Tracking;

namespace uSync.Files.Trackers;
public class PartialViewTracker : FileTrackerBase<IPartialView>
{
    private ISyncSerializer<IPartialView> partialViewSerializer;
    private ISyncSerializer<IPartialView> partialMacroSerializer;

    public PartialViewTracker(SyncSerializerCollection serializers) : base(serializers)
    {
        // The names must match the names registered on the two partial view serializer attributes.
        partialViewSerializer = serializers.GetSerializer<IPartialView>("partialViewSerializer");
        partialMacroSerializer = serializers.GetSerializer<IPartialView>("partialViewMacroSerializer");
    }

    protected override ISyncSerializer<IPartialView> GetSerializer(IPartialView item)
    {
        // Any non-null item whose view type is not PartialView goes to the macro serializer, and a
        // null item falls to the partial view serializer.
        if (item != null && item.ViewType != PartialViewType.PartialView)
            return partialMacroSerializer;

        return partialViewSerializer;
    }

    protected override ISyncSerializer<IPartialView> GetSerializer(XElement target)
    {
        // Only a null node, or a root element named exactly "PartialView" (matched
        // case-sensitively), selects the partial view serializer; any other name selects the macro
        // serializer.
        if (target != null && !target.Name.LocalName.Equals("PartialView"))
            return partialMacroSerializer;

        return partialViewSerializer;
    }
}
