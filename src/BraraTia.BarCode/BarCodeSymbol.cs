/*
 * Keeps one barcode's spec together with its validated main text and its add-on text, and answers
 * layout questions straight from that spec. SetText hands data to the spec's ValidateData and
 * stores the result only on success, so the stored main text ends with any check chars. GetText
 * and GetCheckchars split that array by the number of check-char style flags set. The margin,
 * inter-char and width accessors read and write the spec object given to the constructor.
 * GetModuleNum walks the bar enumerator to find where the symbol ends.
 */
using System;

namespace BraraTia.BarCode
{
	/// <summary>
	/// One barcode symbol: its spec and its current texts.
	/// </summary>
	internal class BarCodeSymbol
	{
		internal BarCodeSpec _spec;
		internal char[] _acText;	// as ValidateData returns it, check chars included
		internal char[] _acText2;	// the add-on text

		public BarCodeSymbol(BarCodeSpec spec)
		{
			_spec = spec;

			// start with valid default data: digits suit every type
			string digits = "01234567890123456789";
			// Fixed-length types need exactly their text length less the appended check char, e.g.
			// 12 with a check char gives "01234567890"; the digit string has 20 chars, so cc must
			// not exceed that.
			int cc = 10;
			if ((spec.bdStyle & BarCodeSpec.BCS_FIXEDLENGTH) != 0)
				cc = spec.bdTextLen - (((spec.bdStyle & BarCodeSpec.BCS_CHECKCHAR) != 0) ? 1 : 0);
			// The result is ignored; if validation fails, _acText stays null and GetText returns
			// null.
			SetText(digits.Substring(0, cc).ToCharArray());
			if (spec.bdTextLen2 > 0)
				SetAddOnText(digits.Substring(0, spec.bdTextLen2).ToCharArray());
		}

		/// <summary>
		/// Yields 0, 1 or 2, and the check chars are taken to be that many trailing chars of
		/// _acText.
		/// </summary>
		private int GetCheckCharNum()
		{
			int n = 0;
			if ((_spec.bdStyle & BarCodeSpec.BCS_CHECKCHAR) != 0)
				n++;
			if ((_spec.bdStyle & BarCodeSpec.BCS_2CHECKCHARS) != 0)
				n++;
			return n;
		}

		public bool SetText(char[] text)
		{
			char[] acText = _spec.ValidateData(text, text.Length);
			if (acText == null)
				return false;
			_acText = acText;
			return true;
		}

		public char[] GetText(bool noCheckChars)
		{
			if (_acText == null || !noCheckChars)
				return _acText;
			// E.g. Code 93 sets both flags, so the stored "ABC" plus C and K (5 chars) gives back
			// "ABC".
			char[] text = new char[_acText.Length - GetCheckCharNum()];
			Array.Copy(_acText, text, text.Length);
			return text;
		}

		public char[] GetCheckchars()
		{
			int n = GetCheckCharNum();
			if (_acText == null || n == 0)
				return null;
			char[] check = new char[n];
			Array.Copy(_acText, _acText.Length - n, check, 0, n);
			return check;
		}

		public bool SetAddOnText(char[] text)
		{
			// The add-on must have exactly the spec's add-on length, and each char must appear as
			// a char code in rows 5 to 5 + bdCharNum - 1 of the first add-on table.
			if (text.Length != _spec.bdTextLen2)
				return false;
			foreach (char c in text)
			{
				int j = 0;
				while (j < _spec.bdCharNum && _spec.bdCharset2[0][5 + j]._BCGETCHARCODE() != c)
					j++;
				if (j >= _spec.bdCharNum)
					return false;
			}
			// A clone, so later changes to the caller's array do not alter the stored add-on.
			_acText2 = (char[]) text.Clone();
			return true;
		}

		public char[] GetAddOnText(bool noCheckChars)
		{
			return _acText2;
		}

		public uint GetStyle()
		{
			return _spec.bdStyle;
		}

		public int GetMargin(BarCodeClearArea clearArea)
		{
			switch (clearArea)
			{
				case BarCodeClearArea.Left:
					return _spec.bdLeftMargin;
				case BarCodeClearArea.Top:
					return _spec.bdTopMargin;
				case BarCodeClearArea.Right:
					return _spec.bdRightMargin;
				case BarCodeClearArea.Bottom:
					return _spec.bdBottomMargin;
				default:
					return _spec.bdCentralMargin;
			}
		}

		public void SetMargin(BarCodeClearArea clearArea, int margin)
		{
			switch (clearArea)
			{
				case BarCodeClearArea.Left:
					// The byte cast keeps only the low 8 bits, so a margin of 300 is stored as 44.
					_spec.bdLeftMargin = (byte) margin;
					break;
				case BarCodeClearArea.Top:
					_spec.bdTopMargin = (byte) margin;
					break;
				case BarCodeClearArea.Right:
					_spec.bdRightMargin = (byte) margin;
					break;
				case BarCodeClearArea.Bottom:
					_spec.bdBottomMargin = (byte) margin;
					break;
				default:
					_spec.bdCentralMargin = (byte) margin;
					break;
			}
		}

		public int GetInterCharExt()
		{
			return _spec.bdInterCharExt;
		}

		public void SetInterCharExt(int ext)
		{
			_spec.bdInterCharExt = (byte) ext;
		}

		public void GetBarExts(int[] dest, int n)
		{
			// Copies no more than n values and no more than the spec holds, leaving the rest of
			// dest untouched.
			for (int i = 0; i < n && i < _spec.bdBarExt.Length; i++)
				dest[i] = _spec.bdBarExt[i];
		}

		public void GetSpaceExts(int[] dest, int n)
		{
			for (int i = 0; i < n && i < _spec.bdSpaceExt.Length; i++)
				dest[i] = _spec.bdSpaceExt[i];
		}

		public BarCharEnumerator EnumerateBars()
		{
			return new BarCharEnumerator(this);
		}

		public int GetModuleNum()
		{
			Bars bars = new Bars();
			CharDef charDefBuffer = new CharDef();
			BarCharEnumerator bcenum = EnumerateBars();
			int end = 0;
			// The buffers are refilled by each NextBars call, so only the last bar's end survives
			// the loop.
			while (bcenum.NextBars(bars, charDefBuffer))
				end = bars.GetOffset() + bars.GetWidth();
			// Adds the right clear area in modules times the narrowest bar width, e.g. a last bar
			// ending at 95 with margin 7 and width 1 gives 102.
			return end + _spec.bdRightMargin * _spec.bdBarExt[0];
		}
	}
}
