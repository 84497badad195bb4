/*
 * Models the channel configuration reply as a data object, holding a type and attributes, plus a
 * links object. The four attribute values are also exposed as top-level read-only properties.
 */
using Autodesk.Http;
using Newtonsoft.Json;

namespace Autodesk.Gateway.Client.Notification.Requests
{
    public class GetChannelConfigurationResponse : RestResponse
    {
        public DataX Data { get; set; }

        public LinksX Links { get; set; }

        /// <summary>
        /// These shortcuts reach through Data and Attributes with no null checks, so reading one
        /// throws NullReferenceException when either is null.
        /// </summary>
        public string SubscribeKey { get { return Data.Attributes.SubscribeKey; } }
        public string CipherKey { get { return Data.Attributes.CipherKey; } }
        /// <summary>
        /// Both ints read 0 when the attribute was never set.
        /// </summary>
        public int PresenceTimeout { get { return Data.Attributes.PresenceTimeout; } }
        public int HeartbeatInterval { get { return Data.Attributes.HeartbeatInterval; } }

        public class Attributes
        {
            public string SubscribeKey { get; set; }

            public string CipherKey { get; set; }

            public int PresenceTimeout { get; set; }

            public int HeartbeatInterval { get; set; }
        }

        public class DataX
        {
            public string Type { get; set; }

            public Attributes Attributes { get; set; }
        }

        public class LinksX
        {
            public string Self { get; set; }
        }
    }
}
