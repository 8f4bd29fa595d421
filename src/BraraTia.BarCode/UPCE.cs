/*
 * Describes the UPC-E symbology; the constructor fills the layout fields and two public static
 * helpers do the work. s_CalcCharDef turns a symbol position into a pattern entry, choosing table
 * A or B for each digit from a selector byte picked by the check digit. It therefore calls
 * s_CalcCheckChar whenever the text has no check character. s_CalcCheckChar expands the UPC-E
 * digits into an eleven-digit UPC-A form and leaves the arithmetic to UPCA.
 */
namespace BraraTia.BarCode
{
    internal class UPCE: BarCodeSpec
    {
        public UPCE()
        {
            bdType = BarCodeType.UPCE;
            bdTypeName = "UPC-E";
            bdStyle = 0xA9E;
            bdLongBars = 3;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 8;
            bdCentralCharInd = 0;
            bdBarExtNum = 1;
            bdBarExt = new byte[] {1, 0, 0, 0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[] {1, 0, 0, 0};
            bdInterCharExt = 0;
            bdLeftMargin = 9;
            bdTopMargin = 1;
            bdRightMargin = 7;
            bdBottomMargin = 1;
            bdCentralMargin = 0;
            bdCharset = new CharDef[][] {_chardef_upcea, _chardef_upceb, null};
            // Ten selector bytes, one per check digit, laid out the way s_CalcCharDef indexes them
            // by the check character.
            bdCharsetSel = _upce_sel;
            bdStyle2 = 0;
            bdTextLen2 = 0;
            bdCharset2 = null;
            bdCharsetSel2 = null;
        }

        public override CharDef
        CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc)
        {
            return s_CalcCheckChar(acText, cc);
        }

        public static CharDef
        s_CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel,
            char[] text, int ind)
        {
            if(ind == 0) // start UPC-E
                return null;

            if(ind == 7) // stop UPC-E
                return null;

            // Positions -1 to -3 map to entries 0 to 2 of table A: -1 gives 0, and -3 gives 2.
            if(ind >= -3 && ind < 0) // central module
            {
                ind = -ind-1;
                return aaABC[0][ind];
            }

            char chCheck;
            // s_CalcCheckChar reads index 6, so this branch needs at least seven characters.
            if(text.Length < 8) // no check character specified
            {
                chCheck = s_CalcCheckChar(text, text.Length);
            }
            else // use supplied check character
            {
                chCheck = text[7];
            }

            // A check character outside '0'..'9' indexes outside the ten-byte table and throws.
            byte selector = aCharsetSel[chCheck - '0'];

            int iABC;
            // Position 1 tests bit 5 and position 6 tests bit 0. For position 2 the mask is 1 << 4
            // = 0x10, and a clear bit picks table A.
            if((selector & (1 << (6 - ind))) == 0)
            {
                iABC = 0;
            }
            else
            {
                iABC = 1;
            }

            // Digits start at entry 5, after the five non-digit entries, so digit '7' reads entry
            // 12.
            return aaABC[iABC][text[ind] - '0' + 5];
        }

        public static char s_CalcCheckChar(char[] acText, int cc)
        {
            // Every slot starts as '0', so positions no case fills are zero digits. A non-digit
            // indicator leaves all eleven slots as zeros.
            char[] acUpcA = new char[11];
            int i = 0;
            for(i=0; i<11; ++i)
            {
                acUpcA[i] = '0';
            }

            char chIndicator = acText[6];
            switch(chIndicator)
            {
            // For text "1234561" this yields "12310000456": three digits, the indicator, four
            // zeros, then digits 3 to 5.
            case '0':
            case '1':
            case '2':
                {
                    for(i=0; i<3; ++i)
                    {
                        acUpcA[i] = acText[i];
                    }
                    acUpcA[3] = chIndicator;
                    for(i=0; i<3; ++i)
                    {
                        acUpcA[i+8] = acText[i+3];
                    }
                }
                break;
            // For "1234563" this yields "12340000056": four digits, five zeros, then digits 4 and
            // 5.
            case '3':
                {
                    for(i=0; i<4; ++i)
                    {
                        acUpcA[i] = acText[i];
                    }
                    for(i=0; i<2; ++i)
                    {
                        acUpcA[i+9] = acText[i+4];
                    }
                }
                break;
            // For "1234564" this yields "12345000006": five digits, five zeros, then digit 5.
            case '4':
                {
                    for(i=0; i<5; ++i)
                    {
                        acUpcA[i] = acText[i];
                    }
                    acUpcA[10] = acText[5];
                }
                break;
            // For "1234567" this yields "12345600007": six digits, four zeros, then the indicator.
            case '5':
            case '6':
            case '7':
            case '8':
            case '9':
                {
                    for(i=0; i<6; ++i)
                    {
                        acUpcA[i] = acText[i];
                    }
                    acUpcA[10] = chIndicator;
                }
                break;
            default:
                break;
            }
            return UPCA.s_CalcCheckChar(acUpcA, 11);
        }

        /// <summary>
        /// Tables A and B share their first five entries, which the negative positions use; their
        /// digit entries differ.
        /// </summary>
        public static readonly CharDef[] _chardef_upcea = new CharDef[] {
            new CharDef(3, 0x11), new CharDef(0, 0x00), new CharDef(6, 0x111),
            new CharDef(0, 0x00), new CharDef(0, 0x00),
            new CharDef('0', 0x51), new CharDef('1', 0x141),
            new CharDef('2', 0x105), new CharDef('3', 0x551),
            new CharDef('4', 0x405), new CharDef('5', 0x501),
            new CharDef('6', 0x455), new CharDef('7', 0x545),
            new CharDef('8', 0x515), new CharDef('9', 0x45)};
        public static readonly CharDef[] _chardef_upceb = new CharDef[] {
            new CharDef(3, 0x11), new CharDef(0, 0x00),
            new CharDef(6, 0x111), new CharDef(0, 0x00), new CharDef(0, 0x00),
            new CharDef('0', 0x415), new CharDef('1', 0x505),
            new CharDef('2', 0x145), new CharDef('3', 0x401),
            new CharDef('4', 0x151), new CharDef('5', 0x541),
            new CharDef('6', 0x11), new CharDef('7', 0x101),
            new CharDef('8', 0x41), new CharDef('9', 0x115)};
        public static readonly byte[] _upce_sel = new byte[] {
            0x38, 0x34, 0x32, 0x31, 0x2C, 0x26, 0x23, 0x2A, 0x29, 0x25};
    }
}
