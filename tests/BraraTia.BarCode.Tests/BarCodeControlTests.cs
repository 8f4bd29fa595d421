using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BraraTia.BarCode;
using Xunit;

namespace BraraTia.BarCode.Tests
{
    public class BarCodeControlTests
    {
        [Fact]
        public void DrawsItsBarCodeAndPassesChangesOn()
        {
            using (BarCodeControl control = new BarCodeControl())
            {
                int changes = 0;
                control.BarCodeChanged += (sender, e) => changes++;
                control.BarCodeType = BarCodeType.CODE128B;
                control.Data = "Control";
                control.BarTypeWidths[0] = 1;
                Assert.Equal(3, changes);
                Assert.Equal("Control", control.BarCode.Data);

                control.Size = new Size(400, 120);
                Bitmap bmp = new Bitmap(400, 120);
                control.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 120));
                string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
                bmp.Save(file, ImageFormat.Png);
                Assert.Equal("CODE-128:Control", Helpers.ZbarFile(file));
            }
        }
    }
}
