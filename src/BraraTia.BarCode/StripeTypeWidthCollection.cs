using System;

namespace BraraTia.BarCode
{
	/// <summary>
	/// A collection of the widths, in modules, of the bar (or space) width types.
	/// </summary>
	public class StripeTypeWidthCollection
	{
		private readonly BarCode _barcode;
		private readonly bool _isBar;

		internal StripeTypeWidthCollection(BarCode barcode, bool isBar)
		{
			_barcode=barcode;
			_isBar=isBar;
		}

		/// <summary>
		/// Number of elements in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				// Read through the barcode on every access, never cached here.
				BarCodeSpec spec=_barcode._symbol._spec;
				return _isBar ? spec.bdBarExtNum : spec.bdSpaceExtNum;
			}
		}

		/// <summary>
		/// Access to the collection by width type.
		/// </summary>
		public int this[int index]
		{
			get
			{
				// Count can be below the four slots of the arrays; indexes past it are refused
				// anyway.
				if ((index>=Count)||(index<0))
				{
					throw new IndexOutOfRangeException();
				}
				return Widths[index];
			}
			set
			{
				if ((index>=Count)||(index<0))
				{
					throw new IndexOutOfRangeException();
				}
				// Truncated to a byte, so 256 is stored as 0. It writes into the spec's own array
				// before raising the change event.
				Widths[index]=(byte)value;
				_barcode.OnBarCodeChanged(EventArgs.Empty);
			}
		}

		private byte[] Widths
		{
			get
			{
				BarCodeSpec spec=_barcode._symbol._spec;
				return _isBar ? spec.bdBarExt : spec.bdSpaceExt;
			}
		}
	}
}
