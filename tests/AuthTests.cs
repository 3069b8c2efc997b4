using System;
using Dalledex.TrayApiClient.v100;
using Dalledex.TrayApiClient.v100VBA;
using Xunit;

namespace Dalledex.TrayApiClient.Tests
{
    public class AuthTests
    {
        [Fact]
        public void GerarGetsATokenPairThatTheStoreAccepts()
        {
            using (var standIn = new StandIn())
            {
                var auth = new Auth();
                auth.Initialize(standIn.BaseAddress);
                var tokens = auth.Gerar(StandIn.Key, StandIn.Secret, StandIn.Code);

                Assert.Equal(200, tokens.Code);
                Assert.Equal(77, tokens.StoreId);
                Assert.NotEmpty(tokens.RefreshToken);
                // This passes only if the expiry text in the answer is read as a time later than
                // now.
                Assert.True(tokens.DateExpirationAccessToken > DateTime.Now);
                var orders = new Orders();
                orders.Initialize(standIn.BaseAddress, tokens.AccessToken);
                Assert.Equal(3, orders.TodosPedidosML(1).TotalOrdersInPage);
            }
        }

        [Fact]
        public void AtualizarGetsANewAccessTokenFromTheRefreshToken()
        {
            using (var standIn = new StandIn())
            {
                var auth = new Auth();
                auth.Initialize(standIn.BaseAddress);
                var first = auth.Gerar(StandIn.Key, StandIn.Secret, StandIn.Code);
                var second = auth.Atualizar(first.RefreshToken);

                Assert.Equal(200, second.Code);
                // The refresh gives a different access token, and the listing below shows that the
                // new one is accepted.
                Assert.NotEqual(first.AccessToken, second.AccessToken);
                var orders = new Orders();
                orders.Initialize(standIn.BaseAddress, second.AccessToken);
                Assert.Equal(3, orders.TodosPedidosML(1).TotalOrdersInPage);
            }
        }

        [Fact]
        public void RefusedCredentialsAndUninitializedCallsAreReported()
        {
            using (var standIn = new StandIn())
            {
                var auth = new Auth();
                // Before Initialize, Gerar throws a plain Exception with this message and sets
                // ErrorCode to E_EXCEPTION instead of an HTTP status.
                var notInitialized = Assert.Throws<Exception>(() => auth.Gerar(StandIn.Key, StandIn.Secret, StandIn.Code));
                Assert.Equal("Cliente não inicializado.", notInitialized.Message);
                Assert.Equal(Auth.E_EXCEPTION, auth.ErrorCode);
                // An empty base address is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => auth.Initialize(""));

                auth.Initialize(standIn.BaseAddress);
                // A wrong code gives 401. The exception's Message is copied into ErrorMessage, and
                // Content keeps the answer's body, whose message starts with "Credenciais".
                var wrongCode = Assert.Throws<UnexpectedHttpStatusException>(() => auth.Gerar(StandIn.Key, StandIn.Secret, "wrong"));
                Assert.Equal(401, auth.ErrorCode);
                Assert.Equal(wrongCode.Message, auth.ErrorMessage);
                Assert.Contains("Credenciais", wrongCode.Content);

                Assert.Throws<UnexpectedHttpStatusException>(() => auth.Atualizar("unknown"));
                Assert.Equal(401, auth.ErrorCode);
                // For the refused refresh, ErrorMessage is "Unauthorized", the standard reason
                // phrase for status 401.
                Assert.Equal("Unauthorized", auth.ErrorMessage);
            }
        }
    }
}
