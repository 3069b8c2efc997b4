/*
 * Lets a request object supply its body as one JSON string.
 */
namespace Dalledex.TrayApiClient.v100
{
    public interface IJsonBody
    {
        string GetBody();
    }
}
