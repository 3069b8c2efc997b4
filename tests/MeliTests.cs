using Dalledex.TrayApiClient.v100;
using Dalledex.TrayApiClient.v100VBA;
using Xunit;

namespace Dalledex.TrayApiClient.Tests
{
    public class MeliTests
    {
        [Fact]
        public void GetLabelGetsThePrintUrlOfAnOrdersLabel()
        {
            using (var standIn = new StandIn())
            {
                var meli = new Meli();
                meli.Initialize(standIn.BaseAddress, standIn.Token());

                var label = meli.GetLabel("1001");
                Assert.Equal(200, label.Code);
                Assert.StartsWith(standIn.BaseAddress, label.PrintUrl);
                // GetLabel asks for the pdf type by default, and the order id goes in the orders
                // query.
                Assert.Contains("pdf?orders=1001", label.PrintUrl);
                // An unknown order id makes GetLabel throw, and the 404 stays in ErrorCode.
                Assert.Throws<UnexpectedHttpStatusException>(() => meli.GetLabel("9999"));
                Assert.Equal(404, meli.ErrorCode);
            }
        }
    }
}
