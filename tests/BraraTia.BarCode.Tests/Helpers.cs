/*
 * Connects BarCode output to the external zbarimg decoder and to plain text for assertions. Zbar
 * renders a BarCode to a temporary PNG and hands it to ZbarFile, which runs zbarimg with two- and
 * five-digit add-ons enabled and returns its normalized output. Elements turns enumerated bars
 * into a string of module widths.
 */
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using BraraTia.BarCode;

namespace BraraTia.BarCode.Tests
{
    internal static class Helpers
    {
        // What zbarimg reads from a PNG of the barcode, one "TYPE:data" a line (add-ons enabled).
        public static string Zbar(BarCode barcode, string options = "")
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            // Renders at 2 pixels per module and 80 pixels high.
            barcode.SaveImage(ImageFormat.Png, 2, 80, true, false, null, file);
            return ZbarFile(file, options);
        }

        public static string ZbarFile(string file, string options = "")
        {
            ProcessStartInfo psi = new ProcessStartInfo("zbarimg", "-q -Sean2.enable -Sean5.enable " + options + " " + file);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                // Standard error is read and discarded, so zbarimg's messages never reach the
                // result.
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                // Trimming and dropping carriage returns leaves one "TYPE:data" per line, joined
                // by \n, or an empty string when nothing decodes.
                return output.Trim().Replace("\r", "");
            }
        }

        // The element widths in modules, bars and spaces alternating from the first bar, e.g. "2 1 1 2".
        public static string Elements(BarCode barcode)
        {
            StringBuilder sb = new StringBuilder();
            int end = -1;
            BarEnumerator bars = barcode.EnumerateBars(1);
            while (bars.MoveNext())
            {
                Bar bar = (Bar)bars.Current;
                // From the second bar on, the gap since the previous bar's end is written first,
                // so bars and spaces alternate. For example, a bar at 0 of width 2 followed by a
                // bar at 3 of width 1 gives "2 1 1".
                if (end >= 0)
                    sb.Append(bar.X - end).Append(' ');
                sb.Append(bar.Width).Append(' ');
                end = bar.X + bar.Width;
            }
            return sb.ToString().Trim();
        }
    }
}
