/*
 * Defines Code 39 with a static table of 49 entries. Entries 5 to 14 hold digits, 15 to 40
 * lowercase letters and 41 to 48 the symbols - . space $ / + % *, while entries 0 and 2 share the
 * stripes of '*'. The constructor sets bdCharNum to 43, so ValidateData accepts entries 5 to 47
 * regardless of case. CalcCharDef reaches entries by index arithmetic or by a scan.
 */
namespace BraraTia.BarCode
{
	class Code39:BarCodeSpec
	{
		protected static readonly CharDef[] _chardef_3of9;
		
		static Code39()
		{
			CharDef[] tmp;
			tmp = new CharDef[49];
			tmp[0] = new CharDef(9, _BCM39(6, 8));
			tmp[1] = new CharDef(0, 0);
			tmp[2] = new CharDef(9, _BCM39(6, 8));
			tmp[3] = new CharDef(0, 0);
			tmp[4] = new CharDef(0, 0);
			tmp[5] = new CharDef('0', _BCM39(6, 4));
			tmp[6] = new CharDef('1', _BCM39(17, 4));
			tmp[7] = new CharDef('2', _BCM39(9, 4));
			tmp[8] = new CharDef('3', _BCM39(24, 4));
			tmp[9] = new CharDef('4', _BCM39(5, 4));
			tmp[10] = new CharDef('5', _BCM39(20, 4));
			tmp[11] = new CharDef('6', _BCM39(12, 4));
			tmp[12] = new CharDef('7', _BCM39(3, 4));
			tmp[13] = new CharDef('8', _BCM39(18, 4));
			tmp[14] = new CharDef('9', _BCM39(10, 4));
			tmp[15] = new CharDef('a', _BCM39(17, 2));
			tmp[16] = new CharDef('b', _BCM39(9, 2));
			tmp[17] = new CharDef('c', _BCM39(24, 2));
			tmp[18] = new CharDef('d', _BCM39(5, 2));
			tmp[19] = new CharDef('e', _BCM39(20, 2));
			tmp[20] = new CharDef('f', _BCM39(12, 2));
			tmp[21] = new CharDef('g', _BCM39(3, 2));
			tmp[22] = new CharDef('h', _BCM39(18, 2));
			tmp[23] = new CharDef('i', _BCM39(10, 2));
			tmp[24] = new CharDef('j', _BCM39(6, 2));
			tmp[25] = new CharDef('k', _BCM39(17, 1));
			tmp[26] = new CharDef('l', _BCM39(9, 1));
			tmp[27] = new CharDef('m', _BCM39(24, 1));
			tmp[28] = new CharDef('n', _BCM39(5, 1));
			tmp[29] = new CharDef('o', _BCM39(20, 1));
			tmp[30] = new CharDef('p', _BCM39(12, 1));
			tmp[31] = new CharDef('q', _BCM39(3, 1));
			tmp[32] = new CharDef('r', _BCM39(18, 1));
			tmp[33] = new CharDef('s', _BCM39(10, 1));
			tmp[34] = new CharDef('t', _BCM39(6, 1));
			tmp[35] = new CharDef('u', _BCM39(17, 8));
			tmp[36] = new CharDef('v', _BCM39(9, 8));
			tmp[37] = new CharDef('w', _BCM39(24, 8));
			tmp[38] = new CharDef('x', _BCM39(5, 8));
			tmp[39] = new CharDef('y', _BCM39(20, 8));
			tmp[40] = new CharDef('z', _BCM39(12, 8));
			tmp[41] = new CharDef('-', _BCM39(3, 8));
			tmp[42] = new CharDef('.', _BCM39(18, 8));
			tmp[43] = new CharDef(' ', _BCM39(10, 8));
			tmp[44] = new CharDef('$', _BCM39(0, 14));
			tmp[45] = new CharDef('/', _BCM39(0, 13));
			tmp[46] = new CharDef('+', _BCM39(0, 11));
			tmp[47] = new CharDef('%', _BCM39(0, 7));
			tmp[48] = new CharDef('*', _BCM39(6, 8));
			_chardef_3of9 = tmp;
		}
		
		public Code39()
		{
			bdType = BarCodeType.CODE39;
			bdTypeName = "Code 39";
			bdStyle = BarCodeSpec.BCS_STARTCHAR | BarCodeSpec.BCS_STOPCHAR;
			bdLongBars = 0;
			bdCharBitNum = 9;
			bdCharNum = 43;
			bdTextLen = 0;
			bdCentralCharInd = 0;
			bdBarExtNum = 2;
			bdBarExt = new byte[] {1, 3, 0, 0};
			bdSpaceExtNum = 2;
			bdSpaceExt = new byte[] {1, 3, 0, 0};
			bdInterCharExt = 2;
			bdLeftMargin = 10;
			bdTopMargin = 1;
			bdRightMargin = 10;
			bdBottomMargin = 1;
			bdCentralMargin = 0;
			bdCharset = new CharDef[][] {_chardef_3of9, null, null};
			bdCharsetSel = null;
			bdStyle2 = 0;
			bdTextLen2 = 0;
			bdCharset2 = null;
			bdCharsetSel2 = null;
		}
		
		/// <summary>
		/// Packs nine 2-bit stripes: five bars from bits of a at stripes 0,2,4,6,8 and four spaces
		/// from bits of b at stripes 1,3,5,7, where a set bit gives width index 1. For '0', a=6 and
		/// b=4 widen bars 1 and 2 and space 2: 70449 + 2048 = 72497.
		/// </summary>
		private static uint _BCM39(uint a, uint b)
		{
			return (a & 0x1) << (0 + 1) | (0x1 << 0) | (b & 0x1) << (2 + 1) | ((a & 0x2) << (3 + 1)) | (0x1 << 4) | ((b & 0x2) << (5 + 1)) | ((a & 0x4) << (6 + 1)) | (0x1 << 8) | ((b & 0x4) << (8 + 1)) | ((a & 0x8) << (9 + 1)) | (0x1 << 12) | ((b & 0x8) << (11 + 1)) | ((a & 0x10) << (12 + 1)) | (0x1 << 16);
		}
		
		public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			if (ind < text.Length)
			{
				// Only -1 and -3 are accepted as negative indexes, mapping to entries 0 and 2;
				// entry 1 is empty.
				if (ind < 0 && ind != -1 && ind != -3)
					return null;
				if (ind < 0)
				{
					ind = - ind - 1;
					return aaABC[0][ind];
				}
				char c = text[ind];
				if (c >= '0' && c <= '9')
					return aaABC[0][c - '0' + 5];
				// Upper case is folded here, so 'A' and 'a' both reach entry 15, in line with
				// ValidateData's case-blind test.
				if (c >= 'A' && c <= 'Z')
					c = (char) (c - 'A' + 'a');
				if (c >= 'a' && c <= 'z')
					return aaABC[0][c - 'a' + 15];
				// The symbols have no contiguous code range, so entries 41 to 48 are scanned; '*'
				// is found here, although ValidateData, which covers only bdCharNum 43 entries,
				// rejects it as input.
				for (int i = 41; i < 49; i++)
					if (aaABC[0][i]._BCGETCHARCODE() == c)
						return aaABC[0][i];
			}
			return null;
		}
	}
}
