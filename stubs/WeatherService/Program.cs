// Weather service stand-in (not the public service): a small HTTP server on 127.0.0.1 that answers the current-weather
// request WeatherReport makes, from the readings in readings.csv, as XML in the units asked. The game reaches it as its
// HTTP proxy (http_proxy=http://127.0.0.1:PORT), so the request line carries the service's full address.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class WeatherServer
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        TcpListener listener = Start(port);
        Console.WriteLine("weather stand-in on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Delay(-1).Wait();
    }

    /// <summary>Listens on 127.0.0.1 (port 0 picks a free one) and answers each connection in the background.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string[] parts = requestLine.Split(' ');
            string target = parts.Length > 1 ? parts[1] : "/";
            Uri uri = new Uri(target.StartsWith("http://") ? target : "http://127.0.0.1" + target);
            int status;
            string body = Answer(uri, out status);
            byte[] content = Encoding.UTF8.GetBytes(body);
            string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: application/xml; charset=utf-8\r\n"
                + "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
        }
    }

    static string Answer(Uri uri, out int status)
    {
        // Any API key in the query goes unchecked here, while the public service refuses a request
        // without a valid one.
        var query = uri.Query.TrimStart('?').Split('&').Where(p => p.Contains('='))
            .ToDictionary(p => Uri.UnescapeDataString(p.Split('=')[0]), p => Uri.UnescapeDataString(p.Split('=')[1].Replace('+', ' ')));
        // Only the city before any comma is looked up, so a country code in the query is ignored;
        // the public service uses it to choose among cities of the same name.
        string city = query.ContainsKey("q") ? query["q"].Split(',')[0] : "";
        string units = query.ContainsKey("units") ? query["units"] : "standard";
        string[] row = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "readings.csv")).Skip(1)
            .Select(l => l.Split(',')).FirstOrDefault(r => string.Equals(r[0], city, StringComparison.OrdinalIgnoreCase));
        if (row == null || !uri.AbsolutePath.EndsWith("/weather"))
        {
            status = 404;
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<error><cod>404</cod><message>city not found</message></error>";
        }
        status = 200;
        double celsius = double.Parse(row[2], CultureInfo.InvariantCulture), wind = double.Parse(row[5], CultureInfo.InvariantCulture);
        string unit = units == "metric" ? "celsius" : units == "imperial" ? "fahrenheit" : "kelvin";
        double temperature = units == "metric" ? celsius : units == "imperial" ? celsius * 9 / 5 + 32 : celsius + 273.15;
        string windUnit = units == "imperial" ? "mph" : "m/s";
        if (units == "imperial") wind *= 2.23694;
        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<current>\n"
            + "  <city name=\"" + row[0] + "\"><country>" + row[1] + "</country></city>\n"
            + "  <temperature value=\"" + temperature.ToString("0.##", CultureInfo.InvariantCulture) + "\" unit=\"" + unit + "\"/>\n"
            + "  <humidity value=\"" + row[3] + "\" unit=\"%\"/>\n"
            + "  <pressure value=\"" + row[4] + "\" unit=\"hPa\"/>\n"
            + "  <wind speed=\"" + wind.ToString("0.##", CultureInfo.InvariantCulture) + "\" unit=\"" + windUnit + "\"/>\n"
            + "  <weather value=\"" + row[6] + "\"/>\n</current>";
    }
}
