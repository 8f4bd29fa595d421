/*
 * Spec for EAN-13 with a 2-character add-on. The main part matches EAN-13, and the add-on has its
 * own style, charsets and selection table, with both parts' patterns coming from EANUPC.
 */
namespace BraraTia.BarCode
{
    internal class EAN13_2 : BarCodeSpec
    {
        public EAN13_2()
        {
            bdType = BarCodeType.EAN13_2;
            bdTypeName = "EAN-13 + 2";
            bdStyle = 0x0f3e;
            bdLongBars = 7;
            bdCharBitNum = 7;
            bdCharNum = 10;
            bdTextLen = 13;
            bdCentralCharInd = 7;
            bdBarExtNum = 1;
            bdBarExt = new byte[]{1,0,0,0};
            bdSpaceExtNum = 1;
            bdSpaceExt = new byte[]{1,0,0,0};
            bdInterCharExt = 0;
            bdLeftMargin = 11;
            bdTopMargin = 1;
            bdRightMargin = 7;
            bdBottomMargin = 1;
            // BarCharEnumerator skips 8 × bdBarExt[0] = 8 modules between the main part and the
            // add-on.
            bdCentralMargin = 8;
            bdCharset = new CharDef[][]{EANUPC._chardef_eana,EANUPC._chardef_eanb,EANUPC._chardef_eanc};
            bdCharsetSel = EANUPC._ean_sel;
            // bdStyle2 governs the add-on's start, stop, separator and spacing checks in NextBars,
            // and bdTextLen2 gives its length.
            bdStyle2 = 0x00ce;
            bdTextLen2 = 2;
            bdCharset2 = new CharDef[][]{EANUPC._chardef_add2a,EANUPC._chardef_add2b,null};
            bdCharsetSel2 = EANUPC._add2_sel;
        }

        public override CharDef CalcCharDef(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return EANUPC.s_CalcCharDef(aaABC, aCharsetSel, text, ind);
        }

        /// <summary>
        /// BarCharEnumerator calls this override only for add-on characters.
        /// </summary>
        public override CharDef CalcCharDef2(CharDef[] [] aaABC, byte[] aCharsetSel, char[] text, int ind)
        {
            return EANUPC.s_CalcAdd2CharDef(aaABC, aCharsetSel, text, ind);
        }

        public override char CalcCheckChar(char[] acText, int cc)
        {
            return EANUPC.s_CalcCheckChar(acText, cc);
        }
    }
}
