/*
 * Runs the example web site as a shared xUnit class fixture and checks its barcode image handler
 * over HTTP. ExampleSite finds a free loopback port, launches the site's start script with that
 * port, polls until the home page answers, and stops the script on disposal. The tests decode the
 * images linked from the home page with zbarimg. They also compare images that the handler builds
 * from BarCodeWeb.MakeHttpQueryString query strings, pixel for pixel, against images drawn locally
 * from the same BarCode with the same size arguments.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using BraraTia.BarCode;
using Xunit;

namespace BraraTia.BarCode.Tests
{
    // The example site, started by its own script on a free loopback port.
    public class ExampleSite : IDisposable
    {
        private readonly Process _start;
        public readonly string Url;

        public ExampleSite()
        {
            // Binding to port 0 lets the operating system pick a free port, which is read back and
            // released for the site to use.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;

            // Walks up from the test binaries to the first directory holding
            // BraraTia.BarCode.csproj, and runs examples/web/start from there.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "BraraTia.BarCode.csproj")))
                root = Path.GetDirectoryName(root);
            ProcessStartInfo psi = new ProcessStartInfo("bash", Path.Combine(root, "examples/web/start"));
            psi.UseShellExecute = false;
            // The script receives the chosen port through the PORT environment variable.
            psi.EnvironmentVariables["PORT"] = port.ToString();
            _start = Process.Start(psi);
            // Polls the home page once a second. A WebException is swallowed only while the
            // three-minute deadline is ahead and the script is still running; otherwise it escapes
            // and the fixture fails.
            for (DateTime end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(1000))
            {
                try
                {
                    Get("/");
                    return;
                }
                catch (WebException) when (DateTime.Now < end && !_start.HasExited)
                {
                }
            }
        }

        public byte[] Get(string path, out string contentType)
        {
            using (WebClient client = new WebClient())
            {
                // With no proxy, loopback requests go straight to the site.
                client.Proxy = null;
                byte[] body = client.DownloadData(Url + path);
                // The Content-Type header is handed back so tests can check which format the
                // handler chose.
                contentType = client.ResponseHeaders["Content-Type"];
                return body;
            }
        }

        public string Get(string path)
        {
            string contentType;
            // Decodes the response body as UTF-8 text.
            return System.Text.Encoding.UTF8.GetString(Get(path, out contentType));
        }

        public void Dispose()
        {
            // Sends SIGTERM to the script through kill, then waits up to ten seconds for it to
            // exit.
            Process.Start("kill", "-TERM " + _start.Id).WaitForExit();
            _start.WaitForExit(10000);
        }
    }

    /// <summary>
    /// IClassFixture gives every test in this class the same ExampleSite, so the site starts only
    /// once.
    /// </summary>
    public class BarCodeWebTests : IClassFixture<ExampleSite>
    {
        private readonly ExampleSite _site;

        public BarCodeWebTests(ExampleSite site)
        {
            _site = site;
        }

        private string Save(byte[] image)
        {
            // Writes the bytes to a fresh temp file so that zbarimg can read them.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllBytes(file, image);
            return file;
        }

        [Fact]
        public void PageImagesComeFromTheHandler()
        {
            // The home page must link exactly three handler images. Each is fetched in page order
            // and checked for its content type and decoded text.
            MatchCollection images = Regex.Matches(_site.Get("/"), "<img src=\"(/bwc/BarCode/BarCode.aspx\\?[^\"]*)\"");
            Assert.Equal(3, images.Count);
            string[] expected = {
                "image/png", "EAN-5:12345\nEAN-13:5901234123457",
                "image/gif", "CODE-128:Hello, World",
                "image/bmp", "CODE-39:BRARATIA" };
            for (int i = 0; i < 3; i++)
            {
                string contentType;
                byte[] image = _site.Get(images[i].Groups[1].Value, out contentType);
                Assert.Equal(expected[2 * i], contentType);
                Assert.Equal(expected[2 * i + 1], Helpers.ZbarFile(Save(image)));
            }
        }

        private static string Query(BarCode barcode, ImageFormat format)
        {
            // Uses module width 2 and height 70, the same arguments as Local, so the server image
            // and the local image are comparable. Values are URL-encoded, and a trailing & is left
            // on the URL.
            var query = BarCodeWeb.MakeHttpQueryString(barcode, format, 2, 70, true, false, null);
            string url = "/bwc/BarCode/BarCode.aspx?";
            foreach (string key in query)
                url += key + "=" + HttpUtility.UrlEncode(query[key]) + "&";
            return url;
        }

        private static Bitmap Local(BarCode barcode)
        {
            MemoryStream ms = new MemoryStream();
            barcode.MakeImage(ImageFormat.Png, 2, 70, true, false, null, ms);
            return new Bitmap(ms);
        }

        /// <summary>
        /// Asserts the size and then each pixel, so a failure shows the first differing colour.
        /// </summary>
        private static void AssertSamePixels(Bitmap expected, Bitmap actual)
        {
            Assert.Equal(expected.Size, actual.Size);
            for (int x = 0; x < expected.Width; x++)
                for (int y = 0; y < expected.Height; y++)
                    Assert.Equal(expected.GetPixel(x, y), actual.GetPixel(x, y));
        }

        [Fact]
        public void SettingsSurviveTheQueryString()
        {
            // Many properties are set away from their defaults, so the query string must carry
            // each of them for the server image to match the local one, in PNG and in TIFF.
            BarCode barcode = new BarCode(BarCodeType.UPCA_2);
            barcode.Data = "03600029145";
            barcode.AddOnData = "12";
            barcode.Caption = "UPC 036000 291452";
            barcode.Font = new Font("Arial", 10, FontStyle.Bold | FontStyle.Italic);
            barcode.ForeColor = Color.Navy;
            barcode.BackColor = Color.LightYellow;
            barcode.TextPosition = BarCodeTextPosition.Above;
            barcode.AddOnTextPosition = BarCodeTextPosition.Below;
            barcode.StretchText = false;
            barcode.UniBarHeight = true;
            barcode.ClearAreas[BarCodeClearArea.Left] = 14;
            barcode.ClearAreas[BarCodeClearArea.Middle] = 12;
            barcode.BarTypeWidths[0] = 2;
            barcode.SpaceTypeWidths[0] = 2;
            barcode.Orientation = BarCodeOrientation.TopFacing;
            string contentType;
            byte[] image = _site.Get(Query(barcode, ImageFormat.Png), out contentType);
            Assert.Equal("image/png", contentType);
            AssertSamePixels(Local(barcode), new Bitmap(new MemoryStream(image)));

            image = _site.Get(Query(barcode, ImageFormat.Tiff), out contentType);
            Assert.Equal("image/tiff", contentType);
            AssertSamePixels(Local(barcode), new Bitmap(new MemoryStream(image)));
        }

        [Fact]
        public void InvalidDataGivesTheInvalidDataImage()
        {
            BarCode barcode = new BarCode(BarCodeType.EAN13);
            barcode.Data = "ABC";
            string contentType;
            byte[] image = _site.Get(Query(barcode, ImageFormat.Png), out contentType);
            Assert.Equal("image/png", contentType);
            // The expected image is the type's valid starting data drawn with "Invalid Data"
            // passed as textOnly, at the same size arguments as the request.
            BarCode valid = new BarCode(BarCodeType.EAN13);
            MemoryStream ms = new MemoryStream();
            valid.MakeImage(ImageFormat.Png, 2, 70, true, false, "Invalid Data", ms);
            AssertSamePixels(new Bitmap(ms), new Bitmap(new MemoryStream(image)));
        }
    }
}
