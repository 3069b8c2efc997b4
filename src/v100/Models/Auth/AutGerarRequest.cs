/*
 * Holds the consumer key, consumer secret and code for the token-generating POST. GetBody returns
 * them as form pairs under snake_case keys.
 */
using System.Collections.Generic;

namespace Dalledex.TrayApiClient.v100.Models.Auth
{
    public class AutGerarRequest : IFormBody
    {
        public string ConsumerKey { get; set; }

        public string ConsumerSecret { get; set; }

        public string Code { get; set; }

        public Dictionary<string, string> GetBody()
        {
            return new Dictionary<string, string>() { { "consumer_key", ConsumerKey }, { "consumer_secret", ConsumerSecret }, { "code", Code } };
        }
    }
}
