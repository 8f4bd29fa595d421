/*
 * Exercises BarCodeControl in two ways. First, changes made through the control must each raise
 * its BarCodeChanged event and appear in the drawn output, which zbarimg must read back. Second,
 * the designer-facing colour and font properties of the control, of its inner BarCode and of a
 * fresh BarCodeImage must report nothing to serialize at their defaults, and must return to those
 * defaults on reset.
 */
using System.ComponentModel;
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
                // Each of the three assignments above, the indexer write on BarTypeWidths
                // included, must raise BarCodeChanged exactly once.
                Assert.Equal(3, changes);
                Assert.Equal("Control", control.BarCode.Data);

                // The control is sized to match the bitmap, so DrawToBitmap captures the whole
                // symbol for zbarimg to decode.
                control.Size = new Size(400, 120);
                Bitmap bmp = new Bitmap(400, 120);
                control.DrawToBitmap(bmp, new Rectangle(0, 0, 400, 120));
                string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
                bmp.Save(file, ImageFormat.Png);
                Assert.Equal("CODE-128:Control", Helpers.ZbarFile(file));
            }
        }

        [Fact]
        public void DesignerSeesTheDefaultColorsAndFontAndResetsToThem()
        {
            using (BarCodeControl control = new BarCodeControl())
            {
                object[] components = { control, control.BarCode, new BarCodeImage() };
                // The array holds property names and new values in alternating order, which is why
                // the loop below steps by two. The test relies on red and a 12-point Arial
                // differing from every default.
                object[] changes = { "BackColor", Color.Red, "ForeColor", Color.Red, "Font", new Font("Arial", 12) };
                foreach (object component in components)
                    for (int i = 0; i < changes.Length; i += 2)
                    {
                        PropertyDescriptor property = TypeDescriptor.GetProperties(component)[(string)changes[i]];
                        if (property.IsReadOnly)
                            continue;	// BarCodeImage's FontInfo
                        object value = property.GetValue(component);
                        // A property at its default must not ask to be serialized, must ask once
                        // it is changed, and must read its original value again after ResetValue.
                        Assert.False(property.ShouldSerializeValue(component));
                        property.SetValue(component, changes[i + 1]);
                        Assert.True(property.ShouldSerializeValue(component));
                        property.ResetValue(component);
                        Assert.Equal(value, property.GetValue(component));
                    }
            }
        }
    }
}
