/*
 * Carries a BarCode's drawing settings through a name/value query and back. MakeHttpQueryString
 * reads each listed property by reflection and turns it into an invariant string with that
 * property type's TypeConverter, then adds the clear areas and the two width tables as comma
 * lists, plus the image parameters. Render reads the same names in the same order onto a fresh
 * BarCode, applies the width lists after the properties, sets the response content type and writes
 * the image to the response stream.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Web;

namespace BraraTia.BarCode
{
    /// <summary>
    /// Carries a barcode's settings in a query string and renders the image they describe.
    /// </summary>
    public class BarCodeWeb
    {
        // The BarCode properties that change the picture, each under its own name;
        // the type comes first, as it decides what the data means.
        private static readonly string[] s_properties = {
            "BarCodeType", "Data", "AddOnData", "Caption", "AddOnCaption", "Font", "ForeColor", "BackColor",
            "Orientation", "TextPosition", "AddOnTextPosition", "HorizontalAlignment", "VerticalAlignment",
            "StretchText", "UniBarHeight", "ShowCode39StartStop", "UpcSmallFont", "RetainAspectRatio",
            "PixelAligned", "InvalidDataAction", "LowerTopTextBy", "RaiseBottomTextBy", "InterCharSpace" };

        /// <summary>
        /// Only static members are used, so no instance is ever needed.
        /// </summary>
        private BarCodeWeb()
        {
        }

        /// <summary>
        /// Makes the query string that Render turns back into the image.
        /// </summary>
        public static NameValueCollection MakeHttpQueryString(BarCode barcode, ImageFormat imageFormat,
            int barcodeWidth, int barcodeHeight, bool isBarWidth, bool transparent, string textOnly)
        {
            NameValueCollection query = new NameValueCollection();
            foreach (string name in s_properties)
            {
                PropertyInfo pi = typeof(BarCode).GetProperty(name);
                // A null value adds no entry, so Render leaves that property at the new BarCode's
                // default.
                object value = pi.GetValue(barcode, null);
                if (value != null)
                    query.Add(name, TypeDescriptor.GetConverter(pi.PropertyType).ConvertToInvariantString(value));
            }
            // Collection position i is read under enum value i + 1, and SplitWidths writes back
            // under the same mapping.
            query.Add("ClearAreas", JoinWidths(barcode.ClearAreas.Count, i => barcode.ClearAreas[(BarCodeClearArea)(i + 1)]));
            query.Add("BarTypeWidths", JoinWidths(barcode.BarTypeWidths.Count, i => barcode.BarTypeWidths[i]));
            query.Add("SpaceTypeWidths", JoinWidths(barcode.SpaceTypeWidths.Count, i => barcode.SpaceTypeWidths[i]));
            // Render turns this name back into a format with ImageFormatConverter.
            query.Add("ImageFormat", imageFormat.ToString());
            query.Add("Width", barcodeWidth.ToString());
            query.Add("Height", barcodeHeight.ToString());
            query.Add("IsBarWidth", isBarWidth.ToString());
            query.Add("Transparent", transparent.ToString());
            // Left out when null, so Render passes null through as query["TextOnly"].
            if (textOnly != null)
                query.Add("TextOnly", textOnly);
            return query;
        }

        /// <summary>
        /// Writes the image that the request's query string describes to the response.
        /// </summary>
        public static void Render(HttpRequest request, HttpResponse response)
        {
            NameValueCollection query = request.QueryString;
            BarCode barcode = new BarCode();
            foreach (string name in s_properties)
            {
                // Names absent from the query keep the fresh BarCode's defaults.
                if (query[name] != null)
                {
                    PropertyInfo pi = typeof(BarCode).GetProperty(name);
                    pi.SetValue(barcode, TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(query[name]), null);
                }
            }
            SplitWidths(query["ClearAreas"], (i, width) => barcode.ClearAreas[(BarCodeClearArea)(i + 1)] = width);
            SplitWidths(query["BarTypeWidths"], (i, width) => barcode.BarTypeWidths[i] = width);
            SplitWidths(query["SpaceTypeWidths"], (i, width) => barcode.SpaceTypeWidths[i] = width);

            ImageFormat imageFormat = (ImageFormat)new ImageFormatConverter().ConvertFromInvariantString(query["ImageFormat"]);
            // The content type is set before MakeImage writes to the output stream.
            response.ContentType = BarCode.ImageFormatToMimeType(imageFormat);
            // Width, Height, IsBarWidth and Transparent must be present and well formed, or the
            // Parse calls throw before any image is written.
            barcode.MakeImage(imageFormat, int.Parse(query["Width"]), int.Parse(query["Height"]),
                bool.Parse(query["IsBarWidth"]), bool.Parse(query["Transparent"]), query["TextOnly"], response.OutputStream);
        }

        /// <summary>
        /// E.g. a count of 4 with widths 1, 2, 3 and 4 gives "1,2,3,4".
        /// </summary>
        private static string JoinWidths(int count, Func<int, int> widthAt)
        {
            string[] widths = new string[count];
            for (int i = 0; i < count; i++)
                widths[i] = widthAt(i).ToString();
            return string.Join(",", widths);
        }

        private static void SplitWidths(string list, Action<int, int> setWidthAt)
        {
            // Each entry goes to its own position, so a list longer than the target collection
            // makes its indexer throw IndexOutOfRangeException.
            string[] widths = list.Split(',');
            for (int i = 0; i < widths.Length; i++)
                setWidthAt(i, int.Parse(widths[i]));
        }
    }
}
