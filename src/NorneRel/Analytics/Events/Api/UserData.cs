using System.Collections.Generic;

namespace NorneRel.Analytics.Events.Api
{
    /// <summary>
    /// Defines the UserData class.
    /// </summary>
    public class UserData : Dictionary<string, object>
    {
    }
}
