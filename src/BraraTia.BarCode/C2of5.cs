/*
 * Defines the 2 of 5 symbology, which takes digits only. A static table holds the ten digit
 * entries at indexes 5 to 14, plus entries 0 to 2 that are reached by ind -1 to -3. The
 * constructor points bdCharset[0] at this table and sets only start and stop style bits, so
 * ValidateData copies digit text unchanged.
 */
namespace BraraTia.BarCode
{
	class C2of5:BarCodeSpec
	{
		private static readonly CharDef[] _chardef_2of5;
		
		static C2of5()
		{
			CharDef[] tmp;
			tmp = new CharDef[15];
			tmp[0] = new CharDef(5, 817);
			tmp[1] = new CharDef(0, 0);
			tmp[2] = new CharDef(5, 787);
			tmp[3] = new CharDef(0, 0);
			tmp[4] = new CharDef(0, 0);
			tmp[5] = new CharDef('0', _BCM25(6));
			tmp[6] = new CharDef('1', _BCM25(17));
			tmp[7] = new CharDef('2', _BCM25(9));
			tmp[8] = new CharDef('3', _BCM25(24));
			tmp[9] = new CharDef('4', _BCM25(5));
			tmp[10] = new CharDef('5', _BCM25(20));
			tmp[11] = new CharDef('6', _BCM25(12));
			tmp[12] = new CharDef('7', _BCM25(3));
			tmp[13] = new CharDef('8', _BCM25(18));
			tmp[14] = new CharDef('9', _BCM25(10));
			_chardef_2of5 = tmp;
		}
		
		public C2of5()
		{
			bdType = BarCodeType.C2OF5;
			bdTypeName = "2 of 5";
			bdStyle = BarCodeSpec.BCS_STARTCHAR | BarCodeSpec.BCS_STOPCHAR;
			bdLongBars = 0;
			bdCharBitNum = 9;
			bdCharNum = 10;
			bdTextLen = 0;
			bdCentralCharInd = 0;
			bdBarExtNum = 2;
			bdBarExt = new byte[] {1, 3, 0, 0};
			bdSpaceExtNum = 1;
			bdSpaceExt = new byte[] {1, 0, 0, 0};
			bdInterCharExt = 1;
			bdLeftMargin = 6;
			bdTopMargin = 1;
			bdRightMargin = 6;
			bdBottomMargin = 1;
			bdCentralMargin = 0;
			bdCharset = new CharDef[][] {_chardef_2of5, null, null};
			bdCharsetSel = null;
			bdStyle2 = 0;
			bdTextLen2 = 0;
			bdCharset2 = null;
			bdCharsetSel2 = null;
		}
		
		/// <summary>
		/// Packs nine 2-bit stripes: bars sit at stripes 0,2,4,6,8, and bar k gets width index 1
		/// when bit k of a is set, with narrow spaces between. For '0', a=6 gives 70449, and each
		/// digit's value sets exactly two of the five bits.
		/// </summary>
		private static uint _BCM25(uint a)
		{
			return (a & 0x1) << (0 + 1) | (0x1 << 0) | ((a & 0x2) << (3 + 1)) | (0x1 << 4) | ((a & 0x4) << (6 + 1)) | (0x1 << 8) | ((a & 0x8) << (9 + 1)) | (0x1 << 12) | ((a & 0x10) << (12 + 1)) | (0x1 << 16);
		}
		
		public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			// -1 to -3 select entries 0 to 2; -2 returns the empty entry 1.
			if (ind < 0 && ind >= -3)
			{
				ind = - ind - 1;
				return aaABC[0][ind];
			}
			if (ind < text.Length)
			{
				char c = text[ind];
				if (c >= '0' && c <= '9')
					return aaABC[0][c - '0' + 5];
			}
			return null;
		}
	}
}
