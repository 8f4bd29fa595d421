/*
 * Spec for EAN-13 with no add-on: a 13-character text, 7 stripes per character and single-unit
 * bars and spaces, with pattern and check-character work delegated to EANUPC.
 */
namespace BraraTia.BarCode
{
    internal class EAN13 : BarCodeSpec
    {
        public EAN13()
        {
            bdType = BarCodeType.EAN13;
            bdTypeName = "EAN-13";
            bdStyle = 0x0b3e;
            bdLongBars = 7;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 13;
            // BarCharEnumerator emits the middle character once seven characters are consumed, if
            // the style enables one.
            bdCentralCharInd = 7;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            // A left margin of 11 narrow units puts the first character at module 11.
            bdLeftMargin = 11;
            bdTopMargin = 1;
            bdRightMargin = 7;
            bdBottomMargin = 1;
            bdCentralMargin = 0;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanb,EANUPC._chardef_eanc};
            // EANUPC's selection table is passed to s_CalcCharDef together with the three EAN
            // charsets.
            bdCharsetSel = EANUPC._ean_sel;
            bdStyle2 = 0;
            bdTextLen2 = 0;
            bdCharset2 = null;
            bdCharsetSel2 = null;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return EANUPC.s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc)
        {
            return EANUPC.s_CalcCheckChar(acText, cc);
        }
    }
}
