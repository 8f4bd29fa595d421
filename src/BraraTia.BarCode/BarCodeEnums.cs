/*
 * Declares the enumerations shared by the barcode code: combinable flag sets for drawing options,
 * bar shapes, symbology style bits and characteristics, plus single-choice values for orientation,
 * alignment, text position, clear area, invalid-data handling and symbology type. In every [Flags]
 * type, each member is one distinct bit, so members can be ORed together.
 */
using System;
using System.Windows.Forms;
using System.Web;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BraraTia.BarCode
{
    /// <summary>
    /// The bits run from 0x1 to 0x2000000, so any combination fits in the low 26 bits of the long.
    /// </summary>
    [Flags]
    public enum BarCodeDrawFlags : long
    {
        Left = 0x1L,
        Right = 0x2L,
        Center = 0x4L,
        NoDrawBackground = 0x8L,
        UniBarHeight = 0x10L,
        HideMainText = 0x20L,
        HideAddOnText = 0x40L,
        AddOnTextAtTop = 0x80L,
        AddOnTextAtBottom = 0x100L,
        MainTextAtTop = 0x200L,
        MainTextAtBottom = 0x400L,
        NoUpcSmallFont = 0x800L,
        RetainAspectRatio = 0x1000L,
        Top = 0x2000L,
        Bottom = 0x4000L,
        Middle = 0x8000L,
        CalculateSizeOnly = 0x10000L,
        NotPixelAligned = 0x20000L,
        NoStretchText = 0x40000L,
        ShowCode39StartStop = 0x80000L,
        Clip = 0x100000L,
        PaintWholeRect = 0x200000L,
        DrawTextOnly = 0x400000L,
        DrawBackgroundOnly = 0x800000L,
        WidthPerModule = 0x1000000L,
        NoRestoreGraphicsState = 0x2000000L
    }
    /// <summary>
    /// Members are declared out of numeric order, but the values are what define the bits: 0x1 to
    /// 0x8 sit below the three height bits 0x10 to 0x40.
    /// </summary>
    [Flags]
    public enum BarCodeBarStyles :uint
    {
        LongBar = 0x10,
        LowerBar = 0x20,
        HigherBar = 0x40,
        AddOnBar = 0x8,
        MaybeLongBar = 0x1,
        MaybeLongBarForAddOn = 0x2,
        Normal = 0x4
    }
    // The BCS_* bits of BarCodeSpec.bdStyle/bdStyle2 that BarEnumerator tests
    [Flags]
    internal enum BarCodeStyles : uint
    {
        CharInterleaving = 0x1,
        Continuous = 0x2,
        HasStartChar = 0x8,
        HasEndChar = 0x10,
        MiddleChar = 0x20,
        SeparatorChar = 0x40,
        HasAddOn = 0x400,
        TwoBarHeights = 0x800,
        DoubleStartChar = 0x1000,
        OneWidthManyHeights = 0x10000
    }
    // The special chars a spec's CalcCharDef turns into table row -ind-1
    internal enum BarCodeCharsets
    {
        /// <summary>
        /// Under the -ind-1 rule, Start (-1) gives row 0, Stop (-3) gives row 2 and SecondStart
        /// (-5) gives row 4.
        /// </summary>
        Start = -1,
        Middle = -2,
        Stop = -3,
        Separator = -4,
        SecondStart = -5
    }
    [Flags]
    public enum BarCodeCharacteristics :uint
    {
        HasAddOn = 0x1
    }
    /// <summary>
    /// Implicit values run 0 to 3 in the order declared, so the default value is BottomFacing.
    /// </summary>
    public enum BarCodeOrientation
    {
        BottomFacing,
        RightFacing,
        TopFacing,
        LeftFacing
    }
    public enum BarCodeVerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }
    public enum BarCodeHorizontalAlignment
    {
        Left,
        Center,
        Right
    }
    public enum BarCodeTextPosition
    {
        Above,
        Below,
        NotShown
    }
    /// <summary>
    /// This is not a flag set: Right (3) equals Left|Top, so each value must be used alone.
    /// </summary>
    public enum BarCodeClearArea
    {
        Left = 0x1,
        Top = 0x2,
        Right = 0x3,
        Bottom = 0x4,
        Middle = 0x5
    }
    public enum InvalidDataAction
    {
        DisplayNone,
        DisplayTextOnly,
        DisplayDefaultBarCode,
        DisplayInvalid
    }

	/// <summary>
	/// Numbering starts at 1 and skips 30, 32 to 45 and 47 to 51, so zero and those gaps name no
	/// type.
	/// </summary>
	public enum BarCodeType
	{
		EAN13 = 1,
		EAN8 = 2,
		UPCA = 3,
		CODE39CHECK = 4,
		CODABAR = 5,
		CODE39 = 6,
		C2OF5 = 7,
		INTERLEAVED2OF5 = 8,
		UPCE = 9,
		EAN13_2 = 10,
		EAN13_5 = 11,
		EAN8_2 = 12,
		EAN8_5 = 13,
		UPCA_2 = 14,
		UPCA_5 = 15,
		UPCE_2 = 16,
		UPCE_5 = 17,
		EAN128A = 18,
		EAN128B = 19,
		EAN128C = 20,
		CODE93 = 21,
		POSTNET = 22,
		CODE128A = 23,
		CODE128B = 24,
		CODE128C = 25,
		MSIPLESSEYCHECK10 = 26,
		MSIPLESSEYCHECK1010 = 27,
		MSIPLESSEYCHECK11 = 28,
		MSIPLESSEYCHECK1110 = 29,
		ROYALMAIL = 31,
		PLANET = 46,
		MSIPLESSEY = 52
	}
}
