/*
 * Lets a request object supply its body as form name-value pairs.
 */
using System.Collections.Generic;

namespace Dalledex.TrayApiClient.v100
{
    public interface IFormBody
    {
        Dictionary<string, string> GetBody();
    }
}
