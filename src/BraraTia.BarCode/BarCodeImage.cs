/*
 * Wraps a BarCode object in an ASP.NET Image web control, so a page can place a barcode with
 * markup and properties. Most properties and methods forward straight to the private _barcode
 * instance. Image width, height, bar width, output format and transparency are kept in fields on
 * the control instead. When the control renders, Render asks MakeFullImageUrl for the img src.
 * That method resolves ImageUrl and appends a query string that BarCodeWeb.MakeHttpQueryString
 * builds from _barcode plus those local fields, first copying the web FontInfo back onto
 * _barcode.Font.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.ComponentModel;

using System.Drawing;
using System.Drawing.Imaging;

namespace BraraTia.BarCode
{
    /// <summary>
    /// Designer metadata: the toolbox inserts a tag in the ToolboxData shape, with the page's tag
    /// prefix in place of {0}, and Data is the property the designer selects first.
    /// </summary>
    [
        ToolboxData("<{0}:BarCodeImage runat=server></{0}:BarCodeImage>"),
            DefaultProperty("Data")
    ]
    public class BarCodeImage/*<%/catDoc=<doc><desc>/%>*/ : System.Web.UI.WebControls.Image/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
    {
        /// <summary>
        /// Creates the backing BarCode first, because the following lines read its font, colors and
        /// collections. It then mirrors those onto the control's base properties and sets the
        /// control-only defaults. With these defaults _barWidth is 1, so generated URLs use
        /// bar-width mode and _barcodeWidth (0) is ignored until BarWidth is set to 0 or less.
        /// </summary>
        public BarCodeImage/*<%/catDoc=<doc><desc>/%>*/()/*<%/catDoc=</desc><remarks/><param name="e"/><seealso/></doc>/%>*/
        {
            // setup dummy barcode
            _barcode = new BarCode();
            // Seeds the control's FontInfo from the barcode's System.Drawing font, so the designer
            // shows the font the barcode would use; MakeImageUrlParams does the reverse copy.
            SetFontInfoFromFont(Font, _barcode.Font);
            // Writes through base, which bypasses the BackColor/ForeColor overrides below; those
            // overrides read from _barcode, and this keeps the base style values equal to it from
            // the start.
            base.BackColor = _barcode.BackColor;
            base.ForeColor = _barcode.ForeColor;

            // App-relative path; MakeImageUrlBase resolves the leading ~ against the application
            // root each time a URL is built.
            ImageUrl = "~/bwc/BarCode/BarCode.aspx";
            _imageFormat = ImageFormat.Gif;
            _barWidth = 1;
            _barcodeWidth = 0;
            // Default target height sent in the query string when BarCodeHeight is never set.
            _barcodeHeight = 40;
            _transparent = false;

            // expose collections
            ClearAreas = _barcode.ClearAreas;
            // These are readonly fields, so they are bound once here from _barcode and can't be
            // pointed elsewhere later; adding clear areas or stripe widths goes through them.
            BarTypeWidths = _barcode.BarTypeWidths;
            SpaceTypeWidths = _barcode.SpaceTypeWidths;
        }

        /// <summary>
        /// Only defers to the base control; nothing is called on _barcode here.
        /// </summary>
        public override void/*<%/catDoc=<doc><desc>/%>*/ Dispose()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            base.Dispose();
        }

        /// <summary>
        /// Draws onto a caller-supplied Graphics with the barcode's current properties, skipping
        /// the URL path. The control-only BarWidth, BarCodeWidth, BarCodeHeight, ImageFormat and
        /// Transparent values are not passed; rect gives placement and size.
        /// </summary>
        [
            Description("Draws the barcode to a Graphics object.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ Draw(
            Graphics/*<%/catDoc=</desc><remarks/><param name="g">The Graphics object to draw to.</param><seealso/></doc>/%>*/g,
            RectangleF/*<%/catDoc=</desc><remarks/><param name="rectangle">A rectangle specifying where and how large to draw the barcode image.</param><seealso/></doc>/%>*/ rect,
            BarCodeDrawFlags/*<%/catDoc=</desc><remarks/><param name="flags">The type(s) of parts to draw.</param><seealso/></doc>/%>*/ extraFlags, string/*<%/catDoc=</desc><remarks/><param name="textOnlyString">The string to draw in a \"TextOnly\" barcode.</param><seealso/></doc>/%>*/ textOnlyString)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            // Font changes made through the control's Font reach _barcode only after
            // MakeImageUrlParams has run, so a Draw call before any render uses the font set in
            // the constructor.
            _barcode.Draw(g, rect, extraFlags, textOnlyString);
        }
        /// <summary>
        /// Same as the overload above, with an explicit unit and scale for the target surface.
        /// </summary>
        [
            Description("Draws the barcode to a Graphics object.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ Draw(
            Graphics/*<%/catDoc=</desc><remarks/><param name="g">The Graphics object to draw to.</param><seealso/></doc>/%>*/g,
            RectangleF/*<%/catDoc=</desc><remarks/><param name="rectangle">A rectangle specifying where and how large to draw the barcode image.</param><seealso/></doc>/%>*/ rect,
            GraphicsUnit/*<%/catDoc=</desc><remarks/><param name="unit">The graphics unit to use.</param><seealso/></doc>/%>*/ unit, float/*<%/catDoc=</desc><remarks/><param name="scale">A scale to apply to font sizes, bar widths, etc.</param><seealso/></doc>/%>*/ scale,
            BarCodeDrawFlags/*<%/catDoc=</desc><remarks/><param name="flags">The type(s) of parts to draw.</param><seealso/></doc>/%>*/ extraFlags, string/*<%/catDoc=</desc><remarks/><param name="textOnlyString">The string to draw in a \"TextOnly\" barcode.</param><seealso/></doc>/%>*/ textOnlyString)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.Draw(g, rect, unit, scale, extraFlags, textOnlyString);
        }
        /// <summary>
        /// Overload where orientation, font, colors and flags are supplied as arguments for this
        /// call instead of being read from the control's properties.
        /// </summary>
        [
            Description("Draws the barcode to a Graphics object.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ Draw(
            Graphics/*<%/catDoc=</desc><remarks/><param name="g">The Graphics object to draw to.</param><seealso/></doc>/%>*/g,
            RectangleF/*<%/catDoc=</desc><remarks/><param name="rectangle">A rectangle specifying where and how large to draw the barcode image.</param><seealso/></doc>/%>*/ rect,
            GraphicsUnit/*<%/catDoc=</desc><remarks/><param name="unit">The graphics unit to use.</param><seealso/></doc>/%>*/ unit, float/*<%/catDoc=</desc><remarks/><param name="scale">A scale to apply to font sizes, bar widths, etc.</param><seealso/></doc>/%>*/ scale,
            BarCodeOrientation/*<%/catDoc=</desc><remarks/><param name="orientation">The orientation to render the barcode in.</param><seealso/></doc>/%>*/ orientation, Font/*<%/catDoc=</desc><remarks/><param name="font">The font to use to draw all text (except for an add-on caption).</param><seealso/></doc>/%>*/ font,
            Color/*<%/catDoc=</desc><remarks/><param name="colorFore">The foreground color to use.</param><seealso/></doc>/%>*/ clrFore, Color/*<%/catDoc=</desc><remarks/><param name="colorBack">The background color to use.</param><seealso/></doc>/%>*/ clrBack,
            BarCodeDrawFlags/*<%/catDoc=</desc><remarks/><param name="flags">The type(s) of parts to draw.</param><seealso/></doc>/%>*/ flags, string/*<%/catDoc=</desc><remarks/><param name="textOnlyString">The string to draw in a \"TextOnly\" barcode.</param><seealso/></doc>/%>*/ textOnlyString)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.Draw(g, rect, unit, scale, orientation, font, clrFore, clrBack, flags, textOnlyString);
        }

        /// <summary>
        /// Static pass-through, callable without a control instance, for example to fill a list of
        /// barcode types.
        /// </summary>
        [
            Description("Returns an enumerator to enumerate the supported barcode types/symbologies.")
        ]
        public static BarCodeTypeEnumerator/*<%/catDoc=<doc><desc>/%>*/ EnumerateBarCodeTypes()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return BarCode.EnumerateBarCodeTypes();
        }

        /// <summary>
        /// moduleWidth goes straight to _barcode; the control's own _barWidth field is not
        /// consulted here.
        /// </summary>
        [
            Description("Returns an enumerator to enumerate the bars in the barcode image.")
        ]
        public BarEnumerator/*<%/catDoc=<doc><desc>/%>*/ EnumerateBars(int/*<%/catDoc=</desc><remarks/><param name="moduleWidth">The width of a single module in barcode units.  0 defaults to a width of BarWidth.</param><seealso/></doc>/%>*/ moduleWidth)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            return _barcode.EnumerateBars(moduleWidth);
        }

        /// <summary>
        /// Converts the web FontInfo into a System.Drawing Font measured in points. The size comes
        /// from the FontInfo only when it is an explicit point value. For example, "12pt" gives 12,
        /// while "16px", a named size such as Large, or an unset size all fall back to
        /// defaultSizeInPoints.
        /// </summary>
        private static Font/*<%/catDoc=<doc><desc>/%>*/ FontFromFontInfo(
            FontInfo/*<%/catDoc=</desc><remarks/><param name="fontInfo">The fontInfo to convert.</param><seealso/></doc>/%>*/ fontInfo, float/*<%/catDoc=</desc><remarks>If the supplied FontInfo was created using points, that is used within the final font.</remarks><param name="defaultSizeInPoints">The default size in points, if the FontInfo wasn\'t defined in points.</param><seealso/></doc>/%>*/ defaultSizeInPoints)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            FontUnit fontUnit = fontInfo.Size;
            float sizeInPoints = defaultSizeInPoints;

            // Both checks are needed: named sizes have a FontSize other than AsUnit, and a Unit in
            // pixels, ems or percent can't be turned into points here without a device to measure
            // against.
            if (fontUnit.Unit.Type == UnitType.Point)
            {
                if (fontUnit.Type == FontSize.AsUnit)
                {
                    sizeInPoints = (float)fontUnit.Unit.Value;
                }
            }

            // Builds the style by OR-ing flags, so Bold plus Italic gives Bold|Italic;
            // FontInfo.Overline has no System.Drawing FontStyle counterpart and is not read.
            FontStyle fs = FontStyle.Regular;

            if (fontInfo.Bold)
            {
                fs |= FontStyle.Bold;
            }
            if (fontInfo.Italic)
            {
                fs |= FontStyle.Italic;
            }
            if (fontInfo.Underline)
            {
                fs |= FontStyle.Underline;
            }
            if (fontInfo.Strikeout)
            {
                fs |= FontStyle.Strikeout;
            }

            if (fs == 0)
            {
                fs = FontStyle.Regular;
            }

            // A new Font is created on each call and handed to the caller, which then owns it.
            Font font = new Font(fontInfo.Name, sizeInPoints, fs, GraphicsUnit.Point);

            return font;
        }

        /// <summary>
        /// The char[] Get and Set methods are counterparts of the string properties further down,
        /// and each forwards to the matching member of _barcode.
        /// </summary>
        [
            Description("Gets the actual add-on barcode data corresponding to the add-on barcode image.")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetActualAddOnData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetActualAddOnData();
        }

        [
            Description("Gets the actual data corresponding to the barcode image.")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetActualData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetActualData();
        }

        [
            Description("Gets the add-on barcode caption")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetAddOnCaption()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetAddOnCaption();
        }

        [
            Description("Gets the add-on barcode data.")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetAddOnData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetAddOnData();
        }

        /// <summary>
        /// Static helpers that need only a BarCodeType forward to BarCode's statics, so a type can
        /// be queried before a control is configured with it.
        /// </summary>
        [
            Description("Gets the barcode characteristics given a barcode type.")
        ]
        public static BarCodeCharacteristics/*<%/catDoc=<doc><desc>/%>*/ GetBarCodeCharacteristics(BarCodeType/*<%/catDoc=</desc><remarks/><param name="barcodeType">The type of barcode to get the characteristics of.</param><seealso/></doc>/%>*/ barcodeType)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            return BarCode.GetBarCodeCharacteristics(barcodeType);
        }

        [
            Description("Gets the default draw flags given a barcode type.")
        ]
        public static BarCodeDrawFlags/*<%/catDoc=<doc><desc>/%>*/ GetBarCodeDefaultDrawFlags(BarCodeType/*<%/catDoc=</desc><remarks/><param name="barcodeType">The barcode type to get the default draw flags of.</param><seealso/></doc>/%>*/ barcodeType)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            return BarCode.GetBarCodeDefaultDrawFlags(barcodeType);
        }

        [
            Description("Gets the default draw flags mask given a barcode type.")
        ]
        public static BarCodeDrawFlags/*<%/catDoc=<doc><desc>/%>*/ GetBarCodeDrawFlagsMask(BarCodeType/*<%/catDoc=</desc><remarks/><param name="barcodeType">The barcode type to get the default draw flags mask of.</param><seealso/></doc>/%>*/ barcodeType)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            return BarCode.GetBarCodeDrawFlagsMask(barcodeType);
        }

        [
            Description("Gets the barcode caption")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetCaption()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetCaption();
        }

        [
            Description("Gets the check character(s) of the barcode data.")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetCheckChars()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetCheckChars();
        }

        [
            Description("Gets the barcode data.")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetData();
        }

        [
            Description("Gets the default barcode caption.")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetDefaultCaption()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetDefaultCaption();
        }

        [
            Description("Gets the full barcode data including any check character(s).")
        ]
        public char[]/*<%/catDoc=<doc><desc>/%>*/ GetFullData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return _barcode.GetFullData();
        }

        /// <summary>
        /// Static pass-through, handy for giving a response a content type that matches the
        /// ImageFormat property.
        /// </summary>
        [
            Description("Converts an image format to a MIME type.")
        ]
        public static string/*<%/catDoc=<doc><desc>/%>*/ ImageFormatToMimeType(ImageFormat/*<%/catDoc=</desc><remarks/><param name="format">The format to convert to a MIME type.</param><seealso/></doc>/%>*/ format)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            return BarCode.ImageFormatToMimeType(format);
        }

        /// <summary>
        /// Joins the resolved base URL and the parameter string, adding '?' only when there are
        /// parameters: "base?params" normally, or the bare base path when the collection is empty.
        /// Because it calls MakeImageUrlParams, it also rewrites _barcode.Font.
        /// </summary>
        [
            Browsable(false),
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ MakeFullImageUrl()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            string urlBase = MakeImageUrlBase();
            string urlParams = MakeImageUrlParams();

            // Compares against "" because MakeImageUrlParams returns an empty StringBuilder
            // result, not null, when no pairs exist.
            if (urlParams != "")
            {
                return urlBase + "?" + urlParams;
            }

            return urlBase;
        }

        /// <summary>
        /// Every rendering choice comes in as an argument, so the control's stored BarCodeWidth,
        /// BarWidth, BarCodeHeight, ImageFormat and Transparent are not used. Pass them in
        /// explicitly to get the same image Render would request.
        /// </summary>
        [
            Description("Generates a barcode image and writes it to an output stream.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ MakeImage(
            ImageFormat/*<%/catDoc=</desc><remarks/><param name="imageType">An ImageFormat object specifying the image format like Bmp, Gif or Png.</param><seealso/></doc>/%>*/ imageType,
            int/*<%/catDoc=</desc><remarks/><param name="barcodeWidth">The target width of the barcode.</param><seealso/></doc>/%>*/ barcodeWidth, int/*<%/catDoc=</desc><remarks/><param name="barcodeHeight">The target height of the barcode image.</param><seealso/></doc>/%>*/ barcodeHeight,
            bool/*<%/catDoc=</desc><remarks/><param name="isBarWidth">true if barcodeWidth is actually the non-zero BarWidth that should be used instead.</param><seealso/></doc>/%>*/ isBarWidth, bool/*<%/catDoc=</desc><remarks/><param name="transparent">true if the barcode image is to be transparent.</param><seealso/></doc>/%>*/ transparent, string/*<%/catDoc=</desc><remarks/><param name="textOnly">The string to draw in a \"TextOnly\" barcode.</param><seealso/></doc>/%>*/ textOnly,
            Stream/*<%/catDoc=</desc><remarks/><param name="os">The output stream to write the generated image to.</param><seealso/></doc>/%>*/ os)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.MakeImage(imageType, barcodeWidth, barcodeHeight, isBarWidth, transparent, textOnly, os);
        }

        /// <summary>
        /// ResolveUrl turns the app-relative ImageUrl into a path usable from the page, e.g.
        /// "~/bwc/BarCode/BarCode.aspx" becomes "/app/bwc/BarCode/BarCode.aspx" under an
        /// application rooted at /app.
        /// </summary>
        [
            Browsable(false),
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ MakeImageUrlBase()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            return this.ResolveUrl(ImageUrl);
        }

        /// <summary>
        /// Builds the query string describing the current barcode. The width sent is picked in a
        /// fixed order: a positive BarWidth wins and sets isBarWidth; otherwise BarCodeWidth is
        /// used; any value still not positive becomes 1. BarCodeHeight is sent unchanged, even if
        /// zero or negative.
        /// </summary>
        [
            Browsable(false),
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ MakeImageUrlParams()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            int i;

            int barcodeWidth, barcodeHeight;
            bool isBarWidth = false;

            barcodeWidth = BarCodeWidth;
            barcodeHeight = BarCodeHeight;

            // Example: BarWidth 2 and BarCodeWidth 300 send width 2 with isBarWidth true; BarWidth
            // 0 and BarCodeWidth 300 send 300 with isBarWidth false.
            if (_barWidth > 0)
            {
                barcodeWidth = _barWidth;
                isBarWidth = true;
            }

            // A non-positive value gets here only when BarWidth and BarCodeWidth are both 0 or
            // less; for example, both 0 sends width 1 with isBarWidth false.
            if (barcodeWidth <= 0)
            {
                // BarWidth (if > 0) always takes precedence.
                barcodeWidth = 1;
            }

            // Side effect: on every call this replaces the barcode's font with one built from the
            // control's FontInfo, using 9 points when that FontInfo has no explicit point size, so
            // later calls on _barcode use the font the URL describes.
            _barcode.Font = FontFromFontInfo(Font, 9);

            // Passes the control-only values (format, the width chosen above, height and
            // transparency) next to _barcode, since those are not stored on the BarCode object.
            NameValueCollection parms =
                BarCodeWeb.MakeHttpQueryString(
                    _barcode,
                    _imageFormat,
                    barcodeWidth,
                    barcodeHeight,
                    isBarWidth,
                    _transparent,
                    null);

            System.Text.StringBuilder url = new System.Text.StringBuilder();

            // Joins pairs as key=value separated by '&', with no leading separator; an empty
            // collection yields "", which MakeFullImageUrl checks for.
            for (i = 0; i < parms.Count; i++)
            {
                if (i != 0)
                    url.Append("&");
                url.Append(parms.GetKey(i));
                url.Append("=");
                // Only values are URL-encoded; keys are appended as they are, so they must already
                // be URL-safe.
                url.Append(HttpUtility.UrlEncode(parms.Get(i)));
            }
     
            return url.ToString();
        }

        /// <summary>
        /// Called by the state-changing setters and Set methods; its body is empty, so those calls
        /// have no effect.
        /// </summary>
        private void/*<%/catDoc=<doc><desc>/%>*/ OnPropertyChanged()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            // Nothing to do.
        }

        /// <summary>
        /// Writes one img element itself instead of using Image's rendering, so only the attributes
        /// added here reach the output: style, width, height, alt, align and a src built from the
        /// barcode state.
        /// </summary>
        protected override void/*<%/catDoc=<doc><desc>/%>*/ Render(
            HtmlTextWriter/*<%/catDoc=</desc><remarks/><param name="output">The output stream to write HTML to.</param><seealso/></doc>/%>*/ output)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            // copied from Image

            CssStyleCollection styles = Style;
            // Style and alt are HTML-encoded by the writer (third argument true); width, height
            // and src are written without encoding.
            if (styles != null && styles.Count > 0)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Style, styles.ToString(), true);
            }
            // Width and Height only size the img element in the browser; they are separate from
            // BarCodeWidth/BarCodeHeight, which size the generated image.
            if (Width != Unit.Empty)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString(), false);
            }
            if (Height != Unit.Empty)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString(), false);
            }
            // A null or empty AlternateText leaves the alt attribute out entirely.
            if ((AlternateText != null) && (AlternateText != String.Empty))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Alt, AlternateText, true);
            }
            // NotSet omits the attribute; any other value is written as its enum name.
            if (ImageAlign != System.Web.UI.WebControls.ImageAlign.NotSet)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Align, ImageAlign.ToString());
            }
            // Building the URL during render means each render reflects the current property
            // values, and it also refreshes _barcode.Font as a side effect.
            output.AddAttribute(HtmlTextWriterAttribute.Src, MakeFullImageUrl(), false);
            output.RenderBeginTag(HtmlTextWriterTag.Img);
            output.RenderEndTag();
        }

        /// <summary>
        /// Like MakeImage but writes to the file at pathFile; the control's stored size, format and
        /// transparency are not used.
        /// </summary>
        [
            Description("Generates a barcode image and saves it to a file.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ SaveImage(
            ImageFormat/*<%/catDoc=</desc><remarks/><param name="imageType">An ImageFormat object specifying the image format like Bmp, Gif or Png.</param><seealso/></doc>/%>*/ imageType,
            int/*<%/catDoc=</desc><remarks/><param name="barcodeWidth">The target width of the barcode image.</param><seealso/></doc>/%>*/ barcodeWidth, int/*<%/catDoc=</desc><remarks/><param name="barcodeHeight">The target height of the barcode image.</param><seealso/></doc>/%>*/ barcodeHeight,
            bool/*<%/catDoc=</desc><remarks/><param name="isBarWidth">true if barcodeWidth is actually the non-zero BarWidth that should be used instead.</param><seealso/></doc>/%>*/ isBarWidth, bool/*<%/catDoc=</desc><remarks/><param name="transparent">true if the barcode is to be transparent.</param><seealso/></doc>/%>*/ transparent, string/*<%/catDoc=</desc><remarks/><param name="textOnly">The string to draw in a \"TextOnly\" barcode.</param><seealso/></doc>/%>*/ textOnly,
            string/*<%/catDoc=</desc><remarks/><param name="pathFile">The path + filename to save the barcode generated image to.</param><seealso/></doc>/%>*/ pathFile)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.SaveImage(imageType, barcodeWidth, barcodeHeight, isBarWidth, transparent, textOnly, pathFile);
        }

        /// <summary>
        /// Each of these Set methods forwards to _barcode and then calls OnPropertyChanged, so
        /// logic added to that hook would run after every one of them.
        /// </summary>
        [
            Description("Sets the add-on barcode caption")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ SetAddOnCaption(char[]/*<%/catDoc=</desc><remarks/><param name="caption">An array of characters containing the add-on caption.</param><seealso/></doc>/%>*/ caption)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.SetAddOnCaption(caption);
            OnPropertyChanged();
        }

        [
            Description("Sets the add-on barcode data.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ SetAddOnData(char[]/*<%/catDoc=</desc><remarks/><param name="data">An array of characters containing the add-on data.</param><seealso/></doc>/%>*/ data)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.SetAddOnData(data);
            OnPropertyChanged();
        }

        [
            Description("Sets the barcode caption")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ SetCaption(char[]/*<%/catDoc=</desc><remarks/><param name="caption">An array of characters containing the caption.</param><seealso/></doc>/%>*/ caption)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.SetCaption(caption);
            OnPropertyChanged();
        }

        [
            Description("Sets the barcode data.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ SetData(char[]/*<%/catDoc=</desc><remarks/><param name="data">An array of characters containing the data.</param><seealso/></doc>/%>*/ data)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.SetData(data);
            OnPropertyChanged();
        }

        /// <summary>
        /// Copies a System.Drawing Font into a web FontInfo, the inverse of FontFromFontInfo. The
        /// size is always stored as a point unit, which is exactly the form FontFromFontInfo
        /// accepts, so a round trip keeps it: 9pt comes back as 9, not the default.
        /// </summary>
        private static void/*<%/catDoc=<doc><desc>/%>*/ SetFontInfoFromFont(
            FontInfo/*<%/catDoc=</desc><remarks/><param name="fontInfo">The FontInfo object to set.</param><seealso/></doc>/%>*/ fontInfo, Font/*<%/catDoc=</desc><remarks/><param name="font">The Font object to get the caption font information from.</param><seealso/></doc>/%>*/ font)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            fontInfo.Name = font.Name;
            // Cleared because System.Drawing fonts carry no overline and FontFromFontInfo does not
            // read it.
            fontInfo.Overline = false;
            fontInfo.Underline = font.Underline;
            fontInfo.Italic = font.Italic;
            fontInfo.Bold = font.Bold;
            fontInfo.Strikeout = font.Strikeout;
            // SizeInPoints converts from whatever unit the font was created in, so a font built in
            // pixels is stored here as its point equivalent.
            fontInfo.Size = new FontUnit(new Unit(font.SizeInPoints, UnitType.Point));
        }

        /// <summary>
        /// Only the barcode's own properties follow the flags; the control-only fields such as
        /// BarWidth and ImageFormat are untouched.
        /// </summary>
        [
            Description("Sets the barcode properties based on the given draw flags.")
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ SetPropertiesFromDrawFlags(BarCodeDrawFlags/*<%/catDoc=</desc><remarks/><param name="flags">The draw flags to set the barcode properties from.</param><seealso/></doc>/%>*/ flags)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            _barcode.SetPropertiesFromDrawFlags(flags);
            OnPropertyChanged();
        }

        /// <summary>
        /// Static pass-through to BarCode.SpecialProcess, hidden from IntelliSense by
        /// EditorBrowsable(Never).
        /// </summary>
        [
            Description("Do special processing."),
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public static string/*<%/catDoc=<doc><desc>/%>*/ SpecialProcess(string/*<%/catDoc=</desc><remarks/><param name="special">The special string to process.</param><seealso/></doc>/%>*/ special)/*<%/catDoc=</desc><remarks/><returns/><seealso/></doc>/%>*/
        {
            return BarCode.SpecialProcess(special);
        }

        /// <summary>
        /// Hidden from editors; forwards to _barcode and, unlike the Set methods, does not call
        /// OnPropertyChanged.
        /// </summary>
        [
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ UseDefaultAddOnData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            _barcode.UseDefaultAddOnData();
        }

        [
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public void/*<%/catDoc=<doc><desc>/%>*/ UseDefaultData()/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/
        {
            _barcode.UseDefaultData();
        }

        // properties

        [
            Description("Indicates the actual add-on barcode data corresponding to the add-on barcode image."),
            Category("Data"),
            Browsable(false)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ ActualAddOnData/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            // Read-only properties like this one expose values held or computed by _barcode;
            // Browsable(false) keeps them out of the designer's property grid.
            get { return _barcode.ActualAddOnData; }
        }

        [
            Description("Indicates the actual rectangle occupied by the add-on barcode."),
            Category("Layout"),
            Browsable(false)
        ]
        public RectangleF/*<%/catDoc=<doc><desc>/%>*/ ActualAddOnRectangle/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ActualAddOnRectangle; }
        }

        [
            Description("Indicates the actual data corresponding to the barcode image."),
            Category("Data"),
            Browsable(false)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ ActualData/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ActualData; }
        }

        [
            Description("Indicates the actual rectangle occupied by the main barcode."),
            Category("Layout"),
            Browsable(false)
        ]
        public RectangleF/*<%/catDoc=<doc><desc>/%>*/ ActualMainRectangle/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ActualMainRectangle; }
        }

        [
            Description("Indicates the actual rectangle occupied by the entire barcode."),
            Category("Layout"),
            Browsable(false)
        ]
        public RectangleF/*<%/catDoc=<doc><desc>/%>*/ ActualRectangle/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ActualRectangle; }
        }

        [
            Description("Specifies the add-on barcode caption"),
            Category("Data"),
            Bindable(true)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ AddOnCaption/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.AddOnCaption; }
            set
            {
                _barcode.AddOnCaption = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies the add-on barcode data."),
            Category("Data"),
            Bindable(true),
            RefreshProperties(RefreshProperties.All)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ AddOnData/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.AddOnData; }
            set
            {
                _barcode.AddOnData = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Indicates whether the barcode add-on data is valid."),
            Category("Data"),
            Browsable(false)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ AddOnDataInvalid/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.AddOnDataInvalid; }
        }

        [
            Description("Specifies the position of the add-on barcode caption."),
            Category("Appearance"),
            DefaultValue(BarCodeTextPosition.Above)
        ]
        public BarCodeTextPosition/*<%/catDoc=<doc><desc>/%>*/ AddOnTextPosition/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.AddOnTextPosition; }
            set
            {
                _barcode.AddOnTextPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The getter reads _barcode while the setter writes both, so base.BackColor (used for the
        /// control's style) and the barcode's color stay equal as long as changes go through this
        /// property.
        /// </summary>
        [
            Description("Specifies the background color of the barcode image."),
            Category("Appearance"),
            DefaultValue(typeof(Color), "White")
        ]
        public override Color/*<%/catDoc=<doc><desc>/%>*/ BackColor/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.BackColor; }
            set
            {
                base.BackColor = value;
                _barcode.BackColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Exposes the inner object; changes made directly on it skip OnPropertyChanged and the
        /// base color mirroring in BackColor/ForeColor.
        /// </summary>
        [
            Browsable(false)
        ]
        public BarCode/*<%/catDoc=<doc><desc>/%>*/ BarCode/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode; }
        }

        /// <summary>
        /// Stored only on the control and used when building the URL; the setter does not call
        /// OnPropertyChanged.
        /// </summary>
        [
            Description("Specifies the height of the barcode image."),
            Category("Appearance")
        ]
        public int/*<%/catDoc=<doc><desc>/%>*/ BarCodeHeight/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcodeHeight; }
            set
            {
                _barcodeHeight = value;
            }
        }

        /// <summary>
        /// RefreshProperties.All makes the designer re-read every property after a change, since
        /// values derived by _barcode may change with the type.
        /// </summary>
        [
            Description("Specifies the barcode type/symbology."),
            Category("BarCode"),
            DefaultValue(BarCodeType.CODE128A),
            RefreshProperties(RefreshProperties.All)
        ]
        public BarCodeType/*<%/catDoc=<doc><desc>/%>*/ BarCodeType/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.BarCodeType; }
            set
            {
                _barcode.BarCodeType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Used as the image width only while BarWidth is 0 or less; see MakeImageUrlParams for the
        /// order of choice.
        /// </summary>
        [
            Description("Specifies the width of the barcode image."),
            Category("Appearance")
        ]
        public int/*<%/catDoc=<doc><desc>/%>*/ BarCodeWidth/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcodeWidth; }
            set
            {
                _barcodeWidth = value;
            }
        }

        /// <summary>
        /// A positive value overrides BarCodeWidth in the URL and marks it as a bar width; the
        /// constructor sets it to 1.
        /// </summary>
        [
            Description("Specifies the width of the narrowest bar."),
            Category("Appearance"),
            Browsable(true)
        ]
        public int/*<%/catDoc=<doc><desc>/%>*/ BarWidth/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barWidth; }
            set
            {
                _barWidth = value;
            }
        }

        [
            Description("Specifies the barcode caption"),
            Category("Data"),
            Bindable(true)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ Caption/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.Caption; }
            set
            {
                _barcode.Caption = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Indicates the barcode characteristics."),
            Category("BarCode"),
            Browsable(false)
        ]
        public BarCodeCharacteristics/*<%/catDoc=<doc><desc>/%>*/ Characteristics/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.Characteristics; }
        }

        [
            Description("Indicates the check character(s) of the barcode data."),
            Category("Data")
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ CheckChars/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.CheckChars; }
        }

        /// <summary>
        /// Goes straight to _barcode; DataInvalid then reports whether it was accepted, and
        /// InvalidDataAction decides what happens if it was not.
        /// </summary>
        [
            Description("Specifies the barcode data."),
            Category("Data"),
            Bindable(true),
            RefreshProperties(RefreshProperties.All)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ Data/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.Data; }
            set
            {
                _barcode.Data = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Browsable(true), unlike AddOnDataInvalid, so it shows in the designer's property grid.
        /// </summary>
        [
            Description("Indicates whether the barcode data is valid."),
            Category("Data"),
            Browsable(true)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ DataInvalid/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.DataInvalid; }
        }

        [
            Description("Indicates the default barcode caption."),
            Category("Data"),
            Browsable(false)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ DefaultCaption/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.DefaultCaption; }
        }

        [
            Description("Indicates the default draw flags."),
            Category("Appearance"),
            Browsable(false)
        ]
        public BarCodeDrawFlags/*<%/catDoc=<doc><desc>/%>*/ DefaultDrawFlags/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.DefaultDrawFlags; }
        }

        [
            Description("Indicates the draw flags corresponding to the current values of the barcode properties."),
            Category("Appearance"),
            Browsable(false)
        ]
        public virtual BarCodeDrawFlags/*<%/catDoc=<doc><desc>/%>*/ DrawFlagsFromProperties/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.DrawFlagsFromProperties; }
        }

        [
            Description("Indicates the default draw flags mask."),
            Category("Appearance"),
            Browsable(false)
        ]
        public BarCodeDrawFlags/*<%/catDoc=<doc><desc>/%>*/ DrawFlagsMask/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.DrawFlagsMask; }
        }

        /// <summary>
        /// Only the getter is overridden; edits go into the base FontInfo and reach _barcode.Font
        /// the next time MakeImageUrlParams runs.
        /// </summary>
        [
            Description("Specifies the font to use to draw the barcode caption."),
            Category("Appearance"),
            Browsable(true),
            DefaultValue("Arial, 9pt")
        ]
        public override FontInfo/*<%/catDoc=<doc><desc>/%>*/ Font/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return base.Font; }
        }

        /// <summary>
        /// Same pattern as BackColor: reads from _barcode, writes to both base and _barcode.
        /// </summary>
        [
            Description("Specifies the color of the barcode bars and caption(s)."),
            Category("Appearance"),
            DefaultValue(typeof(Color), "Black")
        ]
        public override Color/*<%/catDoc=<doc><desc>/%>*/ ForeColor/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ForeColor; }
            set
            {
                base.ForeColor = value;
                _barcode.ForeColor = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Indicates the complete barcode data including any check character(s)."),
            Category("Data"),
            Browsable(false)
        ]
        public string/*<%/catDoc=<doc><desc>/%>*/ FullData/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.FullData; }
        }

        /// <summary>
        /// Sent in the query string and set to GIF by the constructor; MakeImage and SaveImage take
        /// the format as an argument instead.
        /// </summary>
        [
            Description("Specifies the image format the barcode is to be generated in."),
            Category("Appearance")
        ]
        public ImageFormat/*<%/catDoc=<doc><desc>/%>*/ ImageFormat/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _imageFormat; }
            set
            {
                _imageFormat = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hidden from the designer and not persisted into markup, so a value can only be set from
        /// code.
        /// </summary>
        [
            Description("Specifies the inter-character spacing that appies to certain barcode types."),
            Category("BarCode"),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            EditorBrowsable(EditorBrowsableState.Never),
            Browsable(false)
        ]
        public int/*<%/catDoc=<doc><desc>/%>*/ InterCharSpace/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.InterCharSpace; }
            set
            {
                _barcode.InterCharSpace = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike most setters here, this one forwards without calling OnPropertyChanged.
        /// </summary>
        [
            Description("Specifies the action to take when the barcode data is invalid."),
            Category("Action"),
            DefaultValue(InvalidDataAction.DisplayDefaultBarCode)
        ]
        public InvalidDataAction/*<%/catDoc=<doc><desc>/%>*/ InvalidDataAction/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.InvalidDataAction; }
            set { _barcode.InvalidDataAction = value; }
        }

        /// <summary>
        /// Hidden from the designer and IntelliSense; like RaiseBottomTextBy, it forwards to
        /// _barcode without calling OnPropertyChanged.
        /// </summary>
        [
            Description("Specifies by how much to adjust the top caption lower."),
            Category("Appearance"),
            Browsable(false),
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public float/*<%/catDoc=<doc><desc>/%>*/ LowerTopTextBy/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.LowerTopTextBy; }
            set
            {
                _barcode.LowerTopTextBy = value;
            }
        }

        [
            Description("Indicates the number of modules making up the barcode, a module being the thinnest bar or space width."),
            Category("BarCode")
        ]
        public int/*<%/catDoc=<doc><desc>/%>*/ ModuleCount/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ModuleCount; }
        }

        [
            Description("Specifies the orientation of the barcode image."),
            Category("Appearance"),
            DefaultValue(BarCodeOrientation.BottomFacing)
        ]
        public BarCodeOrientation/*<%/catDoc=<doc><desc>/%>*/ Orientation/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.Orientation; }
            set
            {
                _barcode.Orientation = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies whether to ensure the bars/spaces of the same width are all rendered with the same number of pixels."),
            Category("BarCode"),
            DefaultValue(true)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ PixelAligned/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.PixelAligned; }
            set
            {
                _barcode.PixelAligned = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies by how much to adjust the bottom caption higher."),
            Category("Appearance"),
            Browsable(false),
            EditorBrowsable(EditorBrowsableState.Never)
        ]
        public float/*<%/catDoc=<doc><desc>/%>*/ RaiseBottomTextBy/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.RaiseBottomTextBy; }
            set
            {
                _barcode.RaiseBottomTextBy = value;
            }
        }

        [
            Description("Specifies whether to adjust proportionally the barcode height when the barcode width is changed due to pixel alignment."),
            Category("Appearance"),
            DefaultValue(false)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ RetainAspectRatio/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.RetainAspectRatio; }
            set
            {
                _barcode.RetainAspectRatio = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies whether to use a \"*\" to start and end the caption of a Code 39 barcode."),
            Category("Appearance"),
            DefaultValue(true)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ ShowCode39StartStop/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.ShowCode39StartStop; }
            set
            {
                _barcode.ShowCode39StartStop = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies whether to stretch the barcode caption to fit the full width of the barcode."),
            Category("Appearance"),
            DefaultValue(true)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ StretchText/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.StretchText; }
            set
            {
                _barcode.StretchText = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies the position of the barcode caption."),
            Category("Appearance"),
            DefaultValue(BarCodeTextPosition.Below)
        ]
        public BarCodeTextPosition/*<%/catDoc=<doc><desc>/%>*/ TextPosition/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.TextPosition; }
            set
            {
                _barcode.TextPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored on the control and sent in the query string; MakeImage and SaveImage take
        /// transparency as an argument instead.
        /// </summary>
        [
            Description("Specifies the barcode image generated should be transparent."),
            Category("Appearance")
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ Transparent/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _transparent; }
            set
            {
                _transparent = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies whether to use a single bar length to draw both the long and short bars."),
            Category("Appearance"),
            DefaultValue(false)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ UniBarHeight/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.UniBarHeight; }
            set
            {
                _barcode.UniBarHeight = value;
                OnPropertyChanged();
            }
        }

        [
            Description("Specifies whether to use a smaller font to draw the first and last characters of a UPC barcode caption."),
            Category("Appearance"),
            DefaultValue(true)
        ]
        public bool/*<%/catDoc=<doc><desc>/%>*/ UpcSmallFont/*<%/catDoc=</desc><remarks/><value/><seealso/></doc>/%>*/
        {
            get { return _barcode.UpcSmallFont; }
            set
            {
                _barcode.UpcSmallFont = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The one BarCode this control wraps, created in the constructor and never replaced;
        /// nearly every member reads or writes it.
        /// </summary>
        private BarCode/*<%/catDoc=<doc><desc>/%>*/ _barcode/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
        /// <summary>
        /// Target height and width sent in the query string; the width applies only while _barWidth
        /// is not positive.
        /// </summary>
        private int/*<%/catDoc=<doc><desc>/%>*/ _barcodeHeight/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
        private int/*<%/catDoc=<doc><desc>/%>*/ _barcodeWidth/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
        private int/*<%/catDoc=<doc><desc>/%>*/ _barWidth/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;        // non-zero one takes precedence over _barcodeWidth
        /// <summary>
        /// Format and transparency are kept here, not on _barcode, and reach the image only through
        /// MakeImageUrlParams.
        /// </summary>
        private ImageFormat/*<%/catDoc=<doc><desc>/%>*/ _imageFormat/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
        private bool/*<%/catDoc=<doc><desc>/%>*/ _transparent/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;

        // Collections
        [
            Description("Bar type widths collection.")
        ]
        public readonly StripeTypeWidthCollection/*<%/catDoc=<doc><desc>/%>*/ BarTypeWidths/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
        /// <summary>
        /// Readonly fields assigned in the constructor from _barcode; the collections' contents can
        /// change, but the fields cannot be reassigned.
        /// </summary>
        [
            Description("BarCode clear areas collection.")
        ]
        public readonly ClearAreaCollection/*<%/catDoc=<doc><desc>/%>*/ ClearAreas/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
        [
            Description("Space type widths collection.")
        ]
        public readonly StripeTypeWidthCollection/*<%/catDoc=<doc><desc>/%>*/ SpaceTypeWidths/*<%/catDoc=</desc><remarks/><seealso/></doc>/%>*/;
    }
}
