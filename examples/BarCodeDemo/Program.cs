/*
 * Builds a barcode from command-line arguments, prints its computed properties, then either saves
 * it as an image or shows it in a window. The last argument always picks the output: the literal
 * show opens a form hosting a BarCodeControl, and anything else is used as the file path.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BraraTia.BarCode;

// BarCodeDemo TYPE DATA [ADDON] OUT.png   saves the barcode as a PNG
// BarCodeDemo TYPE DATA [ADDON] show      shows it in a BarCodeControl
static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // With fewer than three arguments there is no type, data and target, so usage is printed
        // and exit code 2 returned.
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: BarCodeDemo TYPE DATA [ADDON] OUT.png|show");
            return 2;
        }
        // The type name is matched ignoring case; an unknown name makes Enum.Parse throw.
        BarCode barcode = new BarCode((BarCodeType)Enum.Parse(typeof(BarCodeType), args[0], true));
        barcode.Data = args[1];
        // An add-on is read only with four or more arguments, because with exactly three args[2]
        // is the target; TYPE DATA 12 out.png sets the add-on to 12.
        if (args.Length > 3)
            barcode.AddOnData = args[2];
        Console.WriteLine("DataInvalid: " + barcode.DataInvalid);
        Console.WriteLine("FullData:    " + barcode.FullData);
        Console.WriteLine("CheckChars:  " + barcode.CheckChars);
        Console.WriteLine("ModuleCount: " + barcode.ModuleCount);

        string target = args[args.Length - 1];
        if (target != "show")
        {
            barcode.SaveImage(ImageFormat.Png, 2, 100, true, false, null, target);
            return 0;
        }
        BarCodeControl control = new BarCodeControl();
        control.BarCodeType = barcode.BarCodeType;
        control.Data = barcode.Data;
        control.AddOnData = barcode.AddOnData;
        Form form = new Form();
        form.Text = "BarCodeDemo: " + barcode.BarCodeType;
        // The window gives each module two pixels, so 95 modules open at 190 by 120.
        form.ClientSize = new System.Drawing.Size(2 * barcode.ModuleCount, 120);
        control.Dock = DockStyle.Fill;
        form.Controls.Add(control);
        Application.Run(form);
        return 0;
    }
}
