/*
 * Describes one bar-code symbology as fields and style bits that each subclass sets in its
 * constructor, and checks text against it. ValidateData first matches every input char with a data
 * entry of bdCharset[0]. It then picks a length rule from bdStyle (fixed length, interleaved or
 * free) and calls the overridable CalcCheckChar and Calc2ndCheckChar to verify or append check
 * chars. Subclasses map text positions to table entries in CalcCharDef, and _BCMWIDTHS builds
 * 3-bit entries from decimal widths.
 */
using System;
namespace BraraTia.BarCode
{
	
	abstract class BarCodeSpec
	{
		public const byte BCLB_CENTRALCHAR = 0x4;
		public const byte BCLB_FIRSTCHAR = 0x8;
		public const byte BCLB_LASTCHAR = 0x10;
		public const byte BCLB_STARTCHAR = 0x1;
		public const byte BCLB_STOPCHAR = 0x2;
		public const uint BCS_1WIDTH2HEIGHTS = 0x10000;
		public const uint BCS_1WIDTHxHEIGHTS = 0x10000;
		public const uint BCS_2BARHEIGHTS = 0x800;
		public const uint BCS_2CHARSETS = 0x80;
		public const uint BCS_2CHECKCHARS = 0x4000;
		public const uint BCS_2STARTCHARS = 0x1000;
		public const uint BCS_3CHARSETS = 0x100;
		public const uint BCS_CASESENSITIVE = 0x8000;
		public const uint BCS_CENTRALCHAR = 0x20;
		public const uint BCS_CHECKCHAR = 0x200;
		public const uint BCS_CONTINUOUS = 0x2;
		public const uint BCS_FIXEDLENGTH = 0x4;
		public const uint BCS_HIDECHECKCHAR = 0x2000;
		public const uint BCS_INTERLEAVED = 0x1;
		public const uint BCS_NOCAPTION = 0x20000;
		public const uint BCS_PATCHED = 0x400;
		public const uint BCS_SEPCHAR = 0x40;
		public const uint BCS_STARTCHAR = 0x8;
		public const uint BCS_STOPCHAR = 0x10;
		
		
		internal byte[] bdBarExt;
		internal  byte bdBarExtNum;
		internal byte bdBottomMargin;
		internal byte bdCentralCharInd;
		internal byte bdCentralMargin;
		internal  byte bdCharBitNum;
		internal short bdCharNum;
		internal CharDef[][] bdCharset;
		internal CharDef[][] bdCharset2;
		internal byte[] bdCharsetSel;
		internal byte[] bdCharsetSel2;
		internal  byte bdInterCharExt;
		internal byte bdLeftMargin;
		internal byte bdLongBars;
		internal byte bdRightMargin;
		internal byte[] bdSpaceExt;
		internal  byte bdSpaceExtNum;
		internal uint bdStyle;
		internal uint bdStyle2;
		internal short bdTextLen;
		internal short bdTextLen2;
		internal byte bdTopMargin;
		internal BarCodeType bdType;
		internal  string bdTypeName;
		
		/// <summary>
		/// In the shown subclasses a negative ind selects a table entry at -ind-1 (-1 gives entry
		/// 0), a text char selects its data entry, and any miss gives null.
		/// </summary>
		public abstract  CharDef CalcCharDef(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind);
		
		protected BarCodeSpec()
		{
		}
		
		// A char of 3-bit stripes from its element widths, leftmost first as decimal digits:
		// the last element is stripe 0, and bars and spaces alternate from a leftmost bar.
		protected static CharDef _BCMWIDTHS(int code, uint widths)
		{
			// For widths 2113, n is 4 and the digits 3,1,1,2 give stripes 4,1,0,3 at shifts
			// 0,3,6,9, so stripes is 4 + 8 + 0 + 1536 = 1548.
			int n = widths.ToString().Length;
			uint stripes = 0;
			for (int i = 0; i < n; i++, widths /= 10)
				stripes |= (((widths % 10 - 1) << 1) | (uint) (n - i) % 2) << (i * 3);
			return new CharDef(code | 0x80, stripes);
		}
		
		public virtual  char Calc2ndCheckChar(char[] acText, int cc)
		{
			return '\x0000';
		}
		
		public virtual  CharDef CalcCharDef2(CharDef[][] aaABC, byte[] aCharsetSel, char[] text, int ind)
		{
			return null;
		}
		
		public virtual  char CalcCheckChar(char[] acText, int cc)
		{
			return '\x0000';
		}
		
		/// <summary>
		/// Returns a new array holding the text to encode, with any check chars added, or null when
		/// a char or the length breaks the style rules; data itself is only read.
		/// </summary>
		public virtual  char[] ValidateData(char[] data, int cc)
		{
			int xCC = bdTextLen;
			char[] ret = null;
			if (data == null || cc <= 0)
				return null;
			for (int i = 0; i < cc; i++)
			{
				int j = 0;
				while (j < bdCharNum)
				{
					// A char with bit 0x80 set is taken as a raw index into the data entries and
					// passes if the rest of it is below bdCharNum; the test sits inside the scan,
					// so with bdCharNum 0 every char fails.
					if ((data[i] & 0x80) != 0)
					{
						char code = (char) (data[i] & 65407);
						if (code < bdCharNum)
							break;
						return null;
					}

                    if ((bdStyle & BarCodeSpec.BCS_CASESENSITIVE) != 0)
                    {
                        if (data[i] == bdCharset[0][5 + j]._BCGETCHARCODE())
                            break;
                    }
                    else
                    {
                        if (char.ToUpper(data[i]) == char.ToUpper(bdCharset[0][5 + j]._BCGETCHARCODE()))
                            break;
                    }
					j++;
				}
				if (j >= bdCharNum)
					return null;
			}
			if ((bdStyle & BarCodeSpec.BCS_FIXEDLENGTH) != 0)
			{
				if ((bdStyle & BarCodeSpec.BCS_CHECKCHAR) != 0)
				{
					// The input may omit the check char (xCC-1 chars) or carry it (xCC chars); a
					// carried one must equal the char computed over the first xCC-1, and the
					// result always ends with the computed one.
					if (cc != (xCC - 1) && (cc != xCC))
						return null;
					char ch = CalcCheckChar(data, xCC - 1);
					if ((cc == xCC && ch != data[bdTextLen - 1]))
						return null;
					ret = new char[xCC];
					int j = 0;
					while (j < ret.Length - 1)
					{
						ret[j] = data[j];
						j++;
					}
					ret[j] = ch;
				}
				else
				{
					if (cc != xCC)
						return null;
					ret = new char[cc];
					for (int i = 0; i < ret.Length; i++)
						ret[i] = data[i];
				}
			}
			else if ((bdStyle & BarCodeSpec.BCS_INTERLEAVED) != 0)
			{
				if ((bdStyle & BarCodeSpec.BCS_CHECKCHAR) != 0)
				{
					// An even count means the last char is a supplied check char and must match
					// the sum over the rest, while an odd count gets one appended; for cc 5, ch
					// covers 5 chars and ret has 6, and for cc 6, ch covers 5 and must equal
					// data[5].
					char ch = CalcCheckChar(data, (cc % 2 == 0?cc - 1:cc));
					if ((cc % 2 == 0) && (ch != data[cc - 1]))
						return null;
					int len = (cc % 2 == 0?cc:cc + 1);
					ret = new char[len];
					for (int i = 0; i < cc; i++)
						ret[i] = data[i];
					ret[len - 1] = ch;
				}
				else
				{
					if (cc % 2 != 0)
						return null;
					ret = new char[cc];
					for (int i = 0; i < ret.Length; i++)
						ret[i] = data[i];
				}
			}
			else
			{
				int dwCCC = cc;
				if ((bdStyle & BarCodeSpec.BCS_CHECKCHAR) != 0)
					dwCCC++;
				if ((bdStyle & BarCodeSpec.BCS_2CHECKCHARS) != 0)
					dwCCC++;
				ret = new char[dwCCC];
				for (int i = 0; i < cc; i++)
					ret[i] = data[i];
				if ((bdStyle & BarCodeSpec.BCS_CHECKCHAR) != 0)
					ret[cc] = CalcCheckChar(data, cc);
				// The second check char is computed from the same cc input chars and does not
				// include the first check char.
				if ((bdStyle & BarCodeSpec.BCS_2CHECKCHARS) != 0)
					ret[cc + 1] = Calc2ndCheckChar(data, cc);
			}
			return ret;
		}
	}
}
