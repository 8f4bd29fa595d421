namespace BraraTia.BarCode
{
	/// <summary>
	/// Code 93
	/// </summary>
	class Code93:BarCodeSpec
	{
		private static readonly CharDef[] _chardef_93;
		
		static Code93()
		{
			// the element widths of the values 0-46: 0-9, A-Z, - . space $ / + % and the shifts ($) (%) (/) (+)
			uint[] widths = {
				131112, 111213, 111312, 111411, 121113, 121212, 121311, 111114, 131211, 141111,
				211113, 211212, 211311, 221112, 221211, 231111, 112113, 112212, 112311, 122112,
				132111, 111123, 111222, 111321, 121122, 131121, 212112, 212211, 211122, 211221,
				221121, 222111, 112122, 112221, 122121, 123111, 121131, 311112, 311211, 321111,
				112131, 113121, 211131, 121221, 312111, 311121, 122211 };
			// the shifts have no text char: a private-use code stands for each
			string chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%\xE000\xE001\xE002\xE003";
			// Slots 0 and 2 are start and stop, reached by ind -1 and -3. Values 0 to 46 sit at 5
			// to 51.
			CharDef[] tmp = new CharDef[52];
			tmp[0] = _BCMWIDTHS(6, 111141);	// start *
			tmp[1] = new CharDef(0, 0);
			tmp[2] = _BCMWIDTHS(7, 1111411);	// stop * and the termination bar
			tmp[3] = new CharDef(0, 0);
			tmp[4] = new CharDef(0, 0);
			for (int i = 0; i < 47; i++)
				tmp[i + 5] = _BCMWIDTHS(chars[i], widths[i]);
			_chardef_93 = tmp;
		}
		
		public Code93()
		{
			bdType = BarCodeType.CODE93;
			bdTypeName = "Code 93";
			bdStyle = BarCodeSpec.BCS_STARTCHAR | BarCodeSpec.BCS_STOPCHAR | BarCodeSpec.BCS_CONTINUOUS | BarCodeSpec.BCS_CHECKCHAR | BarCodeSpec.BCS_2CHECKCHARS;
			bdLongBars = 0;
			bdCharBitNum = 6;
			bdCharNum = 47;
			bdTextLen = 0;
			bdCentralCharInd = 0;
			bdBarExtNum = 4;
			bdBarExt = new byte[] {1, 2, 3, 4};
			bdSpaceExtNum = 4;
			bdSpaceExt = new byte[] {1, 2, 3, 4};
			bdInterCharExt = 0;
			bdLeftMargin = 10;
			bdTopMargin = 1;
			bdRightMargin = 10;
			bdBottomMargin = 1;
			bdCentralMargin = 0;
			bdCharset = new CharDef[][] {_chardef_93, null, null};
			bdCharsetSel = null;
			bdStyle2 = 0;
			bdTextLen2 = 0;
			bdCharset2 = null;
			bdCharsetSel2 = null;
		}
		
		// the value of a char, a raw value for a char with bit 0x80, or -1
		private static int s_Calc93Value(char c)
		{
			// Raw values from s_Calc93Char carry bit 0x80, so this test runs before the table
			// search. The private-use shift codes lack that bit and are found in the table.
			if ((c & 0x80) != 0)
				return c & ~0x80;
			// Lower-case letters take the values of their upper-case forms.
			c = char.ToUpper(c);
			for (int v = 0; v < 47; v++)
				if (_chardef_93[v + 5]._BCGETCHARCODE() == c)
					return v;
			return -1;
		}
		
		// the values weighted 1 to maxWeight from the right, the last one by first + 1
		private static int s_Calc93Sum(char[] acText, int cc, int maxWeight, int first)
		{
			int sum = 0;
			for (int i = 0; i < cc; i++)
				sum += s_Calc93Value(acText[i]) * ((cc - 1 - i + first) % maxWeight + 1);
			return sum;
		}
		
		// a check value that only a shift char encodes goes into the text as a raw value
		private static char s_Calc93Char(int sum)
		{
			int v = sum % 47;
			// Example: 44 becomes (char)0xAC, which s_Calc93Value reads back as 44.
			return (v < 43) ? _chardef_93[v + 5]._BCGETCHARCODE() : (char) (v | 0x80);
		}
		
		public override char CalcCheckChar(char[] acText, int cc)
		{
			// Example for "AB" (values 10 and 11): 10*2 + 11*1 = 31, which gives 'V'.
			return s_Calc93Char(s_Calc93Sum(acText, cc, 20, 0));
		}
		
		// K covers the data and C, which ValidateData has not appended yet
		public override char Calc2ndCheckChar(char[] acText, int cc)
		{
			// Example for "AB": 10*3 + 11*2 + 31 (for C) = 83, and 83 % 47 = 36, which gives '-'.
			return s_Calc93Char(s_Calc93Sum(acText, cc, 15, 1) + s_Calc93Value(CalcCheckChar(acText, cc)));
		}
		
		public override CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			// Any negative ind indexes the table directly, so -1 gives start and -3 gives stop.
			if (ind < 0)
				return aaABC[0][- ind - 1];
			int v = (ind < text.Length) ? s_Calc93Value(text[ind]) : -1;
			// An unknown char, or an ind past the text, gives null.
			return (v < 0) ? null : aaABC[0][v + 5];
		}
	}
}
