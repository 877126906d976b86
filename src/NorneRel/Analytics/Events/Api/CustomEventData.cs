/*
 * Holds the name and payload of one custom event before it is prefixed and copied.
 */
using System.Collections.Generic;

namespace NorneRel.Analytics.Events.Api
{
    public class CustomEventData
    {
        public string eventName;
        public Dictionary<string, object> eventPayload;
    }
}
