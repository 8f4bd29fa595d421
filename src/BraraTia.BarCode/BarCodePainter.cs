/*
 * Paints a barcode's bars and its human-readable text onto a System.Drawing Graphics, or, with
 * CalculateSizeOnly, works out where they would go without painting. Draw runs fixed steps that
 * pass their results through instance fields. DrawInit settles the draw flags and reads the module
 * count and the first entry of BarTypeWidths from the barcode. CalcActualRect fits the target
 * rectangle to the module count, and PrepareDC builds the fonts and their metrics. CalcPositions
 * turns margins and text height into top and bottom gaps for each kind of bar, DrawBars fills the
 * bars and records where each run of bars starts and ends, and DrawTexts places captions from
 * those records. The measured rectangles are written back to the barcode.
 */
namespace BraraTia.BarCode
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Text;

    /// <summary>
    /// Each instance holds the state for one barcode, one Graphics and one target rectangle. Draw
    /// relies on fields set by earlier steps, so its internal call order must be kept.
    /// </summary>
    internal class BarCodePainter
    {
        /// <summary>
        /// Bit values read only by DrawAlignedChars. Vertical bits are tested in the order TA_TOP,
        /// TA_BOTTOM, TA_VCENTER, and baseline placement is what remains when none of them is set,
        /// so TA_BASELINE acts only by its absence. Horizontal bits are tested as TA_RIGHT, then
        /// TA_CENTER, with left as the fallback.
        /// </summary>
        internal const uint TA_BASELINE = 0x10;
        internal const uint TA_BOTTOM = 0x20;
        internal const uint TA_CENTER = 4;
        internal const uint TA_LEFT = 1;
        internal const uint TA_RIGHT = 2;
        internal const uint TA_TOP = 8;
        internal const uint TA_VCENTER = 0x40;
        private BarCode _barcode;
        private bool _bCopyrightTextAbove;
        private Brush _brushBack;
        private Brush _brushText;
        private Color _clrBack;
        private Color _clrText;
        private string _copyrightText;
        private BarCodeDrawFlags _flags;
        private FontMetric _fm;
        private FontMetric _fmCopyright;
        private FontMetric _fmUPCSmall;
        private Font _fontCopyright;
        private Font _fontNormal;
        private Font _fontOld;
        private Graphics _g;
        /// <summary>
        /// Gaps are distances in Graphics world units, measured inward from the top or bottom edge
        /// of _vrcActualRect2. A bar or text band spans from its top gap down to its bottom gap;
        /// "ForText" gaps mark the outer edge of a text band.
        /// </summary>
        private float _iAddonBottomGap;
        private float _iAddonBottomGapForText;
        private float _iAddonTopGap;
        private float _iAddonTopGapForText;
        private float _iBottomGapForText;
        private float _iCopyrightTextGap;
        private float _iLongBarBottomGap;
        /// <summary>
        /// Module count of the symbol. CalcActualRect divides by it, so zero throws in the integer
        /// division used for the pixel-aligned path.
        /// </summary>
        private int _iModuleNum;
        /// <summary>
        /// First entry of the barcode's BarTypeWidths. CalcPositions and DrawTexts multiply symbol
        /// margins by it before scaling to world units.
        /// </summary>
        private int _iRef;
        private float _iShortBarBottomGap;
        private float _iTopGap;
        private float _iTopGapForText;
        /// <summary>
        /// Run boundaries. Inside the DrawBars loop they hold module positions, with -1 meaning not
        /// yet seen. After the loop they are converted to world X coordinates that DrawTexts uses
        /// to place digits.
        /// </summary>
        private float _nAddOnEnd;
        private float _nAddOnStart;
        private float _nLongBarEnd1;
        private float _nLongBarEnd2;
        private float _nLongBarEnd3;
        private float _nLongBarStart1;
        private float _nLongBarStart2;
        private float _nLongBarStart3;
        private float _nMainBarEnd;
        private float _nMainBarStart;
        private float _nShortBarEnd1;
        private float _nShortBarEnd2;
        private float _nShortBarStart1;
        private float _nShortBarStart2;
        private Random _random;
        private RectangleF _rectOrig;
        private Font _UPCSmallFont;
        private RectangleF _vrcActualRect;
        private RectangleF _vrcActualRect2;
        /// <summary>
        /// Horizontal and vertical scale: a module position p maps to p * UPM / d world units. One
        /// path uses d = module count and the other uses d = 1.
        /// </summary>
        private float _vxd;
        private float _vxUPM;
        private float _vyd;
        private float _vyUPM;

        /// <summary>
        /// Converts the integer rectangle to a RectangleF and defers to the float overload.
        /// </summary>
        public BarCodePainter(BarCode barcode, Graphics g, Rectangle rectOrig, BarCodeDrawFlags flags, Font font, Color foreColor, Color backColor) : this(barcode, g, new RectangleF(rectOrig.Location, rectOrig.Size), flags, font, foreColor, backColor)
        {
        }

        public BarCodePainter(BarCode barcode, Graphics g, RectangleF rectOrig, BarCodeDrawFlags flags, Font font, Color foreColor, Color backColor)
        {
            this._barcode = barcode;
            this._g = g;
            this._rectOrig = rectOrig;
            this._flags = flags;
            this._clrBack = backColor;
            this._clrText = foreColor;
            this._brushText = new SolidBrush(this._clrText);
            // No background brush is created when only measuring, when background painting is
            // turned off, or when backColor is Color.Empty. DrawBars skips the background fill
            // whenever the brush is null.
            if (((this._flags & BarCodeDrawFlags.CalculateSizeOnly) != 0) || ((this._flags & BarCodeDrawFlags.NoDrawBackground) != 0))
            {
                this._brushBack = null;
            }
            else
            {
                this._brushBack = (this._clrBack != Color.Empty) ? new SolidBrush(this._clrBack) : null;
            }
            this._copyrightText = null;
            if (this._copyrightText != null)
            {
                this._random = new Random();
            }
            else
            {
                this._random = null;
            }
        }

        /// <summary>
        /// Sets the drawing area and module scale. With NotPixelAligned the rectangle is used
        /// unchanged, and a module is width / moduleCount world units wide (190 wide with 95
        /// modules gives 2). Otherwise the corners are snapped to whole device pixels, the dominant
        /// edge is cut to an exact whole number of pixels per module, and the result is aligned and
        /// mapped back to world units.
        /// </summary>
        private void CalcActualRect()
        {
            if ((this._flags & BarCodeDrawFlags.NotPixelAligned) != 0)
            {
                RectangleF rectangle = new RectangleF(this._rectOrig.Location, this._rectOrig.Size);
                this._vxUPM = rectangle.Width;
                this._vxd = this._iModuleNum;
                this._vyUPM = this._vxUPM;
                this._vyd = this._vxd;
                this._vrcActualRect = new RectangleF(rectangle.Location, rectangle.Size);
                this._vrcActualRect2 = new RectangleF(this._vrcActualRect.Location, this._vrcActualRect.Size);
            }
            else
            {
                RectangleF rectangle2 = new RectangleF(this._rectOrig.Location, this._rectOrig.Size);
                PointF[] destPoints = new PointF[] { 
                    new PointF(rectangle2.Left, rectangle2.Top), new PointF(rectangle2.Right, rectangle2.Top), new PointF(rectangle2.Right, rectangle2.Bottom), new PointF(rectangle2.Left, rectangle2.Bottom)
                 };
                // Converting to device space lets the pixel snapping account for any world
                // transform on the Graphics, including scale, rotation and mirroring.
                this._g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, destPoints);
                for (int m = 0; m < 4; m++)
                {
                    destPoints[m].X = (int)(destPoints[m].X + 0.5f);
                    destPoints[m].Y = (int)(destPoints[m].Y + 0.5f);
                }
                PointF[] originalPoints = (PointF[])destPoints.Clone();
                // Picks the axis along which the top edge mostly runs. The first branch handles
                // near-horizontal edges and the second handles near-vertical ones, so rotated
                // output still snaps along its bar direction.
                if (Math.Abs(destPoints[1].X - destPoints[0].X) >= Math.Abs(destPoints[1].Y - destPoints[0].Y))
                {
                    int unitsPerModule;
                    int deltaX = (int)((destPoints[1].X - destPoints[0].X) + 0.5f);
                    // Integer division truncates toward zero. For example, a span of 203 pixels
                    // and 95 modules gives 2 pixels per module and an aligned span of 190. A span
                    // shorter than the module count would give 0, so it is forced to +1 or -1 with
                    // the span's sign, and the symbol then overflows rather than collapsing to
                    // nothing.
                    if ((unitsPerModule = deltaX / this._iModuleNum) == 0)
                    {
                        if (deltaX >= 0)
                        {
                            unitsPerModule = 1;
                        }
                        else
                        {
                            unitsPerModule = -1;
                        }
                    }
                    int alignedSpan = this._iModuleNum * unitsPerModule;
                    // Slope is the cross-axis change per unit of the dominant axis. The right
                    // corners are moved along the same line, so any rotation angle is kept while
                    // the length changes to alignedSpan.
                    float slope = (deltaX == 0) ? 0f : ((destPoints[1].Y - destPoints[0].Y) / deltaX);
                    destPoints[1].Y = (int)((destPoints[0].Y + (alignedSpan * slope)) + 0.5f);
                    destPoints[1].X = (int)((destPoints[0].X + alignedSpan) + 0.5f);
                    destPoints[2].Y = (int)((destPoints[3].Y + (alignedSpan * slope)) + 0.5f);
                    destPoints[2].X = (int)((destPoints[3].X + alignedSpan) + 0.5f);
                    // Shrinks the bar height by the same factor as the width. For example, a span
                    // reduced from 203 to 190 gives a scale of about 0.936, and a 100-pixel left
                    // edge becomes about 94. Points 2 and 3 are rebuilt from points 1 and 0 along
                    // the scaled edge vector.
                    if ((this._flags & BarCodeDrawFlags.RetainAspectRatio) != 0)
                    {
                        float scale = (deltaX == 0) ? 0f : ((destPoints[1].X - destPoints[0].X) / deltaX);
                        destPoints[2].X = (int)((destPoints[1].X + ((destPoints[2].X - destPoints[1].X) * scale)) + 0.5f);
                        destPoints[2].Y = (int)((destPoints[1].Y + ((destPoints[2].Y - destPoints[1].Y) * scale)) + 0.5f);
                        destPoints[3].X = (int)((destPoints[0].X + ((destPoints[3].X - destPoints[0].X) * scale)) + 0.5f);
                        destPoints[3].Y = (int)((destPoints[0].Y + ((destPoints[3].Y - destPoints[0].Y) * scale)) + 0.5f);
                    }
                }
                else
                {
                    int alignedSpan;
                    int unitsPerModule;
                    int deltaY = (int)((destPoints[1].Y - destPoints[0].Y) + 0.5f);
                    if ((unitsPerModule = deltaY / this._iModuleNum) == 0)
                    {
                        if (deltaY >= 0)
                        {
                            unitsPerModule = 1;
                        }
                        else
                        {
                            unitsPerModule = -1;
                        }
                    }
                    alignedSpan = this._iModuleNum * unitsPerModule;
                    float slope = (deltaY == 0) ? 0f : ((destPoints[1].X - destPoints[0].X) / deltaY);
                    destPoints[1].X = (int)((destPoints[0].X + (alignedSpan * slope)) + 0.5f);
                    destPoints[1].Y = (int)((destPoints[0].Y + alignedSpan) + 0.5f);
                    destPoints[2].X = (int)((destPoints[3].X + (alignedSpan * slope)) + 0.5f);
                    destPoints[2].Y = (int)((destPoints[3].Y + alignedSpan) + 0.5f);
                    if ((this._flags & BarCodeDrawFlags.RetainAspectRatio) != 0)
                    {
                        float scale = (deltaY == 0) ? 0f : ((destPoints[1].Y - destPoints[0].Y) / deltaY);
                        destPoints[2].X = (int)((destPoints[1].X + ((destPoints[2].X - destPoints[1].X) * scale)) + 0.5f);
                        destPoints[2].Y = (int)((destPoints[1].Y + ((destPoints[2].Y - destPoints[1].Y) * scale)) + 0.5f);
                        destPoints[3].X = (int)((destPoints[0].X + ((destPoints[3].X - destPoints[0].X) * scale)) + 0.5f);
                        destPoints[3].Y = (int)((destPoints[0].Y + ((destPoints[3].Y - destPoints[0].Y) * scale)) + 0.5f);
                    }
                }
                // Horizontal alignment. Right moves the new top-right corner onto the original
                // one, and Center moves it by half that distance. Left is the default and leaves
                // the top-left corner fixed. For example, an original right edge at 213 and a new
                // one at 200 shift by 13 for Right and by (int)(6.5 + 0.5) = 7 for Center.
                int offsetX = 0;
                int offsetY = 0;
                if ((this._flags & BarCodeDrawFlags.Right) != 0)
                {
                    offsetX = (int)((originalPoints[1].X - destPoints[1].X) + 0.5f);
                    offsetY = (int)((originalPoints[1].Y - destPoints[1].Y) + 0.5f);
                }
                else if ((this._flags & BarCodeDrawFlags.Center) != 0)
                {
                    offsetX = (int)((((originalPoints[1].X - destPoints[1].X) / 2f) + 0.5f));
                    offsetY = (int)((((originalPoints[1].Y - destPoints[1].Y) / 2f) + 0.5f));
                }
                if ((offsetX != 0) || (offsetY != 0))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        destPoints[i].X = (int)((destPoints[i].X + offsetX) + 0.5f);
                        destPoints[i].Y = (int)((destPoints[i].Y + offsetY) + 0.5f);
                    }
                }
                // Vertical alignment only matters when RetainAspectRatio has shortened the height.
                // Bottom matches the bottom edge: point 2 for Right, the bottom-edge midpoint for
                // Center, and point 3 otherwise. Middle halves that offset using integer division,
                // which truncates toward zero.
                if (((this._flags & BarCodeDrawFlags.RetainAspectRatio) != 0) && (((this._flags & BarCodeDrawFlags.Bottom) != 0) || ((this._flags & BarCodeDrawFlags.Middle) != 0)))
                {
                    if ((this._flags & BarCodeDrawFlags.Right) != 0)
                    {
                        offsetX = (int)((originalPoints[2].X - destPoints[2].X) + 0.5f);
                        offsetY = (int)((originalPoints[2].Y - destPoints[2].Y) + 0.5f);
                    }
                    else if ((this._flags & BarCodeDrawFlags.Center) != 0)
                    {
                        offsetX = (int)((((originalPoints[2].X + originalPoints[3].X) / 2f) - ((destPoints[2].X + destPoints[3].X) / 2f)) + 0.5f);
                        offsetY = (int)((((originalPoints[2].Y + originalPoints[3].Y) / 2f) - ((destPoints[2].Y + destPoints[3].Y) / 2f)) + 0.5f);
                    }
                    else
                    {
                        offsetX = (int)((originalPoints[3].X - destPoints[3].X) + 0.5f);
                        offsetY = (int)((originalPoints[3].Y - destPoints[3].Y) + 0.5f);
                    }
                    if ((this._flags & BarCodeDrawFlags.Middle) != 0)
                    {
                        offsetX /= 2;
                        offsetY /= 2;
                    }
                    if ((offsetX != 0) || (offsetY != 0))
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            destPoints[j].X = (int)((destPoints[j].X + offsetX) + 0.5f);
                            destPoints[j].Y = (int)((destPoints[j].Y + offsetY) + 0.5f);
                        }
                    }
                }
                // Back in world units, the scale is taken from the X difference of the diagonal
                // corners divided by the module count, with the divisors set to 1. The vertical
                // scale copies the horizontal one, so vertical margins scale with module width.
                this._g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, destPoints);
                this._vxUPM = (destPoints[2].X - destPoints[0].X) / this._iModuleNum;
                this._vxd = 1f;
                this._vyUPM = this._vxUPM;
                this._vyd = 1f;
                rectangle2 = new RectangleF(destPoints[0].X, destPoints[0].Y, destPoints[2].X - destPoints[0].X, destPoints[2].Y - destPoints[0].Y);
                this._vrcActualRect = new RectangleF(rectangle2.Location, rectangle2.Size);
                this._vrcActualRect2 = new RectangleF(this._vrcActualRect.Location, this._vrcActualRect.Size);
            }
        }

        /// <summary>
        /// Works out top and bottom gaps for long bars, short bars and add-on bars from the
        /// symbol's margins, the text height and the text offsets stored on the barcode. It also
        /// sets MainTextAtBottom or AddOnTextAtTop when no side was chosen, because DrawTexts reads
        /// those flags to decide where captions go. The two-bar-height case, unless UniBarHeight is
        /// set, lets long bars reach down into the text line while short bars stop above it.
        /// </summary>
        private void CalcPositions()
        {
            BarCodeSymbol symbol = this._barcode._symbol;
            uint style = symbol.GetStyle();
            // Margins are scaled by _iRef and by the vertical world units per module, then divided
            // by the vertical divisor.
            float topMargin = (symbol.GetMargin(BarCodeClearArea.Top) * this._iRef) * this._vyUPM;
            float bottomMargin = (symbol.GetMargin(BarCodeClearArea.Bottom) * this._iRef) * this._vyUPM;
            topMargin /= this._vyd;
            bottomMargin /= this._vyd;
            if (((style & BarCodeSpec.BCS_2BARHEIGHTS) != 0) && ((this._flags & BarCodeDrawFlags.UniBarHeight) == 0))
            {
                if ((this._flags & BarCodeDrawFlags.HideMainText) != 0)
                {
                    this._iLongBarBottomGap = bottomMargin;
                    // With the main text hidden, short bars still stop short of the long bars, by
                    // half of the text height plus leading minus descent, so the two heights stay
                    // visible.
                    this._iShortBarBottomGap = bottomMargin + ((this._fm.tmHeight + this._fm.InternalLeading) - this._fm.CellDescent) / 2f;
                    this._iTopGap = topMargin;
                    if ((this._flags & BarCodeDrawFlags.HideAddOnText) != 0)
                    {
                        this._iAddonBottomGap = this._iLongBarBottomGap;
                        this._iAddonTopGap = this._iTopGap;
                        return;
                    }
                    if ((this._flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
                    {
                        this._iAddonBottomGapForText = this._iLongBarBottomGap;
                        this._iAddonBottomGap = (this._iLongBarBottomGap + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                        this._iAddonTopGap = this._iTopGap;
                        return;
                    }
                    // Add-on text goes above the add-on bars by default. The flag is set here so
                    // that DrawTexts takes its top-band branch.
                    this._flags |= BarCodeDrawFlags.AddOnTextAtTop;
                    this._iAddonTopGapForText = this._iTopGap;
                    this._iAddonTopGap = (this._iAddonTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                    return;
                }
                if ((this._flags & BarCodeDrawFlags.MainTextAtTop) != 0)
                {
                    this._iTopGapForText = topMargin;
                    this._iTopGap = (this._iTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iLongBarBottomGap = bottomMargin;
                    this._iShortBarBottomGap = (this._iLongBarBottomGap + this._fm.InternalLeading) + (this._fm.CellAscent / 2f);
                    if ((this._flags & BarCodeDrawFlags.HideAddOnText) != 0)
                    {
                        this._iAddonBottomGap = this._iLongBarBottomGap;
                        this._iAddonTopGap = this._iTopGap;
                        return;
                    }
                    if ((this._flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
                    {
                        this._iAddonBottomGapForText = this._iLongBarBottomGap;
                        this._iAddonBottomGap = (this._iAddonBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                        this._iAddonTopGap = this._iTopGap;
                        return;
                    }
                    this._flags |= BarCodeDrawFlags.AddOnTextAtTop;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                    this._iAddonTopGapForText = this._iTopGapForText;
                    this._iAddonTopGap = this._iTopGap;
                    return;
                }
                this._flags |= BarCodeDrawFlags.MainTextAtBottom;
                this._iBottomGapForText = bottomMargin;
                this._iTopGap = topMargin;
                // With a custom message, long bars end above the text line and short bars end
                // higher still. Otherwise short bars end just above the text, and long bars reach
                // one descent plus half an ascent further down, between the digit groups.
                if (this._barcode._acMsg != null)
                {
                    this._iLongBarBottomGap = (this._iBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iShortBarBottomGap = (this._iLongBarBottomGap + this._fm.CellDescent) + (this._fm.CellAscent / 2f);
                }
                else
                {
                    this._iShortBarBottomGap = (this._iBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iLongBarBottomGap = (this._iShortBarBottomGap - this._fm.CellDescent) - (this._fm.CellAscent / 2f);
                }
                if ((this._flags & BarCodeDrawFlags.HideAddOnText) != 0)
                {
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                    this._iAddonTopGap = this._iTopGap;
                }
                else if ((this._flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
                {
                    this._iAddonBottomGapForText = this._iBottomGapForText;
                    if (this._barcode._acMsg != null)
                    {
                        this._iAddonBottomGap = this._iLongBarBottomGap;
                    }
                    else
                    {
                        this._iAddonBottomGap = this._iShortBarBottomGap;
                    }
                    this._iAddonTopGap = this._iTopGap;
                }
                else
                {
                    this._flags |= BarCodeDrawFlags.AddOnTextAtTop;
                    this._iAddonTopGapForText = this._iTopGap;
                    this._iAddonTopGap = (this._iAddonTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                }
            }
            else if ((this._flags & BarCodeDrawFlags.HideMainText) != 0)
            {
                if ((this._flags & BarCodeDrawFlags.HideAddOnText) != 0)
                {
                    this._iAddonBottomGap = bottomMargin;
                    this._iAddonTopGap = topMargin;
                    this._iLongBarBottomGap = bottomMargin;
                    this._iShortBarBottomGap = bottomMargin;
                    this._iTopGap = topMargin;
                }
                else if ((this._flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
                {
                    this._iAddonBottomGapForText = bottomMargin;
                    this._iAddonBottomGap = (this._iAddonBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iAddonTopGap = topMargin;
                    this._iLongBarBottomGap = this._iAddonBottomGapForText;
                    this._iShortBarBottomGap = this._iLongBarBottomGap;
                    this._iTopGap = topMargin;
                }
                else
                {
                    this._flags |= BarCodeDrawFlags.AddOnTextAtTop;
                    this._iAddonTopGapForText = topMargin;
                    this._iAddonTopGap = (this._iAddonTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iAddonBottomGap = bottomMargin;
                    this._iLongBarBottomGap = this._iAddonBottomGap;
                    this._iShortBarBottomGap = this._iAddonBottomGap;
                    this._iTopGap = this._iAddonTopGapForText;
                }
            }
            else if ((this._flags & BarCodeDrawFlags.MainTextAtTop) != 0)
            {
                if ((this._flags & BarCodeDrawFlags.HideAddOnText) != 0)
                {
                    this._iTopGapForText = topMargin;
                    this._iTopGap = (this._iTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iLongBarBottomGap = bottomMargin;
                    this._iShortBarBottomGap = bottomMargin;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                    this._iAddonTopGap = this._iTopGap;
                }
                else if ((this._flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
                {
                    this._iAddonBottomGapForText = bottomMargin;
                    this._iAddonBottomGap = (this._iAddonBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iTopGapForText = topMargin;
                    this._iTopGap = (this._iTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iLongBarBottomGap = this._iAddonBottomGapForText;
                    this._iShortBarBottomGap = this._iLongBarBottomGap;
                    this._iAddonTopGap = this._iTopGap;
                }
                else
                {
                    this._flags |= BarCodeDrawFlags.AddOnTextAtTop;
                    this._iTopGapForText = topMargin;
                    this._iTopGap = (this._iTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iLongBarBottomGap = bottomMargin;
                    this._iShortBarBottomGap = bottomMargin;
                    this._iAddonTopGapForText = this._iTopGapForText;
                    this._iAddonTopGap = this._iTopGap;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                }
            }
            else
            {
                // Main text goes below the bars by default. Every branch here reserves one text
                // line at the bottom, and the add-on bars either share it or keep their own text
                // band at the top.
                this._flags |= BarCodeDrawFlags.MainTextAtBottom;
                if ((this._flags & BarCodeDrawFlags.HideAddOnText) != 0)
                {
                    this._iBottomGapForText = bottomMargin;
                    this._iLongBarBottomGap = (this._iBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iShortBarBottomGap = this._iLongBarBottomGap;
                    this._iTopGap = topMargin;
                    this._iAddonTopGap = this._iTopGap;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                }
                else if ((this._flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
                {
                    this._iBottomGapForText = bottomMargin;
                    this._iLongBarBottomGap = (this._iBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iShortBarBottomGap = this._iLongBarBottomGap;
                    this._iTopGap = topMargin;
                    this._iAddonBottomGapForText = this._iBottomGapForText;
                    this._iAddonTopGap = this._iTopGap;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                }
                else
                {
                    this._flags |= BarCodeDrawFlags.AddOnTextAtTop;
                    this._iBottomGapForText = bottomMargin;
                    this._iLongBarBottomGap = (this._iBottomGapForText + this._fm.tmHeight) - this._barcode._raiseBottomTextBy;
                    this._iShortBarBottomGap = this._iLongBarBottomGap;
                    this._iAddonTopGapForText = topMargin;
                    this._iAddonTopGap = (this._iAddonTopGapForText + this._fm.tmHeight) - this._barcode._lowerTopTextBy;
                    this._iTopGap = this._iAddonTopGapForText;
                    this._iAddonBottomGap = this._iLongBarBottomGap;
                }
            }
        }

        /// <summary>
        /// Entry point. Init, rectangle fitting, fonts and gap calculation must run in this order,
        /// because each step reads fields the previous one set. If textOnlyString is null and
        /// DrawTextOnly is set, a caption is built from the barcode's data.
        /// </summary>
        public void Draw(string textOnlyString)
        {
            this.DrawInit();
            this.CalcActualRect();
            this.PrepareDC();
            this.CalcPositions();
            Region clip = null;
            // The current clip is saved and narrowed to the caller's rectangle, so bars that
            // overflow after pixel snapping are cut off. It is restored after the text is drawn.
            if (((this._flags & BarCodeDrawFlags.Clip) != 0) && ((this._flags & BarCodeDrawFlags.CalculateSizeOnly) == 0))
            {
                clip = this._g.Clip;
                this._g.IntersectClip(this._rectOrig);
            }
            this.DrawBars();
            // Text is skipped when only measuring or drawing the background. DrawTextOnly replaces
            // the normal caption layout with one centred string.
            if (((this._flags & BarCodeDrawFlags.CalculateSizeOnly) == 0) && ((this._flags & BarCodeDrawFlags.DrawBackgroundOnly) == 0))
            {
                if ((this._flags & BarCodeDrawFlags.DrawTextOnly) != 0)
                {
                    this.DrawTextOnly(textOnlyString);
                }
                else
                {
                    this.DrawTexts();
                }
            }
            if (clip != null)
            {
                this._g.Clip = clip;
            }
            this.DrawEnd();
        }

        /// <summary>
        /// Draws len characters from text starting at off, with (x, y) treated as a reference
        /// point. DrawString puts the top of the text cell at y, so the vertical offset moves the
        /// cell up by the full cell height for bottom, half of it for vcenter, and the ascent for
        /// baseline. Horizontal alignment is done through StringFormat relative to x.
        /// </summary>
        private static void DrawAlignedChars(Graphics g, char[] text, int off, int len, float x, float y, Font font, FontMetric fm, Brush brush, uint align)
        {
            float offsetY;
            if ((align & TA_TOP) != 0)
            {
                offsetY = 0f;
            }
            else if ((align & TA_BOTTOM) != 0)
            {
                offsetY = -(fm.CellAscent + fm.CellDescent);
            }
            else if ((align & TA_VCENTER) != 0)
            {
                offsetY = -(fm.CellAscent + fm.CellDescent) / 2f;
            }
            else
            {
                offsetY = -fm.CellAscent;
            }
            string str = new string(text, off, len);
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            if ((align & TA_RIGHT) != 0)
            {
                format.Alignment = StringAlignment.Far;
            }
            else if ((align & TA_CENTER) != 0)
            {
                format.Alignment = StringAlignment.Center;
            }
            else
            {
                format.Alignment = StringAlignment.Near;
            }
            g.DrawString(str, font, brush, x, y + offsetY, format);
        }

        /// <summary>
        /// Paints the background and every bar, and records the run boundaries and actual
        /// rectangles for DrawTexts and the barcode. Bars come from EnumerateBars(1) with X and
        /// Width in module units, which are scaled to world units for each rectangle.
        /// </summary>
        private void DrawBars()
        {
            int lastBarWidth = 0;
            int lastBarX = 0;
            RectangleF barRect = new RectangleF(0f, 0f, 0f, 0f);
            uint symbolStyle = this._barcode._symbol.GetStyle();
            if (((this._brushBack != null) && ((this._flags & BarCodeDrawFlags.CalculateSizeOnly) == 0)) && ((this._flags & BarCodeDrawFlags.NoDrawBackground) == 0))
            {
                this._g.FillRectangle(this._brushBack, this._vrcActualRect);
                if ((this._flags & BarCodeDrawFlags.PaintWholeRect) != 0)
                {
                    this._g.FillRectangle(this._brushBack, this._rectOrig);
                }
            }
            this._nMainBarStart = -1f;
            this._nMainBarEnd = -1f;
            this._nAddOnStart = -1f;
            this._nAddOnEnd = -1f;
            this._nLongBarStart1 = -1f;
            this._nLongBarEnd1 = -1f;
            this._nLongBarStart2 = -1f;
            this._nLongBarEnd2 = -1f;
            this._nLongBarStart3 = -1f;
            this._nLongBarEnd3 = -1f;
            this._nShortBarStart1 = -1f;
            this._nShortBarEnd1 = -1f;
            this._nShortBarStart2 = -1f;
            this._nShortBarEnd2 = -1f;
            BarCodeBarStyles lastPrintedBarStyle = 0;
            BarEnumerator enumerator = this._barcode.EnumerateBars(1);
            while (enumerator.MoveNext())
            {
                float topGap;
                float bottomGap;
                Bar current = (Bar) enumerator.Current;
                int x = current.X;
                int width = current.Width;
                BarCodeBarStyles style = current.Style;
                // The add-on style is checked before the long style, so an add-on bar always uses
                // the add-on gaps whatever its height style.
                if ((style & BarCodeBarStyles.AddOnBar) != 0)
                {
                    topGap = this._iAddonTopGap;
                    bottomGap = this._iAddonBottomGap;
                }
                else if ((style & BarCodeBarStyles.LongBar) != 0)
                {
                    topGap = this._iTopGap;
                    bottomGap = this._iLongBarBottomGap;
                }
                else
                {
                    topGap = this._iTopGap;
                    bottomGap = this._iShortBarBottomGap;
                }
                barRect.X = this._vrcActualRect2.X + (((x * this._vxUPM) / this._vxd));
                barRect.Width = ((width * this._vxUPM) / this._vxd);
                // Gaps are added when the vertical divisor is positive and subtracted otherwise,
                // so bars stay inside the area if the vertical scale is negative.
                barRect.Y = this._vrcActualRect2.Y + ((this._vyd > 0f) ? topGap : -topGap);
                barRect.Height = (((this._vrcActualRect2.Y + this._vrcActualRect2.Height) - ((this._vyd > 0f) ? bottomGap : -bottomGap)) - barRect.Y);
                if ((symbolStyle & BarCodeSpec.BCS_1WIDTHxHEIGHTS) != 0)
                {
                    if (this._barcode._type == BarCodeType.POSTNET)
                    {
                        // For POSTNET, short bars keep only the bottom 3/7 of the height. For
                        // example, a height of 70 gives a short bar starting 40 down with a height
                        // of 30.
                        float shortPart = (barRect.Height * 4f) / 7f;
                        if ((style & BarCodeBarStyles.LongBar) == 0)
                        {
                            barRect.Y += shortPart;
                            barRect.Height -= shortPart;
                        }
                    }
                    else if (this._barcode._type == BarCodeType.ROYALMAIL)
                    {
                        // For ROYALMAIL the height is split into parts of 8/21. Lower bars drop
                        // the top part, higher bars drop the bottom part, and bars with neither
                        // style keep only the middle 5/21. For example, a height of 21 gives
                        // heights of 13, 13 and 5.
                        float partHeight = (barRect.Height * 8f) / 21f;
                        if ((style & BarCodeBarStyles.LongBar) == 0)
                        {
                            if ((style & BarCodeBarStyles.LowerBar) != 0)
                            {
                                barRect.Y += partHeight;
                                barRect.Height -= partHeight;
                            }
                            else if ((style & BarCodeBarStyles.HigherBar) != 0)
                            {
                                barRect.Height -= partHeight;
                            }
                            else
                            {
                                barRect.Y += partHeight;
                                barRect.Height -= 2f * partHeight;
                            }
                        }
                    }
                }
                // The main run starts at the first bar of any kind and ends at the right edge of
                // the last non-add-on bar. The add-on run spans the first through the last add-on
                // bar.
                if (this._nMainBarStart == -1f)
                {
                    this._nMainBarStart = x;
                }
                if ((style & BarCodeBarStyles.AddOnBar) == 0)
                {
                    this._nMainBarEnd = x + width;
                }
                if (((style & BarCodeBarStyles.AddOnBar) != 0) && (this._nAddOnStart == -1f))
                {
                    this._nAddOnStart = x;
                }
                if ((style & BarCodeBarStyles.AddOnBar) != 0)
                {
                    this._nAddOnEnd = x + width;
                }
                // Run boundaries are recorded at changes between long and short bars, using the
                // right edge of the previous bar. A long run therefore starts where the preceding
                // short bar ends, or at 0 for a leading long bar. Up to three long runs and two
                // short runs are kept, and further changes are ignored. A long, short, long,
                // short, long pattern fills all five.
                if (((lastPrintedBarStyle & BarCodeBarStyles.LongBar) != 0) && ((style & BarCodeBarStyles.LongBar) == 0))
                {
                    if ((this._nLongBarStart1 != -1f) && (this._nLongBarEnd1 == -1f))
                    {
                        this._nLongBarEnd1 = lastBarX + lastBarWidth;
                    }
                    else if ((this._nLongBarStart2 != -1f) && (this._nLongBarEnd2 == -1f))
                    {
                        this._nLongBarEnd2 = lastBarX + lastBarWidth;
                    }
                    else if ((this._nLongBarStart3 != -1f) && (this._nLongBarEnd3 == -1f))
                    {
                        this._nLongBarEnd3 = lastBarX + lastBarWidth;
                    }
                    if (this._nShortBarStart1 == -1f)
                    {
                        this._nShortBarStart1 = lastBarX + lastBarWidth;
                    }
                    else if (this._nShortBarStart2 == -1f)
                    {
                        this._nShortBarStart2 = lastBarX + lastBarWidth;
                    }
                }
                else if (((lastPrintedBarStyle & BarCodeBarStyles.LongBar) == 0) && ((style & BarCodeBarStyles.LongBar) != 0))
                {
                    if ((this._nShortBarStart1 != -1f) && (this._nShortBarEnd1 == -1f))
                    {
                        this._nShortBarEnd1 = lastBarX + lastBarWidth;
                    }
                    else if ((this._nShortBarStart2 != -1f) && (this._nShortBarEnd2 == -1f))
                    {
                        this._nShortBarEnd2 = lastBarX + lastBarWidth;
                    }
                    if (this._nLongBarStart1 == -1f)
                    {
                        this._nLongBarStart1 = lastBarX + lastBarWidth;
                    }
                    else if (this._nLongBarStart2 == -1f)
                    {
                        this._nLongBarStart2 = lastBarX + lastBarWidth;
                    }
                    else if (this._nLongBarStart3 == -1f)
                    {
                        this._nLongBarStart3 = lastBarX + lastBarWidth;
                    }
                }
                lastPrintedBarStyle = style;
                lastBarX = x;
                lastBarWidth = width;
                // The loop still runs when painting is suppressed, because the run positions and
                // rectangles are needed for measuring and text-only drawing.
                if ((((((this._flags & BarCodeDrawFlags.CalculateSizeOnly) == 0) && ((this._flags & BarCodeDrawFlags.DrawTextOnly) == 0)) && ((this._flags & BarCodeDrawFlags.DrawBackgroundOnly) == 0)) && ((topGap + bottomGap) < this._vrcActualRect2.Width)))
                {
                    this._g.FillRectangle(this._brushText, barRect);
                }
            }
            // Converts module positions to world X. A boundary still at -1 becomes one module to
            // the left of the area.
            this._nMainBarStart = this._vrcActualRect2.X + ((this._nMainBarStart * this._vxUPM) / this._vxd);
            this._nMainBarEnd = this._vrcActualRect2.X + ((this._nMainBarEnd * this._vxUPM) / this._vxd);
            this._nAddOnStart = this._vrcActualRect2.X + ((this._nAddOnStart * this._vxUPM) / this._vxd);
            this._nAddOnEnd = this._vrcActualRect2.X + ((this._nAddOnEnd * this._vxUPM) / this._vxd);
            this._nLongBarStart1 = this._vrcActualRect2.X + ((this._nLongBarStart1 * this._vxUPM) / this._vxd);
            this._nLongBarEnd1 = this._vrcActualRect2.X + ((this._nLongBarEnd1 * this._vxUPM) / this._vxd);
            this._nLongBarStart2 = this._vrcActualRect2.X + ((this._nLongBarStart2 * this._vxUPM) / this._vxd);
            this._nLongBarEnd2 = this._vrcActualRect2.X + ((this._nLongBarEnd2 * this._vxUPM) / this._vxd);
            this._nLongBarStart3 = this._vrcActualRect2.X + ((this._nLongBarStart3 * this._vxUPM) / this._vxd);
            this._nLongBarEnd3 = this._vrcActualRect2.X + ((this._nLongBarEnd3 * this._vxUPM) / this._vxd);
            this._nShortBarStart1 = this._vrcActualRect2.X + ((this._nShortBarStart1 * this._vxUPM) / this._vxd);
            this._nShortBarEnd1 = this._vrcActualRect2.X + ((this._nShortBarEnd1 * this._vxUPM) / this._vxd);
            this._nShortBarStart2 = this._vrcActualRect2.X + ((this._nShortBarStart2 * this._vxUPM) / this._vxd);
            this._nShortBarEnd2 = this._vrcActualRect2.X + ((this._nShortBarEnd2 * this._vxUPM) / this._vxd);
            // Reports the main bar area from the first to the last main bar, and from the top gap
            // down to the long-bar bottom gap. The add-on area is reported the same way; with no
            // add-on bars its start and end are the same point, so its width is zero.
            this._barcode.SetActualMainRectangle(this._nMainBarStart, this._vrcActualRect2.Y + this._iTopGap, this._nMainBarEnd - this._nMainBarStart, ((this._vrcActualRect2.Y + this._vrcActualRect2.Height) - (this._vrcActualRect2.Y + this._iTopGap)) - this._iLongBarBottomGap);
            barRect = this._barcode.ActualAddOnRectangle;
            this._barcode.SetActualAddOnRectangle(this._nAddOnStart, this._vrcActualRect2.Y + this._iAddonTopGap, this._nAddOnEnd - this._nAddOnStart, ((this._vrcActualRect2.Y + this._vrcActualRect2.Height) - (this._vrcActualRect2.Y + this._iAddonTopGap)) - this._iAddonBottomGap);
        }

        private void DrawEnd()
        {
            this._barcode.SetActualRectangle(this._vrcActualRect.X, this._vrcActualRect.Y, this._vrcActualRect.Width, this._vrcActualRect.Height);
        }

        /// <summary>
        /// Resets per-draw state and settles the flags before layout. Postal types always hide the
        /// main text. When both sides are requested, AddOnTextAtTop wins for add-on text and
        /// MainTextAtBottom wins for main text, so CalcPositions sees at most one side for each.
        /// </summary>
        private void DrawInit()
        {
            this._iCopyrightTextGap = 0f;
            this._bCopyrightTextAbove = (this._random == null) || ((this._random.Next(1) % 2) == 0);
            this._fontCopyright = null;
            this._fontOld = null;
            this._UPCSmallFont = null;
            if (((this._barcode._type == BarCodeType.POSTNET) || (this._barcode._type == BarCodeType.PLANET)) || (this._barcode._type == BarCodeType.ROYALMAIL))
            {
                this._flags |= BarCodeDrawFlags.HideMainText;
            }
            if ((this._flags & BarCodeDrawFlags.AddOnTextAtTop) != 0)
            {
                this._flags &= ~BarCodeDrawFlags.AddOnTextAtBottom;
            }
            if ((this._flags & BarCodeDrawFlags.MainTextAtBottom) != 0)
            {
                this._flags &= ~BarCodeDrawFlags.MainTextAtTop;
            }
            this._iRef = this._barcode.BarTypeWidths[0];
            this._iModuleNum = this._barcode.ModuleCount;
        }

        /// <summary>
        /// Draws one string centred on the caller's rectangle, with its baseline at the vertical
        /// middle. With no text given, it joins the original data and the add-on data with " / ",
        /// for example "123 / 45", or uses whichever part exists.
        /// </summary>
        private void DrawTextOnly(string text)
        {
            if (text == null)
            {
                StringBuilder sb = new StringBuilder();
                if (this._barcode._acOrigData != null)
                {
                    sb.Append(this._barcode._acOrigData);
                }
                if (this._barcode._acOrigAddOnData != null)
                {
                    sb.Append(" / ");
                    sb.Append(this._barcode._acOrigAddOnData);
                }
                text = sb.ToString();
            }
            float x = this._rectOrig.X + (this._rectOrig.Width / 2f);
            float y = this._rectOrig.Y + (this._rectOrig.Height / 2f);
            DrawAlignedChars(this._g, text.ToCharArray(), 0, text.Length, x, y, this._fontNormal, this._fm, this._brushText, TA_BASELINE | TA_CENTER);
        }

        /// <summary>
        /// Places the add-on caption and then the main caption using the run positions from
        /// DrawBars and the gaps from CalcPositions. Each caption is drawn either centred as one
        /// string (NoStretchText) or one character at a time in equal slots across its bars.
        /// </summary>
        private void DrawTexts()
        {
            RectangleF barRect = new RectangleF(0f, 0f, 0f, 0f);
            uint symbolStyle = this._barcode._symbol.GetStyle();
            char[] addOnCaption = this.GetAddOnCaption();
            if (addOnCaption != null)
            {
                if ((this._flags & BarCodeDrawFlags.HideAddOnText) == 0)
                {
                    barRect.X = this._nAddOnStart;
                    barRect.Width = this._nAddOnEnd - barRect.X;
                    if ((this._flags & BarCodeDrawFlags.AddOnTextAtTop) != 0)
                    {
                        // The add-on text band lies between its outer text gap and the add-on bar
                        // gap, on the side chosen in CalcPositions, and the text is hung from the
                        // band's top.
                        barRect.Y = this._vrcActualRect2.Y + ((this._vyd > 0f) ? this._iAddonTopGapForText : -this._iAddonTopGapForText);
                        barRect.Height = (this._vrcActualRect2.Y - barRect.Y) + ((this._vyd > 0f) ? this._iAddonTopGap : -this._iAddonTopGap);
                    }
                    else
                    {
                        barRect.Y = (this._vrcActualRect2.Y + this._vrcActualRect2.Height) - ((this._vyd > 0f) ? this._iAddonBottomGap : -this._iAddonBottomGap);
                        barRect.Height = (((this._vrcActualRect2.Y + this._vrcActualRect2.Height) - barRect.Y) - ((this._vyd > 0f) ? this._iAddonBottomGapForText : -this._iAddonBottomGapForText));
                    }
                    float textX;
                    float textY;
                    if ((this._flags & BarCodeDrawFlags.NoStretchText) != 0)
                    {
                        textX = barRect.X + (barRect.Width / 2f);
                        textY = barRect.Y;
                        DrawAlignedChars(this._g, addOnCaption, 0, addOnCaption.Length, textX, textY, this._fontNormal, this._fm, this._brushText, TA_TOP | TA_CENTER);
                    }
                    else
                    {
                        // Character j of n is centred at X + W*(2j+1)/(2n). For example, with n =
                        // 5 and W = 100 the centres are at 10, 30, 50, 70 and 90.
                        for (int j = 0; j < addOnCaption.Length; j++)
                        {
                            textX = barRect.X + ((barRect.Width * ((2 * j) + 1)) / ((2 * addOnCaption.Length)));
                            textY = barRect.Y;
                            DrawAlignedChars(this._g, addOnCaption, j, 1, textX, textY, this._fontNormal, this._fm, this._brushText, TA_TOP | TA_CENTER);
                        }
                    }
                }
            }
            char[] caption = this.GetCaption();
            if ((this._flags & BarCodeDrawFlags.HideMainText) == 0)
            {
                // The plain layout spreads the caption across the main bars. It is used unless the
                // symbol has two bar heights drawn with text below and no custom message; that
                // remaining case groups digits under the short-bar runs.
                if ((((symbolStyle & BarCodeSpec.BCS_2BARHEIGHTS) == 0) || ((this._flags & BarCodeDrawFlags.UniBarHeight) != 0)) || (((this._flags & BarCodeDrawFlags.MainTextAtTop) != 0) || (this._barcode._acMsg != null)))
                {
                    barRect.X = this._nMainBarStart;
                    barRect.Width = this._nMainBarEnd - barRect.X;
                    if ((this._flags & BarCodeDrawFlags.MainTextAtTop) != 0)
                    {
                        barRect.Y = this._vrcActualRect2.Y + this._iTopGapForText;
                        barRect.Height = (this._vrcActualRect2.Y - barRect.Y) + this._iTopGap;
                    }
                    else
                    {
                        barRect.Y = (this._vrcActualRect2.Y + this._vrcActualRect2.Height) - this._iLongBarBottomGap;
                        barRect.Height = (((this._vrcActualRect2.Y + this._vrcActualRect2.Height) - barRect.Y) - this._iBottomGapForText);
                    }
                    float textX;
                    float textY;
                    if ((this._flags & BarCodeDrawFlags.NoStretchText) != 0)
                    {
                        textX = barRect.X + (barRect.Width / 2f);
                        textY = barRect.Y;
                        DrawAlignedChars(this._g, caption, 0, caption.Length, textX, textY, this._fontNormal, this._fm, this._brushText, TA_TOP | TA_CENTER);
                    }
                    else
                    {
                        for (int k = 0; k < caption.Length; k++)
                        {
                            textX = barRect.X + ((barRect.Width * ((2 * k) + 1)) / ((2 * caption.Length)));
                            textY = barRect.Y;
                            DrawAlignedChars(this._g, caption, k, 1, textX, textY, this._fontNormal, this._fm, this._brushText, TA_TOP | TA_CENTER);
                        }
                    }
                }
                else
                {
                    float textX;
                    float textY;
                    int leadingDigits = 0;
                    int leftDigits = 0;
                    int rightDigits = 0;
                    // The band runs from the short-bar bottom up to one descent above the bottom
                    // text gap. Y + Height is used as the baseline, so descenders stay within the
                    // gap.
                    barRect.Y = (this._vrcActualRect2.Y + this._vrcActualRect2.Height) - this._iShortBarBottomGap;
                    barRect.Height = ((this._vrcActualRect2.Y + this._vrcActualRect2.Height) - barRect.Y) - (this._iBottomGapForText + this._fm.CellDescent);
                    BarCodeType type = this._barcode._type;
                    // Digit groups per type: one leading digit plus a left and a right group.
                    // Types not listed leave all three at 0, so neither group loop runs and the
                    // divisors inside them are never reached.
                    switch (type)
                    {
                        case BarCodeType.EAN13:
                        case BarCodeType.EAN13_2:
                        case BarCodeType.EAN13_5:
                            leadingDigits = 1;
                            leftDigits = 6;
                            rightDigits = 6;
                            break;

                        case BarCodeType.EAN8:
                        case BarCodeType.EAN8_2:
                        case BarCodeType.EAN8_5:
                            leadingDigits = 0;
                            leftDigits = 4;
                            rightDigits = 4;
                            break;

                        case BarCodeType.UPCA:
                        case BarCodeType.UPCA_2:
                        case BarCodeType.UPCA_5:
                            leadingDigits = 1;
                            leftDigits = 5;
                            rightDigits = 5;
                            break;

                        case BarCodeType.UPCE:
                        case BarCodeType.UPCE_2:
                        case BarCodeType.UPCE_5:
                            leadingDigits = 1;
                            leftDigits = 6;
                            rightDigits = 0;
                            break;
                    }
                    barRect.X = this._nShortBarStart1;
                    barRect.Width = this._nShortBarEnd1 - barRect.X;
                    for (int l = leadingDigits; l < (leadingDigits + leftDigits); l++)
                    {
                        // Same slot formula as above, applied within the first short run. For
                        // example, 6 digits across a width of 42 are centred at 3.5, 10.5 and so
                        // on in steps of 7.
                        textX = barRect.X + ((barRect.Width * ((2 * ((l - leadingDigits) + 1)) - 1)) / ((2 * leftDigits)));
                        textY = barRect.Y + barRect.Height;
                        DrawAlignedChars(this._g, caption, l, 1, textX, textY, this._fontNormal, this._fm, this._brushText, TA_BASELINE | TA_CENTER);
                    }
                    barRect.X = this._nShortBarStart2;
                    barRect.Width = this._nShortBarEnd2 - barRect.X;
                    for (int m = leftDigits + leadingDigits; m < ((leadingDigits + leftDigits) + rightDigits); m++)
                    {
                        textX = barRect.X + ((barRect.Width * ((2 * (((m - leftDigits) - leadingDigits) + 1)) - 1)) / ((2 * rightDigits)));
                        textY = barRect.Y + barRect.Height;
                        DrawAlignedChars(this._g, caption, m, 1, textX, textY, this._fontNormal, this._fm, this._brushText, TA_BASELINE | TA_CENTER);
                    }
                    bool hasAddOn = false;
                    type = this._barcode._type;
                    if (((type == BarCodeType.UPCA_2) || (type == BarCodeType.UPCA_5)) || ((type == BarCodeType.UPCE_2) || (type == BarCodeType.UPCE_5)))
                    {
                        hasAddOn = true;
                    }
                    // The leading digit is drawn in the small font, left-aligned at the left edge
                    // of the area, so it sits in the left margin before the bars.
                    if (leadingDigits > 0)
                    {
                        barRect.X = this._vrcActualRect2.X;
                        barRect.Width = (barRect.X - barRect.X) + ((this._barcode._symbol.GetMargin(BarCodeClearArea.Left) * this._iRef) * this._vxUPM) / this._vxd;
                        textX = barRect.X;
                        textY = barRect.Y + barRect.Height;
                        DrawAlignedChars(this._g, caption, 0, 1, textX, textY, this._UPCSmallFont, this._fmUPCSmall, this._brushText, TA_BASELINE | TA_LEFT);
                    }
                    // A character after the grouped digits is drawn in the small font. For UPC
                    // types with an add-on it is centred in the gap between the main bars and the
                    // add-on. Otherwise it is right-aligned at the area's right edge. A
                    // 13-character EAN-13 caption leaves nothing here (13 - 1 - 6 - 6 = 0).
                    if (((caption.Length - leadingDigits) - leftDigits) - rightDigits > 0)
                    {
                        uint align;
                        if (hasAddOn)
                        {
                            align = TA_BASELINE | TA_CENTER;
                        }
                        else
                        {
                            align = TA_BASELINE | TA_RIGHT;
                        }
                        barRect.X = this._nMainBarEnd;
                        if (hasAddOn)
                        {
                            barRect.Width = this._nAddOnStart - barRect.X;
                        }
                        else
                        {
                            barRect.Width = (this._vrcActualRect2.X + this._vrcActualRect2.Width) - barRect.X;
                        }
                        if (hasAddOn)
                        {
                            textX = barRect.X + (barRect.Width / 2f);
                        }
                        else
                        {
                            textX = barRect.X + barRect.Width;
                        }
                        textY = barRect.Y + barRect.Height;
                        DrawAlignedChars(this._g, caption, leadingDigits + leftDigits + rightDigits, 1, textX, textY, this._UPCSmallFont, this._fmUPCSmall, this._brushText, align);
                    }
                }
            }
            if (this._copyrightText != null)
            {
                string copyrightText = this._copyrightText;
                DrawAlignedChars(this._g, copyrightText.ToCharArray(), 0, copyrightText.Length, this._vrcActualRect.X + (this._vrcActualRect.Width / 2f), this._bCopyrightTextAbove ? this._vrcActualRect.Y : (this._vrcActualRect.Y + this._vrcActualRect.Height), this._fontCopyright, this._fmCopyright, this._brushText, (uint) ((this._bCopyrightTextAbove ? 8 : ((int) 0x20L)) | 4));
            }
        }

        /// <summary>
        /// A custom add-on message takes precedence over the symbol's own add-on text.
        /// </summary>
        private char[] GetAddOnCaption()
        {
            if (this._barcode._acAddOnMsg != null)
            {
                return this._barcode._acAddOnMsg;
            }
            return this._barcode._symbol.GetAddOnText(false);
        }

        /// <summary>
        /// A custom message takes precedence over the default caption, which the barcode builds
        /// from the current flags.
        /// </summary>
        private char[] GetCaption()
        {
            if (this._barcode._acMsg != null)
            {
                return this._barcode._acMsg;
            }
            return this._barcode.GetDefaultCaption(this._flags);
        }

        /// <summary>
        /// Reads the family's design-unit metrics for the font's style. The scale is the font's
        /// height on this Graphics divided by the design line spacing; for example, a line spacing
        /// of 2000 units and a height of 10 give 0.005. The raw values and the scale are passed to
        /// FontMetric together.
        /// </summary>
        private FontMetric GetFontMetric(Font font, Graphics g)
        {
            FontFamily family = font.FontFamily;
            FontStyle style = font.Style;
            float scale = font.GetHeight(this._g) / family.GetLineSpacing(style);
            return new FontMetric(family.GetCellAscent(style), family.GetCellDescent(style), family.GetEmHeight(style), family.GetLineSpacing(style), scale);
        }

        private void PrepareCopyright()
        {
            BarCodeType type = this._barcode._type;
            int divisor;
            if ((type != BarCodeType.UPCA) && (type != BarCodeType.UPCE))
            {
                switch (type)
                {
                    case BarCodeType.POSTNET:
                    case BarCodeType.ROYALMAIL:
                    case BarCodeType.PLANET:
                        divisor = 4;
                        break;

                    case BarCodeType.UPCA_2:
                    case BarCodeType.UPCA_5:
                    case BarCodeType.UPCE_2:
                    case BarCodeType.UPCE_5:
                        divisor = 6;
                        break;

                    default:
                        divisor = 5;
                        break;
                }
            }
            else
            {
                divisor = 6;
            }
            this._iCopyrightTextGap = this._vrcActualRect.Height / ((float) divisor);
            if (this._bCopyrightTextAbove)
            {
                this._vrcActualRect2.Y = this._vrcActualRect.Y + this._iCopyrightTextGap;
                this._vrcActualRect2.Height = this._vrcActualRect.Height - this._iCopyrightTextGap;
            }
            else
            {
                // _vrcActualRect2.Y still equals the fitted top here, so the band is cut from the
                // bottom.
                this._vrcActualRect2.Height = ((this._vrcActualRect.Y + this._vrcActualRect.Height) - this._vrcActualRect2.Y) - this._iCopyrightTextGap;
            }
            // A negative band, from a flipped height, is made positive, and a zero band becomes 1,
            // because the Font constructor rejects sizes of zero or below.
            if (this._iCopyrightTextGap < 0f)
            {
                this._iCopyrightTextGap = -this._iCopyrightTextGap;
            }
            else if (this._iCopyrightTextGap == 0f)
            {
                this._iCopyrightTextGap = 1f;
            }
            float copyrightTextGap = this._iCopyrightTextGap;
            FontFamily family = new FontFamily("Arial");
            this._fontCopyright = new Font(family, copyrightTextGap, FontStyle.Regular, GraphicsUnit.World);
            this._fmCopyright = this.GetFontMetric(this._fontCopyright, this._g);
        }

        private void PrepareDC()
        {
            this._fontOld = null;
            this._UPCSmallFont = null;
            this._fontOld = this._barcode.Font;
            FontFamily fontFamily = this._fontOld.FontFamily;
            if ((this._fontOld.Unit == GraphicsUnit.Pixel) || (this._fontOld.Unit == GraphicsUnit.World))
            {
                this._fontNormal = new Font(fontFamily, this._fontOld.SizeInPoints, this._fontOld.Style, GraphicsUnit.Point);
            }
            else
            {
                this._fontNormal = this._fontOld;
            }
            this._fm = this.GetFontMetric(this._fontNormal, this._g);
            bool useSmallFont = false;
            switch (this._barcode._type)
            {
                case BarCodeType.UPCA:
                case BarCodeType.UPCE:
                case BarCodeType.UPCA_2:
                case BarCodeType.UPCA_5:
                case BarCodeType.UPCE_2:
                case BarCodeType.UPCE_5:
                    if (((this._flags & BarCodeDrawFlags.NoUpcSmallFont) == 0) && ((this._flags & BarCodeDrawFlags.HideMainText) == 0))
                    {
                        useSmallFont = true;
                    }
                    break;
            }
            if (useSmallFont)
            {
                this._UPCSmallFont = new Font(fontFamily, (this._fontNormal.Size * 8f) / 10f, this._fontNormal.Style, this._fontNormal.Unit);
                this._fmUPCSmall = this.GetFontMetric(this._UPCSmallFont, this._g);
            }
            else
            {
                this._UPCSmallFont = this._fontNormal;
                this._fmUPCSmall = this._fm;
            }
            this._fontCopyright = this._fontNormal;
            this._fmCopyright = this._fm;
            if (this._copyrightText != null)
            {
                this.PrepareCopyright();
            }
        }

        private static void SetRectangle(RectangleF dstRect, RectangleF srcRect)
        {
            dstRect.X = srcRect.X;
            dstRect.Y = srcRect.Y;
            dstRect.Width = srcRect.Width;
            dstRect.Height = srcRect.Height;
        }

        private static void SetRectangle(RectangleF dstRect, float x, float y, float width, float height)
        {
            dstRect.X = x;
            dstRect.Y = y;
            dstRect.Width = width;
            dstRect.Height = height;
        }
    }
}
