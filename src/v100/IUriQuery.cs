/*
 * Lets a request object supply its query string for the request URI.
 */
namespace Dalledex.TrayApiClient.v100
{
    public interface IUriQuery
    {
        string GetQuery();
    }
}
