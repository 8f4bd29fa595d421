/*
 * Holds one placed element of a symbol: its character definition, its offset and width, and a
 * style word, with getters and a setter that replaces all four at once.
 */
using System;

namespace BraraTia.BarCode
{
	internal class Bars
	{
		
		public CharDef _charDef;
		public Int32 _offset,_width;
		public uint _style;
		
		/// <summary>
		/// The BGNB_ flags are distinct powers of two from 1 to 64, so several can be OR-ed into
		/// one style value and tested by masking.
		/// </summary>
		public const int BGNB_MAINBARFIRST=1;
		public const int BGNB_ADDONFIRST=2;
		public const int BGNB_MAINBARS=4;
		public const int BGNB_ADDONBARS=8;
		public const int BGNB_LONGBARS=16;
		public const int BGNB_LOWERBARS=32;
		public const int BGNB_HIGHERBARS=64;
		
		public Bars()
		{
		}

		public Bars(CharDef charDef,int offset,int width,uint style)
		{
			_charDef=charDef;
			_offset=offset;
			_width=width;
			_style=style;

		}

		public CharDef GetCharDef()
		{
			return _charDef;
		}

		public int GetOffset()
		{
			return _offset;
		}

		public uint GetStyle()
		{
			return _style;
		}

		public int GetWidth()
		{
			return _width;
		}

		public void SetAll(CharDef charDef,int offset,int width,uint style)
		{
			_charDef=charDef;
			_offset=offset;
			_width=width;
			_style=style;
		}
	}
}
