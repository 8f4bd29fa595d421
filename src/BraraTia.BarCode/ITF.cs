/*
 * Spec for Interleaved 2 of 5. It has a 15-slot pattern table built with _BCMITF, and bars and
 * spaces of two widths, 1 and 3 units. Its CalcCharDef maps negative special indexes and digits
 * into that table.
 */
namespace BraraTia.BarCode
{
    internal class ITF : BarCodeSpec
    {
        /// <summary>
        /// Spreads the five low bits of a onto the odd bit positions 1, 3, 5, 7 and 9, and sets the
        /// even positions 0 to 8. For example, a = 1 gives 2 | 341 = 343.
        /// </summary>
        private static uint _BCMITF(uint a)
        {
            return ((a & 1) << 1) | 1 |
                    ((a & 2) << 2) | 4 |
                    ((a & 4) << 3) | 16 |
                    ((a & 8) << 4) | 64 |
                    ((a & 16) << 5) | 256;
        }
        /// <summary>
        /// Slots 0 and 2 hold the special patterns, slots 1, 3 and 4 are empty, and slots 5 to 14
        /// hold the digits '0' to '9'.
        /// </summary>
        private static readonly CharDef[] _chardef_itf = new CharDef[] {
        new CharDef(4, 0x44),    // Start.
        new CharDef(0, 0),
        new CharDef(3, 0x31),    // Stop.
        new CharDef(0, 0),
        new CharDef(0, 0),
        new CharDef('0', _BCMITF(0x06)),
        new CharDef('1', _BCMITF(0x11)),
        new CharDef('2', _BCMITF(0x09)),
        new CharDef('3', _BCMITF(0x18)),
        new CharDef('4', _BCMITF(0x05)),
        new CharDef('5', _BCMITF(0x14)),
        new CharDef('6', _BCMITF(0x0c)),
        new CharDef('7', _BCMITF(0x03)),
        new CharDef('8', _BCMITF(0x12)),
        new CharDef('9', _BCMITF(0x0a))
    };
        public ITF()
        {
            bdType = BarCodeType.INTERLEAVED2OF5;
            bdTypeName = "Interleaved 2 of 5";
            bdStyle = 27;
            bdLongBars = 0;
            bdCharBitNum = 5;
            bdCharNum = 10;
            bdTextLen = 0;
            bdCentralCharInd = 0;
            bdBarExtNum = 2;
            bdBarExt = new byte[]{1,3,0,0};
            bdSpaceExtNum = 2;
            bdSpaceExt = new byte[]{1,3,0,0};
            bdInterCharExt = 0;
            bdLeftMargin = 10;
            bdTopMargin = 1;
            bdRightMargin = 10;
            bdBottomMargin = 1;
            bdCentralMargin = 0;
            bdCharset = new CharDef[][]{_chardef_itf,null,null};
            bdCharsetSel = null;
            bdStyle2 = 0;
            bdTextLen2 = 0;
            bdCharset2 = null;
            bdCharsetSel2 = null;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            // Negative indexes -1 to -3 map to slots 0 to 2; for example, -3 gives slot 2.
            if (ind < 0 && ind >= -3) {
                ind = -ind - 1;
                return aaABC[0][ind];
            }
            // Digits map to slot digit + 5, so '7' goes to slot 12. Any other character, or an
            // index past the text, yields null.
            if (ind < text.Length && text[ind] >= '0' &&
                    text[ind] <= '9') {
                return aaABC[0][text[ind] - '0' + 5];
            }
            else {
                return null;
            }
        }
    }
}
