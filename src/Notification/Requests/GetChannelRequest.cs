/*
 * Request types for the two channel lookups. The obsolete one carries ModelId and
 * SkipChannelCreation. The V2 subclass inherits both and adds ProjectId and VersionUrn for the
 * longer route.
 */
using Autodesk.Http;
using System;

namespace Autodesk.Gateway.Client.Notification.Requests
{
    [Obsolete("This method is used by older Revit. Please use GetChannelRequestV2 instead.")]
    public class GetChannelRequest : RestRequest
    {
        public Guid ModelId { get; set; }
        public bool SkipChannelCreation { get; set; }
    }

    /// <summary>
    ///  Use this for new version of Revit.
    /// </summary>
    public class GetChannelRequestV2 : GetChannelRequest
    {
        /// <summary>
        /// Both ids are required up front. SkipChannelCreation stays false and VersionUrn stays
        /// null unless set.
        /// </summary>
        public GetChannelRequestV2(Guid projectId, Guid modelId)
        {
            ProjectId = projectId;
            ModelId = modelId;
        }
        public Guid ProjectId { get; set; }
        public string VersionUrn { get; set; }
    }
}
