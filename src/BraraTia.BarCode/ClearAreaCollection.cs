using System;

namespace BraraTia.BarCode
{
	/// <summary>
	/// A collection of <see cref="BarCodeClearArea">clear areas</see>.
	/// </summary>
	public class ClearAreaCollection
	{
		private readonly BarCode _barcode;

		internal ClearAreaCollection(BarCode barcode)
		{
			_barcode=barcode;
		}

		/// <summary>
		/// Number of elements in the collection.
		/// </summary>
		public int Count 
		{
			get
			{
				return  5;
			}
		}

		/// <summary>
		/// Access to the collection by clear area.
		/// </summary>
		public int this[BarCodeClearArea clearArea]
		{
			get
			{
				// The check relies on Left and Middle bounding the enum's values. Anything outside
				// them throws instead of reaching GetMargin.
				if ((clearArea>BarCodeClearArea.Middle)||(clearArea<BarCodeClearArea.Left))
				{
					throw new IndexOutOfRangeException();
				}
				return _barcode._symbol.GetMargin(clearArea);
			}
			set
			{
				if ((clearArea>BarCodeClearArea.Middle)||(clearArea<BarCodeClearArea.Left))
				{
					throw new IndexOutOfRangeException();
				}
				_barcode._symbol.SetMargin(clearArea,value);
				// Raised on every assignment, even when the margin stays the same.
				_barcode.OnBarCodeChanged(EventArgs.Empty);
			}
		}

	}
}
