using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Play;

public class WeatherTests
{
    [Fact]
    public async System.Threading.Tasks.Task WeatherReportPrintsLondonInCelsiusFromTheStandIn()
    {
        // Port 0 leaves the choice of port to the system; the port actually bound is read back
        // below.
        TcpListener server = WeatherServer.Start(0);
        string proxy = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
        try
        {
            Start(seconds: 0.1f, proxy: proxy);
            Assert.Contains(Host.Printed, l => l.Contains("<city name=\"London\">") && l.Contains("unit=\"celsius\""));
            HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) });
            HttpResponseMessage unknown = await client.GetAsync("http://api.openweathermap.org/data/2.5/weather?q=Atlantis&mode=xml&units=metric");
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Contains("city not found", await unknown.Content.ReadAsStringAsync());
        }
        finally
        {
            // Runs even when an assertion fails, so the listener is always stopped.
            server.Stop();
        }
    }
}
