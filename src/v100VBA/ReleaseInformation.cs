/*
 * Reports the library's version string to COM callers through a read-only property.
 */
using System.Runtime.InteropServices;

namespace Dalledex.TrayApiClient.v100VBA
{
    [ProgId("ZaltaroTrayApiClient.ReleaseInformation")]
    public class ReleaseInformation
    {
        public string Version { get => "1.0.26"; }
    }
}
