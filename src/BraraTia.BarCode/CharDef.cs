/*
 * Holds one table entry: a char code whose bit 0x80 selects 3-bit rather than 2-bit stripes, and a
 * uint of packed stripes, with stripe ind at bit ind times that width. Each stripe keeps its bar
 * flag in bit 0 and a width index above it, so a uint fits 16 two-bit or 10 three-bit stripes.
 */
namespace BraraTia.BarCode
{
	class CharDef
	{
		private char bcCharCode;
		private uint bcStripes;
		
		public CharDef()
		{
			bcCharCode = '\x0000';
			bcStripes = 0;
		}
		
		public CharDef(char charCode, uint stripes)
		{
			bcCharCode = charCode;
			bcStripes = stripes;
		}
		
		public CharDef(int charCode, uint stripes)
		{
			bcCharCode = (char) charCode;
			bcStripes = stripes;
		}
		
		public  char _BCGETCHARCODE()
		{
			// 65407 is 0xFF7F, so the width-mode bit is stripped and this returns the same value
			// as BCGETNUMSTRIPE.
			return (char) (bcCharCode & 65407);
		}
		
		public void _BCSETNUMSTRIPE(int n)
		{
			bcCharCode = (char) (bcCharCode & 128 | n);
		}
		
		public void _BCSETSTRIPE(int ind, uint uStripe)
		{
			// Only the target field is cleared before the OR, so uStripe must fit the current
			// field width.
			bcStripes = ((bcCharCode & 128) != 0) ? (bcStripes & ~((uint) 7 << (ind * 3 & 31))) | uStripe << (ind * 3 & 31) : (bcStripes & ~((uint) 3 << (ind * 2 & 31))) | uStripe << (ind * 2 & 31);
		}
		
		// this is a static method
		public static uint _BCTURNSTRIPETOSPACE(uint uStripe)
		{
			return uStripe & 4294967294u;
		}
		
		public  int BCGETNUMSTRIPE()
		{
			return bcCharCode & 65407;
		}
		
		public  uint BCGETSTRIPE(int ind)
		{
			return ((bcCharCode & 128) == 0) ? bcStripes >> (ind * 2 & 31) & 3 : bcStripes >> (ind * 3 & 31) & 7;
		}
		
		public  int BCGETSTRIPEBITNUM()
		{
			return ((bcCharCode & 128) == 0) ? 2 : 3;
		}
		
		// this is a static method
		public static bool BCSTRIPEISBAR(uint uStripe)
		{
			return (uStripe & 1) != 0;
		}
		
		// this is a static method
		public static int BCSTRIPEWTHIND(uint uStripe)
		{
			return (int) (uStripe >> 1);
		}
		
		public void CopyFrom(CharDef charDef)
		{
			bcCharCode = charDef.GetCharCode();
			bcStripes = charDef.GetStripes();
		}
		
		public char GetCharCode()
		{
			return bcCharCode;
		}
		
		public uint GetStripes()
		{
			return bcStripes;
		}
		
		public void SetCharCode(char charCode)
		{
			bcCharCode = charCode;
		}
		
		public void SetStripes(uint stripes)
		{
			bcStripes = stripes;
		}
	}
}
