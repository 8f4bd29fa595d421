/*
 * Turns a barcode symbol into an ordered series of positioned bars for drawing. BarCharEnumerator
 * walks the symbol's main text and then any add-on. Each NextBars call emits one character
 * pattern: a start, second start, middle, separator, stop or text character. It also tracks the
 * running module offset where each character begins. BarEnumerator pulls those characters one at a
 * time through a shared Bars object and CharDef buffer, merges adjacent dark stripes into single
 * Bar values, and scales module offsets and lengths by the module width. Both enumerators keep
 * position state between calls, so bars must be read strictly in order, and Reset restarts the
 * walk from the left margin.
 */
using System;
using System.Collections;

namespace BraraTia.BarCode
{
    /// <summary>
    /// One drawn bar. X is its left edge and Width its extent, both already multiplied by the
    /// module width in BarEnumerator. Style carries only the AddOnBar, LongBar, LowerBar and
    /// HigherBar flags that MoveNext copies in.
    /// </summary>
    public struct Bar
    {
        internal int x;
        internal int width;
        internal BarCodeBarStyles style;
        internal Bar(int offset, int width, BarCodeBarStyles style)
        {
            x = offset;
            this.width = width;
            this.style = style;
        }
        public BarCodeBarStyles Style { get { return style; } }
        public int Width { get { return width; } }
        public int X { get { return x; } }
    }
    /// <summary>
    /// Forward-only IEnumerator over the bars of a symbol, whose Current yields a boxed Bar. It
    /// keeps a cursor into the current character's stripes and fetches the next character from
    /// BarCharEnumerator when that cursor runs out.
    /// </summary>
    public class BarEnumerator : IEnumerator
    {
        /// <summary>
        /// True until the first MoveNext after construction or Reset; that call loads the first
        /// character instead of resuming.
        /// </summary>
        private bool _bEnumStart;
        /// <summary>
        /// Result of the last NextBars call; once false, every later MoveNext returns false.
        /// </summary>
        private bool _more;
        private BarCodeSymbol _symbol;
        private BarCharEnumerator _bcenum;
        /// <summary>
        /// Holds the current character's stripe definition, module offset and style flags, and is
        /// overwritten by each NextBars call.
        /// </summary>
        private Bars _bars;
        /// <summary>
        /// Scratch pattern passed to every NextBars call; the CharDef held by _bars may be this
        /// buffer, so its contents change whenever a new character is fetched.
        /// </summary>
        private CharDef _charDefBuffer;
        private Bar _current;
        private bool _currentValid;
        /// <summary>
        /// Index of the next stripe to examine. Stripes are walked from the highest index down to
        /// 0, and -1 means the character is used up.
        /// </summary>
        private int _iBarInd;
        /// <summary>
        /// Module distance from the character's start to the stripe at _iBarInd. It is reset to 0
        /// for each new character and kept between MoveNext calls, so later bars of the same
        /// character land after earlier ones.
        /// </summary>
        private int _nmWth;
        /// <summary>
        /// Bar and space extents per width index, with five slots filled from the symbol in the
        /// constructor.
        /// </summary>
        private int[] _anmBarWidth;
        private int[] _anmSpaceWidth;
        /// <summary>
        /// Multiplier that turns module units into output units for Bar.X and Bar.Width.
        /// </summary>
        private int _iModuleWidth;
        /// <summary>
        /// Starts the symbol's character enumerator right away, but no character is fetched until
        /// the first MoveNext.
        /// </summary>
        internal BarEnumerator(BarCode barcode, int iModuleWidth) {
            _symbol = barcode._symbol;
            _iModuleWidth = iModuleWidth;
            _more = false;
            _bEnumStart = true;
            _bars = new Bars();
            _charDefBuffer = new CharDef();
            _bcenum = _symbol.EnumerateBars();
            _anmBarWidth = new int[5];
            _anmSpaceWidth = new int[5];
            _symbol.GetBarExts(_anmBarWidth, 5);
            _symbol.GetSpaceExts(_anmSpaceWidth, 5);
            _currentValid = false;
        }

        /// <summary>
        /// Advances to the next dark run. From _iBarInd downward it adds stripe extents to _nmWth,
        /// merging consecutive bar stripes into one run that ends at the next space or at stripe 0.
        /// A finished run becomes Current. When the character's remaining stripes hold no bar, the
        /// loop fetches the next character and tries again, so characters ending in spaces, or made
        /// only of spaces, are passed over.
        /// </summary>
        public bool MoveNext() {
            int i = 0;
            BarCodeType bcType = _symbol._spec.bdType;
            uint uStyle = _symbol.GetStyle();

            // First call: load the first character and point at its top stripe.
            if (_bEnumStart) {
                _bEnumStart = false;
                _more = _bcenum.NextBars(_bars, _charDefBuffer);
                i = _bars.GetCharDef().BCGETNUMSTRIPE();
                _iBarInd = i - 1;
                _nmWth = 0;
            }
            else {
                // Once the character walk has ended, stay ended.
                if (!_more) {
                    _currentValid = false;
                    return false;
                }
                else if (_iBarInd == -1) {
                    _more = _bcenum.NextBars(_bars, _charDefBuffer);
                    if (!_more) {
                        _currentValid = false;
                        return false;
                    }
                    i = _bars.GetCharDef().BCGETNUMSTRIPE();
                    _iBarInd = i - 1;
                    _nmWth = 0;
                }
            }

            int iLen, iStartWth, iWth;
            while (true) {
                // Per-run state. iStartWth stays -1 until the run's first bar stripe is met, and
                // iWth keeps the width index of the latest bar stripe.
                iWth = 0;
                iStartWth = -1;
                iLen = 0;
                for (i = _iBarInd; i >= 0; i--) {
                    uint uStripe = _bars.GetCharDef().BCGETSTRIPE(i);
                    if (CharDef.BCSTRIPEISBAR(uStripe)) {
                        iWth = CharDef.BCSTRIPEWTHIND(uStripe);
                        // The run starts at the current offset, before this stripe's own width is
                        // added.
                        if (iStartWth == -1)
                            iStartWth = _nmWth;
                        // Under OneWidthManyHeights every stripe counts as width slot 0, and the
                        // width index is used below to pick a bar height instead.
                        if ((uStyle & (uint)BarCodeStyles.OneWidthManyHeights) != 0)
                            _nmWth += _anmBarWidth[0];
                        else
                            _nmWth += _anmBarWidth[iWth];
                        // A bar in the last stripe closes the run, because no space follows it.
                        if (i == 0) {
                            iLen = _nmWth - iStartWth;
                        }
                    }
                    else {
                        // A space after bar stripes closes the run. Its length is taken before the
                        // space's width is added, so the gap is excluded from the bar but still
                        // advances _nmWth for the next run.
                        if (iStartWth != -1) {
                            iLen = _nmWth - iStartWth;
                        }
                        if ((uStyle & (uint)BarCodeStyles.OneWidthManyHeights) != 0)
                            _nmWth += _anmSpaceWidth[0];
                        else
                            _nmWth += _anmSpaceWidth[CharDef.BCSTRIPEWTHIND(uStripe)];
                    }
                    // iLen stays 0 until a run closes, so the loop keeps scanning.
                    if (iLen > 0) {
                        uint uBarStyle = _bars.GetStyle();
                        if ((uStyle & (uint)BarCodeStyles.OneWidthManyHeights) != 0) {
                            // Heights depend only on iWth of the run's last bar stripe. POSTNET
                            // and PLANET mark slot 1 as LongBar, and ROYALMAIL maps slots 1, 2 and
                            // 3 to LowerBar, HigherBar and LongBar.
                            if (bcType == BarCodeType.POSTNET ||
                                bcType == BarCodeType.PLANET) {
                                    if (iWth == 1) {
                                        uBarStyle |= (uint)BarCodeBarStyles.LongBar;
                                    }
                            }
                            else if (bcType == BarCodeType.ROYALMAIL) {
                                if (iWth == 1)
                                    uBarStyle |= (uint)BarCodeBarStyles.LowerBar;
                                else if (iWth == 2)
                                    uBarStyle |= (uint)BarCodeBarStyles.HigherBar;
                                else if (iWth == 3)
                                    uBarStyle |= (uint)BarCodeBarStyles.LongBar;
                            }
                        }
                        // Only these four flags pass from the character's style into Bar; any
                        // other bits, such as the MaybeLongBar hints set by BarCharEnumerator, are
                        // dropped.
                        BarCodeBarStyles st = 0;
                        if ((uBarStyle & (uint)BarCodeBarStyles.AddOnBar) != 0) {
                            st |= BarCodeBarStyles.AddOnBar;
                        }
                        if ((uBarStyle & (uint)BarCodeBarStyles.LongBar) != 0) {
                            st |= BarCodeBarStyles.LongBar;
                        }
                        if ((uBarStyle & (uint)BarCodeBarStyles.LowerBar) != 0) {
                            st |= BarCodeBarStyles.LowerBar;
                        }
                        if ((uBarStyle & (uint)BarCodeBarStyles.HigherBar) != 0) {
                            st |= BarCodeBarStyles.HigherBar;
                        }

                        // Scales the character offset plus the in-character start to output units.
                        // For example, offset 11, iStartWth 3 and module width 2 give X = 28, and
                        // iLen 2 gives Width 4.
                        _current = new Bar((_bars.GetOffset() + iStartWth) * _iModuleWidth, iLen * _iModuleWidth, st);
                        // Resumes after the closing space, whose width is already in _nmWth. At
                        // stripe 0 this gives -1, which makes the next call fetch a new character.
                        _iBarInd = i - 1;
                        _currentValid = true;
                        return true;
                    }
                }
                // No bar is left in this character, so the next one is fetched and rescanned from
                // its top stripe with _nmWth back at 0.
                _more = _bcenum.NextBars(_bars, _charDefBuffer);
                if (!_more) {
                    _currentValid = false;
                    return false;
                }
                i = _bars.GetCharDef().BCGETNUMSTRIPE();
                _iBarInd = i - 1;
                _nmWth = 0;
            }
        }

        /// <summary>
        /// Re-creates the character enumerator so offsets restart at the left margin; the next
        /// MoveNext reloads the first character.
        /// </summary>
        public void Reset() {
            _bcenum = _symbol.EnumerateBars();
            _bEnumStart = true;
            _currentValid = false;
        }

        /// <summary>
        /// Throws InvalidOperationException before the first MoveNext, after Reset, and once
        /// MoveNext has returned false.
        /// </summary>
        public Object Current {
            get {
                if (!_currentValid)
                    throw new InvalidOperationException();
                return _current;
            }
        }
    }
    /// <summary>
    /// Walks a symbol's characters in drawing order, one per NextBars call. For the main text and
    /// then any add-on, it emits an optional start and second start, then text characters with
    /// separators or a middle character between them, then an optional stop. Its state fields
    /// decide which kind comes next, and the spec's CalcCharDef and CalcCharDef2 supply the
    /// patterns.
    /// </summary>
    internal class BarCharEnumerator
    {
        private char[] _acText;
        private char[] _acText2;
        private BarCodeSpec _spec;
        private int _cPrevChars;         // The total number of characters from _acText/_acText2 that has been enumerated.
        /// <summary>
        /// Despite its name, this is the running module offset. It starts at the left margin and
        /// grows by each character's length, the inter-character gaps and the central margin, so it
        /// marks where the next character begins.
        /// </summary>
        private int _nmPrev;			 // The previous width.
        private bool _bPrevSpecialChar;  // Whether previously we enumerated Special Character.
        private bool _bPrev2ndStartChar; // Whether previously we enumerated the 2nd Start Character in add-on.
        private bool _bInAddOn;          // Whether we are enumerating add-on.

        /// <summary>
        /// Margins are counted in units of the narrowest bar, so EAN-13 (bdLeftMargin 11,
        /// bdBarExt[0] 1) starts at module 11.
        /// </summary>
        public BarCharEnumerator(BarCodeSymbol barcodeSymbol)
        {
            _spec = barcodeSymbol._spec;
            _acText = barcodeSymbol._acText;
            _acText2 = barcodeSymbol._acText2;
            _cPrevChars = 0;
            _nmPrev = _spec.bdLeftMargin * _spec.bdBarExt[0];
            _bPrevSpecialChar = false;
            _bPrev2ndStartChar = false;
            _bInAddOn = false;
        }

        /// <summary>
        /// Fills bars with the next character and returns true. It returns false when both parts
        /// are done, when the text is null or empty, or when the spec requires an add-on but no
        /// add-on text is set. Each branch picks charDef and flags, then jumps to setcharheight,
        /// which measures the character and advances _nmPrev. Text characters are written into
        /// charDefBuffer, so the caller must finish with the previous character before calling
        /// again.
        /// </summary>
        public bool NextBars(Bars bars, CharDef charDefBuffer)
        {
            int i;
            uint uStripe;
            int nmWidth;
            int nmAllLength;
            uint u = 0;
            CharDef charDef = charDefBuffer;

            if (_acText != null && _acText.Length > 0) {
                // This check runs on every call, so a missing add-on suppresses the whole symbol,
                // not just its tail.
                if ((_spec.bdStyle & (uint)BarCodeStyles.HasAddOn) != 0 &&
                        (_acText2 == null || _acText2.Length == 0)) {
                    return false;	// The add-on text is missing.
                }

                // Continuous is read from bdStyle for the main part and from bdStyle2 for the
                // add-on. For example, with bdInterCharExt 1 the second character starts one
                // module after the first ends.
                if ((!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.Continuous) == 0) ||
                        (_bInAddOn && (_spec.bdStyle2 & (uint)BarCodeStyles.Continuous) == 0)) {
                    // Character-space if it's not the first character.
                    if (_cPrevChars > 0 || _bPrevSpecialChar)
                        _nmPrev += _spec.bdInterCharExt;
                }

                // MaybeLongBar, or its add-on form, marks only the first emission of each part.
                if (!_bInAddOn) {
                    u = (uint)BarCodeBarStyles.Normal;
                    if (_cPrevChars == 0 && !_bPrevSpecialChar) {
                        u |= (uint)BarCodeBarStyles.MaybeLongBar;
                    }
                }
                else {
                    u = (uint)BarCodeBarStyles.AddOnBar;
                    if (_cPrevChars == 0 && !_bPrevSpecialChar) {
                        u |= (uint)BarCodeBarStyles.MaybeLongBarForAddOn;
                    }
                }

                // Second start character. It applies only right after the first start, while
                // nothing is consumed, a special character was just emitted and _bPrev2ndStartChar
                // is still false. On the opening call this block is skipped and the next one emits
                // the first start.
                if (_cPrevChars == 0) {
                    if ((!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.DoubleStartChar) != 0) ||
                            (_bInAddOn && (_spec.bdStyle2 & (uint)BarCodeStyles.DoubleStartChar) != 0)) {
                        if (_bPrevSpecialChar && !_bPrev2ndStartChar) {
                            if (!_bInAddOn) {
                                charDef = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText,
                                        (int)BarCodeCharsets.SecondStart);
                                if ((_spec.bdStyle & (uint)BarCodeStyles.TwoBarHeights) != 0 &&
                                        (_spec.bdLongBars & BarCodeSpec.BCLB_STARTCHAR) != 0) {
                                    u |= (uint)BarCodeBarStyles.LongBar;
                                }
                            }
                            else {
                                charDef = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2,
                                        (int)BarCodeCharsets.SecondStart);
                            }
                            _bPrevSpecialChar = true;
                            _bPrev2ndStartChar = true;
                            goto setcharheight;
                        }
                    }
                }

                // First start character, emitted once per part while nothing has been consumed and
                // no special character has been emitted yet.
                if (_cPrevChars == 0) {
                    if ((!_bInAddOn && (_spec.bdStyle &
                                (uint)BarCodeStyles.HasStartChar) != 0) ||
                            (_bInAddOn && (_spec.bdStyle2 &
                                (uint)BarCodeStyles.HasStartChar) != 0)) {
                        if (!_bPrevSpecialChar) {
                            if (!_bInAddOn) {
                                charDef = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText,
                                        (int)BarCodeCharsets.Start);
                                if ((_spec.bdStyle & (uint)BarCodeStyles.TwoBarHeights) != 0 &&
                                        (_spec.bdLongBars & BarCodeSpec.BCLB_STARTCHAR) != 0) {
                                    u |= (uint)BarCodeBarStyles.LongBar;
                                }
                            }
                            else {
                                charDef = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2,
                                        (int)BarCodeCharsets.Start);
                            }
                            _bPrevSpecialChar = true;
                            goto setcharheight;
                        }
                    }
                }

                // The middle character is emitted only in the main part, once _cPrevChars equals
                // bdCentralCharInd (7 for EAN-13). The _bPrevSpecialChar test stops it from
                // repeating, since _cPrevChars is unchanged on the next call.
                if (!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.MiddleChar) != 0 &&
                        _cPrevChars == _spec.bdCentralCharInd && !_bPrevSpecialChar) {
                    if (!_bInAddOn) {
                        charDef = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText,
                                (int)BarCodeCharsets.Middle);
                        if ((_spec.bdStyle & (uint)BarCodeStyles.TwoBarHeights) != 0 &&
                                (_spec.bdLongBars & BarCodeSpec.BCLB_CENTRALCHAR) != 0) {
                            u |= (uint)BarCodeBarStyles.LongBar;
                        }
                    }
                    else {
                        charDef = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2,
                                (int)BarCodeCharsets.Middle);
                    }
                    _bPrevSpecialChar = true;
                    goto setcharheight;
                }
                else if ((!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.HasEndChar) != 0 &&
                        _cPrevChars == _acText.Length) ||
                        (_bInAddOn && (_spec.bdStyle2 & (uint)BarCodeStyles.HasEndChar) != 0 &&
                        _cPrevChars == _acText2.Length)) {
                    // Stop character once all text is consumed. Afterwards _bPrevSpecialChar keeps
                    // it from repeating and the text tests below fail, so the next call moves to
                    // the add-on or ends.
                    if (!_bPrevSpecialChar) {
                        if (!_bInAddOn) {
                            charDef = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText,
                                    (int)BarCodeCharsets.Stop);
                            if ((_spec.bdStyle & (uint)BarCodeStyles.TwoBarHeights) != 0 &&
                                    (_spec.bdLongBars & BarCodeSpec.BCLB_STOPCHAR) != 0) {
                                u |= (uint)BarCodeBarStyles.LongBar;
                            }
                        }
                        else {
                            charDef = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2,
                                    (int)BarCodeCharsets.Stop);
                        }
                        _bPrevSpecialChar = true;
                        goto setcharheight;
                    }
                }
                else if ((!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.SeparatorChar) != 0) ||
                        (_bInAddOn && (_spec.bdStyle2 & (uint)BarCodeStyles.SeparatorChar) != 0)) {
                    // A separator follows each text character that has more text after it, so
                    // separators fall between text characters; it is skipped right after any
                    // special character.
                    if (!_bPrevSpecialChar) {
                        if ((!_bInAddOn && _cPrevChars < _acText.Length) ||
                                (_bInAddOn && _cPrevChars < _acText2.Length)) {
                            if (!_bInAddOn) {
                                charDef = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText,
                                        (int)BarCodeCharsets.Separator);
                            }
                            else {
                                charDef = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2,
                                        (int)BarCodeCharsets.Separator);
                            }
                            _bPrevSpecialChar = true;
                            goto setcharheight;
                        }
                    }
                }
                if ((!_bInAddOn && _cPrevChars < _acText.Length) ||
                        (_bInAddOn && _cPrevChars < _acText2.Length)) {
                    // Interleaving consumes two characters per emission and builds 2 ×
                    // bdCharBitNum stripes. Odd slots take the first character's stripes, and even
                    // slots take the second character's stripes passed through
                    // _BCTURNSTRIPETOSPACE. BarEnumerator reads from the top slot down, so slot 2
                    // × bdCharBitNum - 1 is placed leftmost.
                    if ((!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.CharInterleaving) != 0) ||
                            (_bInAddOn && (_spec.bdStyle2 & (uint)BarCodeStyles.CharInterleaving) != 0)) {
                        CharDef charDef1;
                        CharDef charDef2;
                        if (!_bInAddOn) {
                            charDef1 = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText, _cPrevChars);
                            charDef2 = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText, _cPrevChars + 1);
                        }
                        else {
                            charDef1 = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2, _cPrevChars);
                            charDef2 = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2, _cPrevChars + 1);
                        }
                        // The combined pattern takes the first character's code.
                        charDef.SetCharCode(charDef1.GetCharCode());
                        // For example, bdCharBitNum 5 gives 10 slots, which are cleared before
                        // being filled pairwise.
                        charDef._BCSETNUMSTRIPE(_spec.bdCharBitNum * 2);

                        charDef.SetStripes(0);
                        for (i = 0; i < _spec.bdCharBitNum; i++) {
                            uStripe = charDef2.BCGETSTRIPE(i);
                            uStripe = CharDef._BCTURNSTRIPETOSPACE(uStripe);
                            charDef._BCSETSTRIPE(i * 2, uStripe);
                            uStripe = charDef1.BCGETSTRIPE(i);
                            charDef._BCSETSTRIPE(i * 2 + 1, uStripe);
                        }
                        _cPrevChars += 2;
                        _bPrevSpecialChar = false;
                        goto setcharheight;
                    }
                }
                // Skips characters for which CalcCharDef returns null. _cPrevChars counts them as
                // consumed, so positions such as bdCentralCharInd refer to raw text indexes.
                if ((!_bInAddOn && _cPrevChars < _acText.Length) ||
                        (_bInAddOn && _cPrevChars < _acText2.Length)) {
                    CharDef charDef2 = null;
                    if (!_bInAddOn) {
                        for (i = _cPrevChars; i < _acText.Length; i++) {
                            charDef2 = _spec.CalcCharDef(_spec.bdCharset, _spec.bdCharsetSel, _acText, i);
                            if (charDef2 != null)
                                break;
                        }	// Traversing invalid characters.
                        // First and last long bars. "First" means nothing consumed yet, even if
                        // leading characters were skipped, and "last" means the found index is the
                        // final one. When both hold, only the first test sets the flag.
                        if (_cPrevChars == 0 && (_spec.bdStyle & (uint)BarCodeStyles.TwoBarHeights) != 0 &&
                                (_spec.bdLongBars & BarCodeSpec.BCLB_FIRSTCHAR) != 0) {
                            u |= (uint)BarCodeBarStyles.LongBar;
                        }
                        else if (i == _acText.Length - 1 && (_spec.bdStyle & (uint)BarCodeStyles.TwoBarHeights) != 0 &&
                                (_spec.bdLongBars & BarCodeSpec.BCLB_LASTCHAR) != 0) {
                            u |= (uint)BarCodeBarStyles.LongBar;
                        }
                    }
                    else {
                        for (i = _cPrevChars; i < _acText2.Length; i++) {
                            charDef2 = _spec.CalcCharDef2(_spec.bdCharset2, _spec.bdCharsetSel2, _acText2, i);
                            if (charDef2 != null)
                                break;
                        }	// Traversing invalid characters.
                    }

                    // The pattern is copied into the shared buffer and its stripe count is forced
                    // to bdCharBitNum.
                    if (charDef2 != null) {
                        _cPrevChars = i + 1;
                        charDef = charDefBuffer;
                        charDef.CopyFrom(charDef2);
                        charDefBuffer._BCSETNUMSTRIPE(_spec.bdCharBitNum);
                        _bPrevSpecialChar = false;
                        goto setcharheight;
                    }
                    else {
                        // Only invalid characters remained, so they are marked consumed and the
                        // method recurses, yielding the stop character, the add-on or false.
                        _cPrevChars = i;
                        return NextBars(bars, charDefBuffer);
                    }
                }
                else if (!_bInAddOn && (_spec.bdStyle & (uint)BarCodeStyles.HasAddOn) != 0) {
                    // The main part is finished, so the walk switches to the add-on with fresh
                    // counters. It first skips bdCentralMargin narrow-bar units, which is 8
                    // modules for EAN-13 + 2.
                    _bInAddOn = true;
                    _cPrevChars = 0;
                    _bPrevSpecialChar = false;
                    _bPrev2ndStartChar = false;
                    _nmPrev += _spec.bdCentralMargin * _spec.bdBarExt[0];
                    return NextBars(bars, charDefBuffer);
                }
            }
            // Reached when the text is empty or both parts are finished.
            return false;

// Measures the chosen character. Each stripe adds its bar or space extent by width index, using
// slot 0 under OneWidthManyHeights, which is read from bdStyle even for the add-on. For example, a
// 7-stripe character with all extents 1 has length 7, so one starting at module 11 moves _nmPrev
// to 18.
setcharheight:
            nmWidth = _nmPrev;
            nmAllLength = 0;
            for (i = 0; i < charDef.BCGETNUMSTRIPE(); i++) {
                uStripe = charDef.BCGETSTRIPE(i);
                if (CharDef.BCSTRIPEISBAR(uStripe)) {
                    if ((_spec.bdStyle & (uint)BarCodeStyles.OneWidthManyHeights) != 0) {
                        nmAllLength += _spec.bdBarExt[0];
                    }
                    else {
                        nmAllLength += _spec.bdBarExt[CharDef.BCSTRIPEWTHIND(uStripe)];
                    }
                }
                else {
                    if ((_spec.bdStyle & (uint)BarCodeStyles.OneWidthManyHeights) != 0) {
                        nmAllLength += _spec.bdSpaceExt[0];
                    }
                    else {
                        nmAllLength += _spec.bdSpaceExt[CharDef.BCSTRIPEWTHIND(uStripe)];
                    }
                }
            }
            _nmPrev = nmWidth + nmAllLength;
            // BarEnumerator reads the pattern, start offset and flags back from bars.
            bars.SetAll(charDef, nmWidth, nmAllLength, u);
            return true;
        }
    }
}
