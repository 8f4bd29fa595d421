/*
 * Covers the BarCode class from input to picture: data validation and check characters, bar
 * enumeration and layout in modules, images in several formats and orientations, drawing into a
 * Graphics with text and alignment, the handling of refused data, the mapping between properties
 * and BarCodeDrawFlags, and change notification. Most symbols are checked twice, once by the
 * numbers the API reports and once by decoding a rendered PNG with zbarimg through Helpers.
 * Private helpers render a BarCode to a Bitmap, compare bitmaps pixel by pixel and collect
 * enumerated bars into a list. Several tests compare against a reference image drawn from a
 * separately built valid BarCode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BraraTia.BarCode;
using Xunit;

namespace BraraTia.BarCode.Tests
{
    public class BarCodeTests
    {
        /// <summary>
        /// Each row gives the input, the expected FullData with check characters appended, the
        /// check characters alone (null when none are added), the default caption and what zbarimg
        /// decodes; an empty last column means zbarimg reports nothing. Worked checks: for
        /// CODE39CHECK, A=10, B=11, C=12 plus 1 to 4 sum to 43, and 43 mod 43 is 0. For EAN-13, the
        /// digits 590123412345 weighted 1,3,1,3... sum to 83, so the check digit is 10 - 3 = 7.
        /// POSTNET drops the dash, and the digits 1 to 9 sum to 45, so the check digit is 5.
        /// </summary>
        [Theory]
        [InlineData(BarCodeType.CODE39, "ABC123", "ABC123", null, "*ABC123*", "CODE-39:ABC123")]
        [InlineData(BarCodeType.CODE39CHECK, "ABC1234", "ABC12340", "0", "*ABC12340*", "CODE-39:ABC12340")]
        [InlineData(BarCodeType.CODABAR, "A1234B", "A1234B", null, "A1234B", "Codabar:A1234B")]
        [InlineData(BarCodeType.C2OF5, "12345", "12345", null, "12345", "")]
        [InlineData(BarCodeType.INTERLEAVED2OF5, "123456", "123456", null, "123456", "I2/5:123456")]
        [InlineData(BarCodeType.EAN13, "590123412345", "5901234123457", "7", "5901234123457", "EAN-13:5901234123457")]
        [InlineData(BarCodeType.EAN13, "5901234123457", "5901234123457", "7", "5901234123457", "EAN-13:5901234123457")]
        [InlineData(BarCodeType.POSTNET, "12345-6789", "1234567895", "5", "1234567895", "")]
        [InlineData(BarCodeType.ROYALMAIL, "SN34 RD1A", "SN34RD1AK", "K", "SN34RD1AK", "")]
        public void DataIsValidatedAndCheckCharsAdded(BarCodeType type, string data, string full, string check, string caption, string zbar)
        {
            BarCode barcode = new BarCode(type);
            // SetData returns whether the data was accepted; a 13-digit EAN-13 carrying the right
            // check digit is accepted as well as the 12-digit form.
            Assert.True(barcode.SetData(data.ToCharArray()));
            Assert.False(barcode.DataInvalid);
            Assert.Equal(data, barcode.Data);
            Assert.Equal(full, barcode.FullData);
            Assert.Equal(check, barcode.CheckChars);
            // ActualData is FullData with the trailing check characters cut off; a null check
            // counts as length zero.
            Assert.Equal(full.Substring(0, full.Length - (check ?? "").Length), barcode.ActualData);
            Assert.Equal(caption, barcode.DefaultCaption);
            Assert.Equal(zbar, Helpers.Zbar(barcode));
        }

        [Fact]
        public void Code39CaptionWithoutStartStop()
        {
            BarCode barcode = new BarCode(BarCodeType.CODE39);
            barcode.Data = "ABC123";
            // With the start/stop characters hidden, the caption loses the asterisks that the
            // CODE39 row above shows.
            barcode.ShowCode39StartStop = false;
            Assert.Equal("ABC123", barcode.DefaultCaption);
        }

        [Fact]
        public void TwoOfFiveBars()
        {
            BarCode barcode = new BarCode(BarCodeType.C2OF5);
            // Elements reads widths at one pixel per module, so each wide element appears as 3 and
            // each narrow one as 1.
            barcode.Data = "0";
            // start wide wide narrow, '0' narrow narrow wide wide narrow, stop wide narrow wide; narrow spaces
            Assert.Equal("3 1 3 1 1 1 1 1 1 1 3 1 3 1 1 1 3 1 1 1 3", Helpers.Elements(barcode));
        }

        [Fact]
        public void AddOnDataIsReadBackAndItsLengthChecked()
        {
            // EAN13_5 takes a five-digit add-on, and zbarimg lists the add-on line before the main
            // symbol.
            BarCode barcode = new BarCode(BarCodeType.EAN13_5);
            barcode.Data = "590123412345";
            Assert.True(barcode.SetAddOnData("54495".ToCharArray()));
            Assert.Equal("54495", barcode.ActualAddOnData);
            Assert.Equal("EAN-5:54495\nEAN-13:5901234123457", Helpers.Zbar(barcode));
            float addOnTop = barcode.ActualAddOnRectangle.Y;	// below the add-on caption
            barcode.AddOnTextPosition = BarCodeTextPosition.Below;
            // MakeImage is called only to run layout, so that ActualAddOnRectangle reflects the
            // new text position; the image itself goes to a stream that is never read.
            barcode.MakeImage(ImageFormat.Png, 2, 80, true, false, null, new MemoryStream());
            // With the add-on caption moved below, the add-on bars must start higher than they did
            // with the caption above.
            Assert.True(barcode.ActualAddOnRectangle.Y < addOnTop);
            barcode.AddOnTextPosition = BarCodeTextPosition.NotShown;
            Bitmap hidden = Image(barcode, null);
            for (int x = 0; x < 10; x++)	// no add-on caption piled up at the corner
                for (int y = 0; y < 10; y++)
                    Assert.Equal(Color.White.ToArgb(), hidden.GetPixel(x, y).ToArgb());

            // Two digits do not fit a five-digit add-on, so the call fails and sets
            // AddOnDataInvalid, while ActualAddOnData keeps the last accepted value.
            Assert.False(barcode.SetAddOnData("12".ToCharArray()));
            Assert.True(barcode.AddOnDataInvalid);
            Assert.Equal("54495", barcode.ActualAddOnData);

            // A type without an add-on leaves AddOnData null and still returns true when given the
            // add-on text "12".
            BarCode plain = new BarCode(BarCodeType.EAN13);
            Assert.Null(plain.AddOnData);
            Assert.True(plain.SetAddOnData("12".ToCharArray()));
        }

        /// <summary>
        /// The rows cover a non-digit, a wrong EAN-13 check digit, eleven digits, an odd digit
        /// count for interleaved 2 of 5, text that Code 39 refuses, and four POSTNET digits.
        /// </summary>
        [Theory]
        [InlineData(BarCodeType.EAN13, "59012341234A")]
        [InlineData(BarCodeType.EAN13, "5901234123458")]
        [InlineData(BarCodeType.EAN13, "59012341234")]
        [InlineData(BarCodeType.INTERLEAVED2OF5, "123")]
        [InlineData(BarCodeType.CODE39, "abc#")]
        [InlineData(BarCodeType.POSTNET, "1234")]
        public void InvalidDataIsRefusedAndTheLastValidDataKept(BarCodeType type, string data)
        {
            BarCode barcode = new BarCode(type);
            // A fresh BarCode already has FullData for its type. A refused SetData must leave that
            // FullData unchanged, while Data still shows the refused text.
            string full = barcode.FullData;
            Assert.False(barcode.SetData(data.ToCharArray()));
            Assert.True(barcode.DataInvalid);
            Assert.Equal(data, barcode.Data);
            Assert.Equal(full, barcode.FullData);
        }

        /// <summary>
        /// Renders at module width 2 and height 60, passing textOnly through. It decodes the PNG
        /// from a copy of the written bytes, so reading starts at position zero.
        /// </summary>
        private static Bitmap Image(BarCode barcode, string textOnly)
        {
            MemoryStream ms = new MemoryStream();
            barcode.MakeImage(ImageFormat.Png, 2, 60, true, false, textOnly, ms);
            return new Bitmap(new MemoryStream(ms.ToArray()));
        }

        /// <summary>
        /// Compares sizes first, then every pixel's Color, and returns false at the first
        /// difference.
        /// </summary>
        private static bool SamePixels(Bitmap a, Bitmap b)
        {
            if (a.Size != b.Size)
                return false;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        [Fact]
        public void InvalidDataIsDrawnAsTheActionSays()
        {
            // The reference symbol holds the same EAN-13 data that barcode held before the refused
            // "ABC", so DisplayDefaultBarCode must reproduce it exactly.
            BarCode valid = new BarCode(BarCodeType.EAN13);
            valid.Data = "590123412345";
            BarCode barcode = new BarCode(BarCodeType.EAN13);
            barcode.Data = "590123412345";
            barcode.Data = "ABC";

            barcode.InvalidDataAction = InvalidDataAction.DisplayInvalid;
            // DisplayInvalid must match the reference drawn with "Invalid Data" passed as
            // textOnly, and must therefore differ from the plain reference.
            Assert.True(SamePixels(Image(valid, "Invalid Data"), Image(barcode, null)));
            Assert.False(SamePixels(Image(valid, null), Image(barcode, null)));

            barcode.InvalidDataAction = InvalidDataAction.DisplayTextOnly;
            // DisplayTextOnly must match the reference drawn with the refused text itself passed
            // as textOnly.
            Assert.True(SamePixels(Image(valid, "ABC"), Image(barcode, null)));

            barcode.InvalidDataAction = InvalidDataAction.DisplayDefaultBarCode;
            Assert.True(SamePixels(Image(valid, null), Image(barcode, null)));
            // The default bar code is drawn from the last valid data, which still decodes with its
            // check digit 7.
            Assert.Equal("EAN-13:5901234123457", Helpers.Zbar(barcode));

            barcode.InvalidDataAction = InvalidDataAction.DisplayNone;
            // DisplayNone must leave every pixel white.
            Bitmap none = Image(barcode, null);
            for (int x = 0; x < none.Width; x++)
                for (int y = 0; y < none.Height; y++)
                    Assert.Equal(Color.White.ToArgb(), none.GetPixel(x, y).ToArgb());
        }

        /// <summary>
        /// Drains a fresh bar enumerator at the given module width into a list, casting each
        /// Current to Bar.
        /// </summary>
        private static List<Bar> Bars(BarCode barcode, int moduleWidth)
        {
            List<Bar> bars = new List<Bar>();
            BarEnumerator e = barcode.EnumerateBars(moduleWidth);
            while (e.MoveNext())
                bars.Add((Bar)e.Current);
            return bars;
        }

        [Fact]
        public void Ean13BarsGuardsLongAndAddOnMarked()
        {
            BarCode barcode = new BarCode(BarCodeType.EAN13_5);
            barcode.Data = "590123412345";
            barcode.AddOnData = "54495";
            // The count is 11 modules before the main symbol, the 95-module EAN-13, 8 modules
            // before the add-on, the 47-module add-on and 5 modules after it: 166 in all.
            Assert.Equal(11 + 95 + 8 + 47 + 5, barcode.ModuleCount);
            List<Bar> bars = Bars(barcode, 2);
            // EAN-13 gives 30 bars: two in each of its three guards plus two per digit for twelve
            // digits. The add-on adds 16: two for its start pattern, two per digit and one per
            // separator.
            Assert.Equal(30 + 16, bars.Count);
            // At module width 2, the first bar starts after 11 clear modules, at x = 22. Bars 0
            // and 1 form the long start guard.
            Assert.Equal(22, bars[0].X);
            Assert.Equal(2, bars[0].Width);
            Assert.Equal(BarCodeBarStyles.LongBar, bars[0].Style);
            Assert.Equal(BarCodeBarStyles.LongBar, bars[1].Style);
            // Bar 2 is the first digit bar, at normal height. Digit bars run to index 13, just
            // before the centre guard at 14.
            Assert.Equal((BarCodeBarStyles)0, bars[2].Style);
            Assert.Equal(BarCodeBarStyles.LongBar, bars[14].Style);	// centre guard
            Assert.Equal(BarCodeBarStyles.LongBar, bars[29].Style);
            // The first add-on bar carries AddOnBar and starts 11 + 95 + 8 = 114 modules in, which
            // is x = 228.
            Assert.Equal(BarCodeBarStyles.AddOnBar, bars[30].Style);
            Assert.Equal((11 + 95 + 8) * 2, bars[30].X);

            // An enumerator run to the end, reset and run again must yield the same bars, in the
            // same order and count.
            BarEnumerator again = barcode.EnumerateBars(2);
            while (again.MoveNext()) ;
            again.Reset();
            int count = 0;
            while (again.MoveNext())
                Assert.Equal(bars[count++], (Bar)again.Current);
            Assert.Equal(bars.Count, count);
        }

        [Fact]
        public void PostnetAndRoyalMailBarHeights()
        {
            BarCode postnet = new BarCode(BarCodeType.POSTNET);
            postnet.Data = "12345";	// frame, 1 = 00011, 2 = 00101, ..., check 5 = 01010, frame
            string heights = "";
            foreach (Bar bar in Bars(postnet, 1))
                heights += bar.Style == BarCodeBarStyles.LongBar ? "|" : ".";
            // Each digit is five bars with exactly two tall. The check digit brings 1+2+3+4+5 = 15
            // to a multiple of ten, so it is 5 and repeats digit 5's pattern.
            Assert.Equal("|" + "...||" + "..|.|" + "..||." + ".|..|" + ".|.|." + ".|.|." + "|", heights);

            BarCode royalMail = new BarCode(BarCodeType.ROYALMAIL);
            royalMail.Data = "1";	// start ascender, 1 = tracker descender ascender full, check 1, stop full
            List<BarCodeBarStyles> styles = new List<BarCodeBarStyles>();
            foreach (Bar bar in Bars(royalMail, 1))
                styles.Add(bar.Style);
            // One start bar, four bars each for the data and check characters, and one stop bar:
            // ten styles in all.
            Assert.Equal(new BarCodeBarStyles[] {
                BarCodeBarStyles.HigherBar,
                0, BarCodeBarStyles.LowerBar, BarCodeBarStyles.HigherBar, BarCodeBarStyles.LongBar,
                0, BarCodeBarStyles.LowerBar, BarCodeBarStyles.HigherBar, BarCodeBarStyles.LongBar,
                BarCodeBarStyles.LongBar }, styles.ToArray());
        }

        [Fact]
        public void ClearAreasWidthsAndInterCharSpaceChangeTheLayout()
        {
            BarCode barcode = new BarCode(BarCodeType.CODE39);
            barcode.Data = "A";
            int modules = barcode.ModuleCount;
            // Ten clear modules each side, three characters of 15 modules (start, A, stop) and two
            // inter-character gaps of 2 modules give 69.
            Assert.Equal(10 + 3 * 15 + 2 * 2 + 10, modules);
            barcode.ClearAreas[BarCodeClearArea.Left] = 15;
            barcode.ClearAreas[BarCodeClearArea.Right] = 12;
            // Left grows from 10 to 15 and right from 10 to 12, adding 7 modules, and the first
            // bar moves to x = 15.
            Assert.Equal(modules + 7, barcode.ModuleCount);
            Assert.Equal(15, Bars(barcode, 1)[0].X);
            barcode.InterCharSpace = 4;
            // Raising InterCharSpace from 2 to 4 widens both gaps by 2.
            Assert.Equal(modules + 7 + 4, barcode.ModuleCount);
            Assert.Equal(2, barcode.BarTypeWidths.Count);
            // Index 1 is the wide width. Cutting wide bars and spaces from 3 to 2 saves one module
            // on each of the three wide elements in each of three characters, 9 in all, and no
            // element can then exceed 2 modules.
            barcode.BarTypeWidths[1] = 2;
            barcode.SpaceTypeWidths[1] = 2;
            Assert.Equal(modules + 7 + 4 - 3 * 3, barcode.ModuleCount);
            Assert.True(Bars(barcode, 1).TrueForAll(b => b.Width <= 2));
            // Only two widths exist, so index 2 throws.
            Assert.Throws<IndexOutOfRangeException>(() => barcode.BarTypeWidths[2]);

            BarCode continuous = new BarCode(BarCodeType.CODE128B);	// no inter-character space in a continuous symbology
            continuous.Data = "Hello";
            modules = continuous.ModuleCount;
            continuous.InterCharSpace = 3;
            // CODE128B ignores InterCharSpace, so the module count is unchanged.
            Assert.Equal(modules, continuous.ModuleCount);
        }

        /// <summary>
        /// Each row pairs an ImageFormat property name with the leading bytes the encoded stream
        /// must start with.
        /// </summary>
        [Theory]
        [InlineData("Gif", new byte[] { 0x47, 0x49, 0x46, 0x38 })]
        [InlineData("Png", new byte[] { 0x89, 0x50, 0x4e, 0x47 })]
        [InlineData("Jpeg", new byte[] { 0xff, 0xd8, 0xff })]
        [InlineData("Bmp", new byte[] { 0x42, 0x4d })]
        [InlineData("Tiff", new byte[] { 0x49, 0x49, 0x2a, 0x00 })]
        public void ImagesInEachFormat(string format, byte[] magic)
        {
            // The static ImageFormat property is looked up by reflection, since attribute
            // arguments can only be constants and cannot hold ImageFormat values.
            ImageFormat imageFormat = (ImageFormat)typeof(ImageFormat).GetProperty(format).GetValue(null, null);
            BarCode barcode = new BarCode(BarCodeType.CODE39);
            MemoryStream ms = new MemoryStream();
            // No data is set, so the type's starting data is drawn. With the third argument true,
            // the width argument means 2 pixels per module.
            barcode.MakeImage(imageFormat, 2, 50, true, false, null, ms);
            byte[] bytes = ms.ToArray();
            Assert.Equal(magic, bytes.Take(magic.Length).ToArray());
            Bitmap bmp = new Bitmap(new MemoryStream(bytes));
            Assert.Equal(new Size(2 * barcode.ModuleCount, 50), bmp.Size);
        }

        [Fact]
        public void ImageSizeOrientationAndTransparency()
        {
            BarCode barcode = new BarCode(BarCodeType.CODE39);
            barcode.Data = "A";
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            // With the third argument false, 200 is the whole width, cut to a whole number of
            // pixels per module: 200 / 69 = 2, giving 138 pixels.
            barcode.SaveImage(ImageFormat.Png, 200, 50, false, false, null, file);
            using (Bitmap bmp = new Bitmap(file))
                Assert.Equal(new Size(200 / 69 * 69, 50), bmp.Size);

            // The fifth argument true makes the background transparent: the corner has alpha 0,
            // while x = 20, just past 10 clear modules at 2 pixels each, is opaque.
            barcode.SaveImage(ImageFormat.Png, 2, 80, true, true, null, file);
            using (Bitmap bmp = new Bitmap(file))
            {
                Assert.Equal(0, bmp.GetPixel(0, 0).A);
                Assert.Equal(255, bmp.GetPixel(20, 10).A);	// the start char's first bar
            }

            barcode.Orientation = BarCodeOrientation.RightFacing;
            MemoryStream ms = new MemoryStream();
            barcode.MakeImage(ImageFormat.Png, 2, 80, true, false, null, ms);
            // Right-facing swaps the axes: the 80-pixel height becomes the width, and the
            // 138-pixel length runs down the image.
            Assert.Equal(new Size(80, 2 * 69), new Bitmap(ms).Size);
        }

        [Fact]
        public void DrawToGraphicsPlacesTextAndAlignsTheBarcode()
        {
            BarCode barcode = new BarCode(BarCodeType.CODE39);
            barcode.Data = "DRAW";
            Bitmap bmp = new Bitmap(400, 100);
            using (Graphics g = Graphics.FromImage(bmp))
                barcode.Draw(g, new RectangleF(0, 0, 400, 100), 0, null);
            // DRAW plus start and stop makes six characters, so the symbol is 10 + 6 × 15 + 5 × 2
            // + 10 = 120 modules. Pixel alignment fits 400 / 120 = 3 pixels per module, a
            // rectangle 360 wide.
            Assert.Equal(new RectangleF(0, 0, 400 / barcode.ModuleCount * barcode.ModuleCount, 100), barcode.ActualRectangle);
            // The top of the main bars with the caption below is kept, to compare once the caption
            // moves above.
            float below = barcode.ActualMainRectangle.Y;
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            bmp.Save(file, ImageFormat.Png);
            Assert.Equal("CODE-39:DRAW", Helpers.ZbarFile(file));

            barcode.TextPosition = BarCodeTextPosition.Above;
            barcode.HorizontalAlignment = BarCodeHorizontalAlignment.Right;
            using (Graphics g = Graphics.FromImage(bmp))
                barcode.Draw(g, new RectangleF(0, 0, 400, 100), 0, null);
            // Text above pushes the bars down. Right alignment puts the 360-wide symbol at x = 40.
            Assert.True(barcode.ActualMainRectangle.Y > below);
            Assert.Equal(400 - barcode.ActualRectangle.Width, barcode.ActualRectangle.X);

            barcode.PixelAligned = false;
            using (Graphics g = Graphics.FromImage(bmp))
                barcode.Draw(g, new RectangleF(0, 0, 400, 100), 0, null);
            // Without pixel alignment, the symbol stretches to the full 400 × 100.
            Assert.Equal(new RectangleF(0, 0, 400, 100), barcode.ActualRectangle);

            // an orientation given to Draw lays out as the same Orientation property does
            Bitmap given = new Bitmap(100, 400);
            using (Graphics g = Graphics.FromImage(given))
                barcode.Draw(g, new RectangleF(0, 0, 100, 400), GraphicsUnit.World, 1.0f, BarCodeOrientation.LeftFacing,
                    barcode.Font, barcode.ForeColor, barcode.BackColor, barcode.DrawFlagsFromProperties, null);
            barcode.Orientation = BarCodeOrientation.LeftFacing;
            Bitmap set = new Bitmap(100, 400);
            using (Graphics g = Graphics.FromImage(set))
                barcode.Draw(g, new RectangleF(0, 0, 100, 400), 0, null);
            Assert.True(SamePixels(set, given));
        }

        [Fact]
        public void EnumerateBarCodeTypesListsAllTypes()
        {
            BarCodeTypeEnumerator e = BarCode.EnumerateBarCodeTypes();
            Dictionary<BarCodeType, string> names = new Dictionary<BarCodeType, string>();
            while (e.MoveNext())
            {
                BarCodeTypeInfo info = (BarCodeTypeInfo)e.Current;
                // Dictionary.Add throws on a repeated key, so the loop also proves no type is
                // listed twice. Each listed type must be constructible and must report itself
                // back.
                names.Add(info.BarCodeType, info.Name);
                Assert.Equal(info.BarCodeType, new BarCode(info.BarCodeType).BarCodeType);
            }
            // 31 types are listed; PLANET exists in the enum, but the constructor refuses it.
            Assert.Equal(31, names.Count);
            Assert.Equal("EAN-13", names[BarCodeType.EAN13]);
            Assert.Equal("Royal Mail (RM4SCC)", names[BarCodeType.ROYALMAIL]);
            Assert.Equal("MSI/Plessey (Check 11-10)", names[BarCodeType.MSIPLESSEYCHECK1110]);
            Assert.Throws<ArgumentException>(() => new BarCode(BarCodeType.PLANET));
        }

        [Fact]
        public void DrawFlagsAndPropertiesAgree()
        {
            BarCode barcode = new BarCode();
            barcode.TextPosition = BarCodeTextPosition.Above;
            barcode.AddOnTextPosition = BarCodeTextPosition.NotShown;
            barcode.StretchText = false;
            barcode.HorizontalAlignment = BarCodeHorizontalAlignment.Center;
            barcode.VerticalAlignment = BarCodeVerticalAlignment.Bottom;
            barcode.UniBarHeight = true;
            barcode.UpcSmallFont = false;
            barcode.RetainAspectRatio = true;
            barcode.PixelAligned = false;
            // ShowCode39StartStop is never set here yet is expected among the flags, so it comes
            // from a new BarCode's defaults.
            BarCodeDrawFlags flags = barcode.DrawFlagsFromProperties;
            Assert.Equal(BarCodeDrawFlags.MainTextAtTop | BarCodeDrawFlags.HideAddOnText | BarCodeDrawFlags.NoStretchText
                | BarCodeDrawFlags.Center | BarCodeDrawFlags.Bottom | BarCodeDrawFlags.UniBarHeight | BarCodeDrawFlags.ShowCode39StartStop
                | BarCodeDrawFlags.NoUpcSmallFont | BarCodeDrawFlags.RetainAspectRatio | BarCodeDrawFlags.NotPixelAligned, flags);

            BarCode other = new BarCode();
            // Applying the flags to a fresh BarCode must give back the same flags and the matching
            // properties.
            other.SetPropertiesFromDrawFlags(flags);
            Assert.Equal(flags, other.DrawFlagsFromProperties);
            Assert.Equal(BarCodeVerticalAlignment.Bottom, other.VerticalAlignment);

            // '#' is refused. With data refused, the invalid-data action adds DrawBackgroundOnly
            // for DisplayNone, or DrawTextOnly for DisplayTextOnly, on top of the property flags.
            barcode.Data = "#";
            barcode.InvalidDataAction = InvalidDataAction.DisplayNone;
            Assert.Equal(flags | BarCodeDrawFlags.DrawBackgroundOnly, barcode.DrawFlagsFromProperties);
            barcode.InvalidDataAction = InvalidDataAction.DisplayTextOnly;
            Assert.Equal(flags | BarCodeDrawFlags.DrawTextOnly, barcode.DrawFlagsFromProperties);
        }

        [Fact]
        public void FlagsAndCharacteristicsPerType()
        {
            // Default flags differ by type: POSTNET hides its text, CODE39 shows start/stop, and
            // EAN-13 sets none.
            Assert.Equal(BarCodeDrawFlags.HideMainText, BarCode.GetBarCodeDefaultDrawFlags(BarCodeType.POSTNET));
            Assert.Equal(BarCodeDrawFlags.ShowCode39StartStop, BarCode.GetBarCodeDefaultDrawFlags(BarCodeType.CODE39));
            Assert.Equal((BarCodeDrawFlags)0, BarCode.GetBarCodeDefaultDrawFlags(BarCodeType.EAN13));

            // The mask holds the flags that apply to a type. The small-font flag applies to UPC-A
            // but not EAN-13, and the add-on text flag to EAN8_5 but not CODE128B. POSTNET's mask
            // leaves out HideMainText even though its default sets it.
            Assert.NotEqual((BarCodeDrawFlags)0, BarCode.GetBarCodeDrawFlagsMask(BarCodeType.UPCA) & BarCodeDrawFlags.NoUpcSmallFont);
            Assert.Equal((BarCodeDrawFlags)0, BarCode.GetBarCodeDrawFlagsMask(BarCodeType.EAN13) & BarCodeDrawFlags.NoUpcSmallFont);
            Assert.NotEqual((BarCodeDrawFlags)0, BarCode.GetBarCodeDrawFlagsMask(BarCodeType.EAN8_5) & BarCodeDrawFlags.HideAddOnText);
            Assert.Equal((BarCodeDrawFlags)0, BarCode.GetBarCodeDrawFlagsMask(BarCodeType.CODE128B) & BarCodeDrawFlags.HideAddOnText);
            Assert.Equal((BarCodeDrawFlags)0, BarCode.GetBarCodeDrawFlagsMask(BarCodeType.POSTNET) & BarCodeDrawFlags.HideMainText);

            // UPCE_2 has an add-on, while plain UPCE reports no characteristics.
            Assert.Equal(BarCodeCharacteristics.HasAddOn, BarCode.GetBarCodeCharacteristics(BarCodeType.UPCE_2));
            Assert.Equal((BarCodeCharacteristics)0, BarCode.GetBarCodeCharacteristics(BarCodeType.UPCE));
        }

        [Fact]
        public void EachSetterRaisesBarCodeChanged()
        {
            BarCode barcode = new BarCode();
            int changes = 0;
            barcode.BarCodeChanged += (sender, e) => changes++;
            // Each action, indexer writes and both bulk property resets included, sets a value
            // different from the one before it. Each must raise BarCodeChanged exactly once, so
            // after action i the count is i + 1.
            Action[] setters = {
                () => barcode.BarCodeType = BarCodeType.EAN13_2, () => barcode.Data = "590123412345", () => barcode.AddOnData = "12",
                () => barcode.Caption = "c", () => barcode.AddOnCaption = "a", () => barcode.BackColor = Color.Yellow,
                () => barcode.ForeColor = Color.Blue, () => barcode.Font = new Font("Arial", 12), () => barcode.Orientation = BarCodeOrientation.TopFacing,
                () => barcode.TextPosition = BarCodeTextPosition.Above, () => barcode.AddOnTextPosition = BarCodeTextPosition.Below,
                () => barcode.HorizontalAlignment = BarCodeHorizontalAlignment.Right, () => barcode.VerticalAlignment = BarCodeVerticalAlignment.Middle,
                () => barcode.StretchText = false, () => barcode.UniBarHeight = true, () => barcode.ShowCode39StartStop = false,
                () => barcode.UpcSmallFont = false, () => barcode.RetainAspectRatio = true, () => barcode.PixelAligned = false,
                () => barcode.InvalidDataAction = InvalidDataAction.DisplayNone, () => barcode.InterCharSpace = 1,
                () => barcode.LowerTopTextBy = 1, () => barcode.RaiseBottomTextBy = 1, () => barcode.ClearAreas[BarCodeClearArea.Top] = 2,
                () => barcode.BarTypeWidths[0] = 2, () => barcode.SpaceTypeWidths[0] = 2, () => barcode.ResetProperties(),
                () => barcode.SetPropertiesFromDrawFlags(BarCodeDrawFlags.Center) };
            for (int i = 0; i < setters.Length; i++)
            {
                setters[i]();
                Assert.Equal(i + 1, changes);
            }
        }

        [Fact]
        public void SpecialProcess()
        {
            // The digits after the "scramble" prefix, XORed with the constant, come back as
            // decimal text. Non-digits give a fixed message, and a bare number gives an empty
            // string.
            Assert.Equal((123 ^ 19800618).ToString(), BarCode.SpecialProcess("scramble123"));
            Assert.Equal("The number format is incorrect.", BarCode.SpecialProcess("abc"));
            Assert.Equal("", BarCode.SpecialProcess("42"));
        }

        [Fact]
        public void UseDefaultDataGivesTheSymbolsData()
        {
            BarCode barcode = new BarCode(BarCodeType.UPCA_5);
            barcode.Data = "x";
            // UseDefaultData replaces the refused "x" with valid data for UPCA_5: 11 digits
            // without the check digit, equal to ActualData, plus a five-digit add-on.
            barcode.UseDefaultData();
            Assert.False(barcode.DataInvalid);
            Assert.Equal(barcode.ActualData, barcode.Data);
            Assert.Equal(11, barcode.Data.Length);
            Assert.Equal(5, barcode.AddOnData.Length);
        }
    }
}
