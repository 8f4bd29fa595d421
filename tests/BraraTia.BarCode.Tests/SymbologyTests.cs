/*
 * Checks how each symbology computes check characters, accepts or refuses data, and builds its
 * caption. Each test makes a BarCode for one BarCodeType, feeds characters through SetData (and
 * SetAddOnData for add-on variants), and compares FullData, CheckChars, ActualData and
 * DefaultCaption with expected strings. Helpers.Zbar output is compared with decoder-style
 * "TYPE:data" lines, one per symbol, so the rendered bars must also decode back to the data.
 */
using BraraTia.BarCode;
using Xunit;

namespace BraraTia.BarCode.Tests
{
    public class SymbologyTests
    {
        /// <summary>
        /// Each row gives the data without its check digit, an optional add-on, the data with the
        /// check digit, and the expected decoder lines. In those lines UPC-A reads as EAN-13 with a
        /// leading 0, UPC-E reads as its expanded 13-digit form, and the add-on line comes before
        /// the main one.
        /// </summary>
        [Theory]
        [InlineData(BarCodeType.EAN8, "9638507", null, "96385074", "EAN-8:96385074")]
        [InlineData(BarCodeType.EAN8_2, "9638507", "12", "96385074", "EAN-2:12\nEAN-8:96385074")]
        [InlineData(BarCodeType.EAN8_5, "9638507", "54495", "96385074", "EAN-5:54495\nEAN-8:96385074")]
        [InlineData(BarCodeType.UPCA, "03600029145", null, "036000291452", "EAN-13:0036000291452")]
        [InlineData(BarCodeType.UPCA_2, "03600029145", "12", "036000291452", "EAN-2:12\nEAN-13:0036000291452")]
        [InlineData(BarCodeType.UPCA_5, "03600029145", "54495", "036000291452", "EAN-5:54495\nEAN-13:0036000291452")]
        [InlineData(BarCodeType.UPCE, "0123456", null, "01234565", "EAN-13:0012345000065")]
        [InlineData(BarCodeType.UPCE, "0123450", null, "01234505", "EAN-13:0012000003455")]
        [InlineData(BarCodeType.UPCE, "0123453", null, "01234531", "EAN-13:0012300000451")]
        [InlineData(BarCodeType.UPCE, "0123454", null, "01234543", "EAN-13:0012340000053")]
        [InlineData(BarCodeType.UPCE_2, "0123456", "12", "01234565", "EAN-2:12\nEAN-13:0012345000065")]
        [InlineData(BarCodeType.UPCE_5, "0123456", "54495", "01234565", "EAN-5:54495\nEAN-13:0012345000065")]
        public void EanAndUpc(BarCodeType type, string data, string addOn, string full, string zbar)
        {
            BarCode barcode = new BarCode(type);
            Assert.True(barcode.SetData(data.ToCharArray()));
            if (addOn != null)
                Assert.True(barcode.SetAddOnData(addOn.ToCharArray()));
            Assert.Equal(full, barcode.FullData);
            Assert.Equal(full.Substring(data.Length), barcode.CheckChars);
            Assert.Equal(full, barcode.DefaultCaption);
            Assert.Equal(zbar, Helpers.Zbar(barcode));

            // SetData also accepts data that already carries a correct check digit, and ActualData
            // strips it again, so "96385074" gives back "9638507".
            Assert.True(barcode.SetData(full.ToCharArray()));
            Assert.Equal(data, barcode.ActualData);
            // Builds a check digit one above the right one, wrapping at 9, so for "96385074" the 4
            // becomes 5 and "96385075" must be refused.
            char wrong = (char)('0' + (full[full.Length - 1] - '0' + 1) % 10);
            Assert.False(barcode.SetData((data + wrong).ToCharArray()));
            // Dropping the first character leaves a length that fits neither the bare nor the
            // checked form, e.g. 6 digits for EAN-8, so SetData must return false.
            Assert.False(barcode.SetData(data.Substring(1).ToCharArray()));
        }

        [Theory]
        [InlineData(BarCodeType.CODE128A, "ABC-123", 69)]
        [InlineData(BarCodeType.CODE128A, "AB\t12", 66)]
        [InlineData(BarCodeType.CODE128B, "Hello, World", 63)]
        [InlineData(BarCodeType.CODE128C, "0123456789", 73)]
        [InlineData(BarCodeType.EAN128A, "ABC", 101)]
        [InlineData(BarCodeType.EAN128B, "ab12", 74)]
        [InlineData(BarCodeType.EAN128C, "0112345678901231", 74)]
        public void Code128AndEan128(BarCodeType type, string data, int check)
        {
            BarCode barcode = new BarCode(type);
            Assert.True(barcode.SetData(data.ToCharArray()));
            Assert.Equal(((char)(check | 0x80)).ToString(), barcode.CheckChars);
            Assert.Equal(data + barcode.CheckChars, barcode.FullData);
            Assert.Equal(data, barcode.DefaultCaption);
            string xml = Helpers.Zbar(barcode, "--xml");
            Assert.Contains("type='CODE-128'", xml);
            Assert.Contains("<![CDATA[" + data + "]]>", xml);
            Assert.Equal(type.ToString().StartsWith("EAN"), xml.Contains("modifiers='GS1'"));
        }

        /// <summary>
        /// Each row holds data the type cannot encode: lowercase in set A, an accented letter in
        /// set B, a letter in set C, an odd digit count for EAN128C, '~' for Code 93 and a letter
        /// for MSI.
        /// </summary>
        [Theory]
        [InlineData(BarCodeType.CODE128A, "abc")]
        [InlineData(BarCodeType.CODE128B, "caf\u00e9")]
        [InlineData(BarCodeType.CODE128C, "12A4")]
        [InlineData(BarCodeType.EAN128C, "123")]
        [InlineData(BarCodeType.CODE93, "AB~")]
        [InlineData(BarCodeType.MSIPLESSEY, "12A")]
        public void DataOutsideTheSetIsRefused(BarCodeType type, string data)
        {
            Assert.False(new BarCode(type).SetData(data.ToCharArray()));
        }

        /// <summary>
        /// Code 93 adds two check characters, which show in the caption when printable, while the
        /// decoder reports only the data.
        /// </summary>
        [Theory]
        [InlineData("CODE 93", "E0", "E0")]
        [InlineData("TEST93", "+6", "+6")]
        [InlineData("4Z", "\u00abV", "V")]	// C is the shift ($): a raw value, left out of the caption
        public void Code93(string data, string check, string captionCheck)
        {
            BarCode barcode = new BarCode(BarCodeType.CODE93);
            Assert.True(barcode.SetData(data.ToCharArray()));
            Assert.Equal(check, barcode.CheckChars);
            Assert.Equal(data + captionCheck, barcode.DefaultCaption);
            Assert.Equal("CODE-93:" + data, Helpers.Zbar(barcode));
        }

        /// <summary>
        /// The plain MSI type adds no check digit. The doubled types add a second digit computed
        /// over the data plus the first check, as the rows show: "1234" gets 4 and then "12344"
        /// gets 8, and "1234" gets 3 under mod 11 and then "12343" gets 0.
        /// </summary>
        [Theory]
        [InlineData(BarCodeType.MSIPLESSEY, "1234567", "1234567")]
        [InlineData(BarCodeType.MSIPLESSEYCHECK10, "1234567", "12345674")]
        [InlineData(BarCodeType.MSIPLESSEYCHECK11, "1234", "12343")]
        [InlineData(BarCodeType.MSIPLESSEYCHECK11, "6", "60")]	// a check value of 10 is written as 0
        [InlineData(BarCodeType.MSIPLESSEYCHECK1010, "1234", "123448")]
        [InlineData(BarCodeType.MSIPLESSEYCHECK1110, "1234", "123430")]
        public void MsiCheckDigits(BarCodeType type, string data, string full)
        {
            BarCode barcode = new BarCode(type);
            Assert.True(barcode.SetData(data.ToCharArray()));
            Assert.Equal(full, barcode.FullData);
            Assert.Equal(data, barcode.ActualData);
        }

        [Fact]
        public void MsiBars()
        {
            BarCode barcode = new BarCode(BarCodeType.MSIPLESSEYCHECK10);
            barcode.Data = "1";	// check 8
            // start 21, 0001 as 12 12 12 21, 1000 as 21 12 12 12, stop 121
            Assert.Equal("2 1 " + "1 2 1 2 1 2 2 1 " + "2 1 1 2 1 2 1 2 " + "1 2 1", Helpers.Elements(barcode));
            // The elements account for 3 start modules, 24 for two digits of four 3-module bits
            // each, and 4 stop modules. The expected count adds 12 more on each side of those
            // bars.
            Assert.Equal(12 + 3 + 2 * 12 + 4 + 12, barcode.ModuleCount);
        }
    }
}
