// Plays a macro's part: creates the v100VBA classes as a macro does, gets a token, lists the
// orders to send and marks the first one as sent.
// Usage: dotnet run --project example -- <base address> <consumer key> <consumer secret> <code>
using System;
using Dalledex.TrayApiClient.v100VBA;

var baseAddress = args[0];

var auth = new Auth();
auth.Initialize(baseAddress);
var tokens = auth.Gerar(args[1], args[2], args[3]);

var orders = new Orders();
orders.Initialize(baseAddress, tokens.AccessToken);
var toSend = orders.TodosPedidosML(1);
for (int i = 0; i < toSend.TotalOrdersInPage; i++)
{
    var order = toSend.GetOrderByIndex(i);
    Console.WriteLine($"{order.Id} {order.Status}");
}

if (toSend.TotalOrdersInPage > 0)
{
    var answer = orders.ChangeStatusEnviado(toSend.GetOrderByIndex(0).Id);
    Console.WriteLine($"{answer.Code} {answer.Message}");
}
