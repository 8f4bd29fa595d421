/*
 * Wraps one barcode symbol in a designer-friendly component that keeps its data, captions and
 * display options, and renders it either onto a caller's Graphics or into an encoded image.
 * Choosing a type looks the type up in a static table, creates a fresh BarCodeSymbol for it and
 * re-applies the current data, so validity flags always describe the active symbol. Setters store
 * the value and then raise BarCodeChanged. Drawing turns the stored options into BarCodeDrawFlags,
 * sets up units and rotation on the Graphics, and hands a bounding rectangle to BarCodePainter.
 * Image output builds on the same path: PrepareImage draws into a Bitmap, and MakeImage and
 * SaveImage encode it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Security.Cryptography;

namespace BraraTia.BarCode
{
	/// <summary>
	/// Most state lives in private fields; data-dependent queries (full data, check characters,
	/// module count) go through _symbol, which is replaced whenever the barcode type changes.
	/// </summary>
	public class BarCode : Component
	{
		/// <summary>
		/// Only SpecialProcess uses this value, as the operand of an XOR in its "scramble" branch.
		/// </summary>
		const int _xorFilter = 19800618;

		[Description("Raised when the barcode changes")]
		public event EventHandler BarCodeChanged;

		/// <summary>
		/// Created in the constructor with this component as owner; the true argument is what
		/// separates it from SpaceTypeWidths.
		/// </summary>
		[Description("Bar type widths collection.")]
		public readonly StripeTypeWidthCollection BarTypeWidths;

		/// <summary>
		/// Same collection type as BarTypeWidths, constructed with false instead of true.
		/// </summary>
		[Description("Space type widths collection.")]
		public readonly StripeTypeWidthCollection SpaceTypeWidths;

		[Description("BarCode clear areas collection.")]
		public readonly ClearAreaCollection ClearAreas;

		/// <summary>
		/// Add-on caption; SetAddOnCaption stores null instead of an empty array, so null means no
		/// custom add-on caption.
		/// </summary>
		internal char [] _acAddOnMsg;
		/// <summary>
		/// Main caption, kept null when set to null or empty, the same way as _acAddOnMsg.
		/// </summary>
		internal char [] _acMsg;
		/// <summary>
		/// Add-on data as last passed to SetAddOnData, or the symbol's default add-on text after
		/// UseDefaultAddOnData.
		/// </summary>
		internal char [] _acOrigAddOnData;
		/// <summary>
		/// Main data as last passed to SetData, or the symbol's default text after UseDefaultData;
		/// ChangeBarCodeType re-applies it to each new symbol.
		/// </summary>
		internal char [] _acOrigData;

		/// <summary>
		/// True once SetAddOnData has been called, which makes a type change re-apply
		/// _acOrigAddOnData instead of the new symbol's default.
		/// </summary>
		bool _addOnDataFromUser;
		BarCodeTextPosition _addOnTextAlignment;
		/// <summary>
		/// Set by SetAddOnData when the add-on data is empty for an add-on type or is rejected by
		/// the symbol; read by GetProblemText and DrawFlagsFromProperties.
		/// </summary>
		internal bool _bAddOnDataInvalid;

		/// <summary>
		/// ChangeBarCodeType searches this table linearly by BarCodeType and creates the spec class
		/// of the first match, so a type with no entry here cannot be selected. The name column is
		/// display text only.
		/// </summary>
		internal static BarCodeTypeInfo [] _barcodeTypeObjects = new BarCodeTypeInfo [] {
			new BarCodeTypeInfo(BarCodeType.EAN13, "EAN-13", typeof(EAN13)),
			new BarCodeTypeInfo(BarCodeType.EAN8, "EAN-8", typeof(EAN8)),
			new BarCodeTypeInfo(BarCodeType.UPCA, "UPC-A", typeof(UPCA)),
			new BarCodeTypeInfo(BarCodeType.CODE39CHECK, "Code 39 Check", typeof(Code39Check)),
			new BarCodeTypeInfo(BarCodeType.CODABAR, "Codabar", typeof(Codabar)),
			new BarCodeTypeInfo(BarCodeType.CODE39, "Code 39", typeof(Code39)),
			new BarCodeTypeInfo(BarCodeType.C2OF5, "Code 2 of 5", typeof(C2of5)),
			new BarCodeTypeInfo(BarCodeType.INTERLEAVED2OF5, "Interleaved 2 of 5", typeof(ITF)),
			new BarCodeTypeInfo(BarCodeType.UPCE, "UPC-E", typeof(UPCE)),
			new BarCodeTypeInfo(BarCodeType.EAN13_2, "EAN-13 + 2", typeof(EAN13_2)),
			new BarCodeTypeInfo(BarCodeType.EAN13_5, "EAN-13 + 5", typeof(EAN13_5)),
			new BarCodeTypeInfo(BarCodeType.EAN8_2, "EAN-8 + 2", typeof(EAN8_2)),
			new BarCodeTypeInfo(BarCodeType.EAN8_5, "EAN-8 + 5", typeof(EAN8_5)),
			new BarCodeTypeInfo(BarCodeType.UPCA_2, "UPC-A + 2", typeof(UPCA_2)),
			new BarCodeTypeInfo(BarCodeType.UPCA_5, "UPC-A + 5", typeof(UPCA_5)),
			new BarCodeTypeInfo(BarCodeType.UPCE_2, "UPC-E + 2", typeof(UPCE_2)),
			new BarCodeTypeInfo(BarCodeType.UPCE_5, "UPC-E + 5", typeof(UPCE_5)),
			new BarCodeTypeInfo(BarCodeType.EAN128A, "EAN-128 A", typeof(EAN128A)),
			new BarCodeTypeInfo(BarCodeType.EAN128B, "EAN-128 B", typeof(EAN128B)),
			new BarCodeTypeInfo(BarCodeType.EAN128C, "EAN-128 C", typeof(EAN128C)),
			new BarCodeTypeInfo(BarCodeType.CODE93, "Code 93", typeof(Code93)),
			new BarCodeTypeInfo(BarCodeType.POSTNET, "POSTNET", typeof(Postnet)),
			new BarCodeTypeInfo(BarCodeType.CODE128A, "Code-128 A", typeof(Code128A)),
			new BarCodeTypeInfo(BarCodeType.CODE128B, "Code-128 B", typeof(Code128B)),
			new BarCodeTypeInfo(BarCodeType.CODE128C, "Code-128 C", typeof(Code128C)),
			new BarCodeTypeInfo(BarCodeType.ROYALMAIL, "Royal Mail (RM4SCC)", typeof(RoyalMail)),
			new BarCodeTypeInfo(BarCodeType.MSIPLESSEY, MSI.name, typeof(MSI)),
			new BarCodeTypeInfo(BarCodeType.MSIPLESSEYCHECK10, MsiCheck10.name, typeof(MsiCheck10)),
			new BarCodeTypeInfo(BarCodeType.MSIPLESSEYCHECK1010, MsiCheck1010.name, typeof(MsiCheck1010)),
			new BarCodeTypeInfo(BarCodeType.MSIPLESSEYCHECK11, MsiCheck11.name, typeof(MsiCheck11)),
			new BarCodeTypeInfo(BarCodeType.MSIPLESSEYCHECK1110, MsiCheck1110.name, typeof(MsiCheck1110))
		};

		/// <summary>
		/// True when the main data was null, empty or rejected by the symbol; together with
		/// _bAddOnDataInvalid it decides the invalid-data rendering.
		/// </summary>
		internal bool _bDataInvalid;
		Color _clrBack;
		Color _clrFore;
		/// <summary>
		/// Mirrors _addOnDataFromUser for the main data: true once SetData has been called, and
		/// cleared again by UseDefaultData.
		/// </summary>
		bool _dataFromUser;
		/// <summary>
		/// Returned by SpecialProcess("debug").
		/// </summary>
		static string _debugText = null;
		Font _font;
		BarCodeHorizontalAlignment _horzAlignment;
		InvalidDataAction _invalidDataAction;
		/// <summary>
		/// Only ever set to null in the shown code; Dispose(true) disposes it when it is not null.
		/// </summary>
		License _license = null;
		/// <summary>
		/// Caption offset kept for the painter; exposed as LowerTopTextBy.
		/// </summary>
		internal float _lowerTopTextBy;
		BarCodeOrientation _orientation;
		bool _pixelAligned;
		/// <summary>
		/// Caption offset kept for the painter; exposed as RaiseBottomTextBy.
		/// </summary>
		internal float _raiseBottomTextBy;
		/// <summary>
		/// Layout rectangles filled through the SetActual*Rectangle methods and read back through
		/// the Actual*Rectangle properties; they stay empty until something sets them.
		/// </summary>
		RectangleF _rcAddOn;

		RectangleF _rcAll;
		RectangleF _rcMainBar;
		bool _retainAspectRatio;
		bool _showCode39StartStop;
		bool _stretchText;
		/// <summary>
		/// Encoding engine for the current type; it is null until ChangeBarCodeType runs in the
		/// constructor.
		/// </summary>
		internal BarCodeSymbol _symbol;
		BarCodeTextPosition _textAlignment;
		internal BarCodeType _type;
		bool _uniBarHeight;
		bool _upcSmallFont;
		BarCodeVerticalAlignment _vertAlignment;

		/// <summary>
		/// Parameterless construction starts as Code 39.
		/// </summary>
		public BarCode() : this(BarCodeType.CODE39) {}

		/// <summary>
		/// Order matters: the flags and event are cleared and default properties set before any
		/// symbol exists, and ChangeBarCodeType runs last to create the symbol and load its default
		/// data.
		/// </summary>
		public BarCode(BarCodeType type) 
		{
			_license = null;

			_type = type;

			_bDataInvalid = _bAddOnDataInvalid = false;
			_dataFromUser = _addOnDataFromUser = false;

			BarCodeChanged = null;

			// BarCodeChanged is still null here, so the event that ResetProperties raises reaches
			// no handler.
			ResetProperties();

			ClearAreas = new ClearAreaCollection (this);
			BarTypeWidths = new StripeTypeWidthCollection (this, true);
			SpaceTypeWidths = new StripeTypeWidthCollection (this, false);

			// noCheck is true because _type already equals type, and without it no symbol would be
			// created.
			ChangeBarCodeType (type, true);
		}

		/// <summary>
		/// The container-based constructor also starts as Code 39 and then registers the component
		/// with the designer container.
		/// </summary>
		public BarCode(System.ComponentModel.IContainer container) : this(BarCodeType.CODE39)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
		}

		/// <summary>
		/// Replaces the symbol when the type really changes, or always when noCheck is set. It
		/// raises no event itself; the BarCodeType setter does that afterwards.
		/// </summary>
		void ChangeBarCodeType (BarCodeType type, bool noCheck)
		{
			// With noCheck false, setting the same type again keeps the existing symbol and its
			// state.
			if (noCheck || _type != type)
			{
				int found;
				for (found = 0; found < _barcodeTypeObjects.Length; found++)
				{
					if (type == _barcodeTypeObjects[found].BarCodeType)
						break;
				}
				// The loop ends with found equal to the table length when no entry matched; _type
				// is not changed in that case.
				if (found >= _barcodeTypeObjects.Length)
					throw new ArgumentException ("BarCode type is not supported.");

				_type = type;

				// A new symbol starts empty, so the data must be pushed into it again below.
				_symbol = new BarCodeSymbol ((BarCodeSpec) Activator.CreateInstance (_barcodeTypeObjects[found].GetSpecClass()));

				// User data is re-validated against the new type, which can change _bDataInvalid.
				// For example, digits that were accepted for Code 39 may be rejected by another
				// symbology, while untouched data is simply replaced by the new symbol's default.
				if (_dataFromUser)
					SetData (_acOrigData);
				else
					UseDefaultData();

				if (_addOnDataFromUser)
					SetAddOnData (_acOrigAddOnData);
				else
					UseDefaultAddOnData();
			}
		}

		/// <summary>
		/// Only the managed license object needs releasing, and only on explicit disposal; the
		/// finalizer path just chains to the base class.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && _license != null)
			{
				_license.Dispose();
				_license = null;
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Uses the component's orientation, font and colours in world units at scale 1.
		/// Property-controlled bits in extraFlags are masked out and replaced by
		/// DrawFlagsFromProperties, so only the remaining bits pass through, such as WidthPerModule
		/// or NoRestoreGraphicsState.
		/// </summary>
		[Description("Draws the barcode to a Graphics object.")]
		public void Draw (Graphics g, RectangleF rect, BarCodeDrawFlags extraFlags, string textOnlyString)
		{
			Draw (g, rect, GraphicsUnit.World, 1.0f, _orientation, _font, _clrFore, _clrBack, 
				DrawFlagsFromProperties | (extraFlags & ~PropertyDrawFlagsMask), 
				textOnlyString);
		}

		/// <summary>
		/// Same as the overload above, but the caller chooses the page unit and scale.
		/// </summary>
		[Description("Draws the barcode to a Graphics object.")]
		public void Draw (Graphics g, RectangleF rect, GraphicsUnit unit, float scale, BarCodeDrawFlags extraFlags, string textOnlyString)
		{
			Draw (g, rect, unit, scale, _orientation, _font, _clrFore, _clrBack, 
				DrawFlagsFromProperties | (extraFlags & ~PropertyDrawFlagsMask), 
				textOnlyString);
		}

		/// <summary>
		/// Core renderer: works out the barcode's unrotated size from rect, sets up units and
		/// rotation on g, and lets BarCodePainter do the drawing. The Graphics state is restored
		/// afterwards unless NoRestoreGraphicsState is set.
		/// </summary>
		[Description("Draws the barcode to a Graphics object.")]
		public void Draw (Graphics g, RectangleF rect, GraphicsUnit unit, float scale, BarCodeOrientation orientation, 
			Font font, Color clrFore, Color clrBack, BarCodeDrawFlags flags, string textOnlyString)
		{
			GraphicsState oldState = null;

			// if need to restore
			if ((flags & BarCodeDrawFlags.NoRestoreGraphicsState) == 0)
			{
				// save state
				oldState = g.Save();
			}

			// When the caller gives no text, invalid data with DisplayInvalid supplies "Invalid
			// Data".
			if (textOnlyString == null)
			{
				textOnlyString = GetProblemText();
			}
			// Any non-null text, from the caller or from GetProblemText, switches the painter to
			// text-only mode.
			if (textOnlyString != null)
			{
				flags |= BarCodeDrawFlags.DrawTextOnly;
			}

			float oRectW, oRectH;

			// boundsW/boundsH describe the barcode along and across its bars. For sideways
			// orientations the bars run along the rectangle's height, so the two are swapped.
			float rectW = rect.Width;
			float rectH = rect.Height;

			float boundsW = rectW;
			float boundsH = rectH;

			// if still need change target bounds
			if ((flags & BarCodeDrawFlags.WidthPerModule) == 0)
			{
				switch (orientation)
				{
					case BarCodeOrientation.RightFacing:
					case BarCodeOrientation.LeftFacing:
						boundsW = rectH;
						boundsH = rectW;
						break;
				}
			}
			else
			{
				// With WidthPerModule the given width is a per-module size. For example, with 95
				// modules and rect width 2 facing bottom, boundsW becomes 190; facing right, the
				// height 2 becomes boundsW 190.
				int mul = ModuleCount;

				switch (orientation)
				{
					case BarCodeOrientation.RightFacing:
					case BarCodeOrientation.LeftFacing:
						boundsW = rectH * mul;
						boundsH = rectW;
						break;

					case BarCodeOrientation.TopFacing:
					default:
						boundsW *= mul;
						break;
				}
			}

			// The sideways cases swap back, so oRect is the footprint on the page before rotation.
			// Without WidthPerModule this equals rect's own width and height.
			if (orientation == BarCodeOrientation.BottomFacing
				|| orientation == BarCodeOrientation.TopFacing)
			{
				oRectW = boundsW;
				oRectH = boundsH;
			}
			else
			{
				oRectW = boundsH;
				oRectH = boundsW;
			}

			// For these units the page unit and scale are replaced and any existing transform is
			// reset. World and the other units keep whatever transform the caller set up.
			switch (unit)
			{
				case GraphicsUnit.Display:
				case GraphicsUnit.Pixel:
				case GraphicsUnit.Point:
				case GraphicsUnit.Inch:
				case GraphicsUnit.Document:
				case GraphicsUnit.Millimeter:
					g.PageUnit = unit;
					g.PageScale = scale;
					g.ResetTransform();
					break;
			}

			// do rotation now
			int angle = 0;
			// RightFacing turns by 270 degrees, TopFacing by 180 and LeftFacing by 90;
			// BottomFacing needs no rotation.
			switch (orientation)
			{
				case BarCodeOrientation.RightFacing:
					angle = 270;
					break;
				case BarCodeOrientation.TopFacing:
					angle = 180;
					break;
				case BarCodeOrientation.LeftFacing:
					angle = 90;
					break;
			}

			// Used unchanged for BottomFacing; the rotation branch replaces it.
			RectangleF fBounds = new RectangleF (rect.X, rect.Y, oRectW, oRectH);

			// for rotation adjustment
			System.Drawing.Drawing2D.Matrix saveMatrix = null;
			// The rotation is applied to g about the centre of the footprint, and the same
			// rotation is applied to the corners to find the rectangle the painter should use.
			if (angle != 0)
			{
				PointF rotCenter = new PointF (rect.X + oRectW/2, rect.Y + oRectH/2);
				saveMatrix = g.Transform;
				if (saveMatrix == null) saveMatrix = new System.Drawing.Drawing2D.Matrix();

				// update matrix
				saveMatrix.RotateAt(angle, rotCenter);
				g.Transform = saveMatrix;
				saveMatrix.Dispose();

				// get the 4 corners in their new location
				PointF [] rotRect = new PointF [] 
				{ 
					new PointF(rect.X, rect.Y),  // tl
					new PointF(rect.X+oRectW, rect.Y), // tr
					new PointF(rect.X+oRectW, rect.Y+oRectH), // br
					new PointF(rect.X, rect.Y+oRectH) // bl
				};

				// transform these 4 point by our rotation matrix to obtain their new location
				System.Drawing.Drawing2D.Matrix drawMatrix = new System.Drawing.Drawing2D.Matrix();
				drawMatrix.RotateAt(angle, rotCenter);
				// The four corners are mapped to their rotated positions so their extent can be
				// measured.
				drawMatrix.TransformPoints(rotRect);
				drawMatrix.Dispose();

				// obtain a bounding box
				// we have to figure out which points/lines are what, to get the correct sides to make the bounding box
				// sorting by Y
				for (int i=0;i<4;++i)
				{
					// Sorts the corners by Y, so indexes 0 and 1 are the top pair and 2 and 3 the
					// bottom pair; the X swaps that follow order each pair left to right.
					for (int j=i+1;j<4;++j)
					{
						if (rotRect[j].Y < rotRect[i].Y)
						{
							PointF temp = rotRect[i];
							rotRect[i] = rotRect[j];
							rotRect[j] = temp;
						}
					}
				}
				// sorting by X
				if (rotRect[0].X > rotRect[1].X)
				{
					PointF temp = rotRect[0];
					rotRect[0] = rotRect[1];
					rotRect[1] = temp;
				}
				if (rotRect[3].X > rotRect[2].X)
				{
					PointF temp = rotRect[3];
					rotRect[3] = rotRect[2];
					rotRect[2] = temp;
				}

				// figure out the width and height of the result rectangle
				float wRot = (float)Math.Sqrt((rotRect[1].X-rotRect[0].X)*(rotRect[1].X-rotRect[0].X) + (rotRect[1].Y-rotRect[0].Y)*(rotRect[1].Y-rotRect[0].Y));
				// wRot is the length of the top edge and hRot the distance from the top-left
				// corner to rotRect[3].
				float hRot = (float)Math.Sqrt((rotRect[3].X-rotRect[0].X)*(rotRect[3].X-rotRect[0].X) + (rotRect[3].Y-rotRect[0].Y)*(rotRect[3].Y-rotRect[0].Y));

				// Example: rect at 0,0 sized 200x100 turned by 90 degrees about (100,50) gives
				// corners spanning x 50..150 and y -50..150, so fBounds is (50,-50) with size
				// 100x200.
				fBounds = new RectangleF (rotRect[0], new SizeF (wRot, hRot));
			}

			// paint
			BarCodePainter painter = new BarCodePainter (this, g, fBounds, flags, font, clrFore, clrBack);
			// The painter takes this component for its data and layout, and can write back the
			// actual rectangles through SetActual*Rectangle.
			painter.Draw (textOnlyString);

			// if need to restore
			if (oldState != null)
			{
				// restore
				g.Restore(oldState);
			}
		}

		/// <summary>
		/// A new enumerator is returned on every call.
		/// </summary>
		[Description("Returns an enumerator to enumerate the supported barcode types/symbologies.")]
		public static BarCodeTypeEnumerator EnumerateBarCodeTypes()
		{
			return new BarCodeTypeEnumerator ();
		}

		/// <summary>
		/// moduleWidth is passed through to BarEnumerator together with this component.
		/// </summary>
		[Description("Returns an enumerator to enumerate the bars in the barcode image.")]
		public BarEnumerator EnumerateBars(int moduleWidth)
		{
			return new BarEnumerator(this, moduleWidth);
		}

		/// <summary>
		/// Finalizer path: Dispose(false) skips the license and only reaches the base class.
		/// </summary>
		~BarCode ()
		{
			Dispose (false);
		}

		/// <summary>
		/// The returned array is a clone, so changing it does not affect the symbol.
		/// </summary>
		[Description("Gets the actual add-on barcode data corresponding to the add-on barcode image.")]
		public char[] GetActualAddOnData ()
		{
			return SafeCloneCharArray(_symbol.GetAddOnText(true));
		}

		/// <summary>
		/// Unlike GetData, this reads what the symbol actually encodes, not the raw input kept in
		/// _acOrigData.
		/// </summary>
		[Description("Gets the actual data corresponding to the barcode image.")]
		public char [] GetActualData ()
		{
			return SafeCloneCharArray (_symbol.GetText (true));
		}

		[Description("Gets the add-on barcode caption")]
		public char [] GetAddOnCaption ()
		{
			return SafeCloneCharArray (_acAddOnMsg);
		}

		[Description("Gets the add-on barcode data.")]
		public char [] GetAddOnData ()
		{
			return SafeCloneCharArray (_acOrigAddOnData);
		}

		/// <summary>
		/// Only the eight "+2"/"+5" types report HasAddOn; every other type returns no
		/// characteristics.
		/// </summary>
		[Description("Gets the barcode characteristics given a barcode type.")]
		public static BarCodeCharacteristics GetBarCodeCharacteristics (BarCodeType barcodeType)
		{
			BarCodeCharacteristics ret = 0;

			switch (barcodeType)
			{
				case BarCodeType.EAN13_2:
				case BarCodeType.EAN13_5:
				case BarCodeType.EAN8_2:
				case BarCodeType.EAN8_5:
				case BarCodeType.UPCA_2:
				case BarCodeType.UPCA_5:
				case BarCodeType.UPCE_2:
				case BarCodeType.UPCE_5:
					ret |= BarCodeCharacteristics.HasAddOn;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Postal types hide the main text by default and both Code 39 variants show the start/stop
		/// asterisks; any other type gets no defaults.
		/// </summary>
		[Description("Gets the default draw flags given a barcode type.")]
		public static BarCodeDrawFlags GetBarCodeDefaultDrawFlags (BarCodeType barcodeType)
		{
			switch (barcodeType)
			{
				case BarCodeType.POSTNET:
				case BarCodeType.PLANET:
				case BarCodeType.ROYALMAIL:
					return BarCodeDrawFlags.HideMainText;

				case BarCodeType.CODE39:
				case BarCodeType.CODE39CHECK:
					return BarCodeDrawFlags.ShowCode39StartStop;
			}

			return 0;
		}

		/// <summary>
		/// Returns the flags that make sense for a type: all flags except six type-specific ones,
		/// plus whichever of those six the type supports.
		/// </summary>
		[Description("Gets the default draw flags mask given a barcode type.")]
		public static BarCodeDrawFlags GetBarCodeDrawFlagsMask (BarCodeType barcodeType)
		{
			BarCodeDrawFlags mask = BarCodeDrawFlags.AddOnTextAtBottom
				| BarCodeDrawFlags.AddOnTextAtTop
				| BarCodeDrawFlags.HideAddOnText
				| BarCodeDrawFlags.NoUpcSmallFont
				| BarCodeDrawFlags.ShowCode39StartStop
				| BarCodeDrawFlags.UniBarHeight;
			// After inversion the mask allows every flag except the six listed; the cases below
			// add back the ones each type supports.
			mask = ~mask;

			switch (barcodeType)
			{
				case BarCodeType.EAN13:
				case BarCodeType.EAN8:
					return mask
						| BarCodeDrawFlags.UniBarHeight;

				case BarCodeType.UPCA:
				case BarCodeType.UPCE:
					return mask
						| BarCodeDrawFlags.NoUpcSmallFont
						| BarCodeDrawFlags.UniBarHeight;

				case BarCodeType.CODE39:
				case BarCodeType.CODE39CHECK:
					return mask
						| BarCodeDrawFlags.ShowCode39StartStop;

				case BarCodeType.CODABAR:
				case BarCodeType.C2OF5:
				case BarCodeType.INTERLEAVED2OF5:
				case BarCodeType.EAN128A:
				case BarCodeType.EAN128B:
				case BarCodeType.EAN128C:
				case BarCodeType.CODE93:
				case BarCodeType.CODE128A:
				case BarCodeType.CODE128B:
				case BarCodeType.CODE128C:
				case BarCodeType.MSIPLESSEYCHECK10:
				case BarCodeType.MSIPLESSEYCHECK1010:
				case BarCodeType.MSIPLESSEYCHECK11:
				case BarCodeType.MSIPLESSEYCHECK1110:
				case BarCodeType.MSIPLESSEY:
					return mask;
				
				case BarCodeType.EAN13_2:
				case BarCodeType.EAN13_5:
				case BarCodeType.EAN8_2:
				case BarCodeType.EAN8_5:
					return mask
						| BarCodeDrawFlags.AddOnTextAtBottom
						| BarCodeDrawFlags.AddOnTextAtTop
						| BarCodeDrawFlags.HideAddOnText
						| BarCodeDrawFlags.UniBarHeight;

				case BarCodeType.UPCA_2:
				case BarCodeType.UPCA_5:
				case BarCodeType.UPCE_2:
				case BarCodeType.UPCE_5:
					return mask
						| BarCodeDrawFlags.AddOnTextAtBottom
						| BarCodeDrawFlags.AddOnTextAtTop
						| BarCodeDrawFlags.HideAddOnText
						| BarCodeDrawFlags.NoUpcSmallFont
						| BarCodeDrawFlags.UniBarHeight;

				// Postal types do not get the main text placement or hiding flags.
				case BarCodeType.POSTNET:
				case BarCodeType.ROYALMAIL:
				case BarCodeType.PLANET:
					return mask
						& ~(BarCodeDrawFlags.HideMainText
						| BarCodeDrawFlags.MainTextAtBottom
						| BarCodeDrawFlags.MainTextAtTop);
			}
			return mask;
		}

		[Description("Gets the barcode caption")]
		public char [] GetCaption ()
		{
			return SafeCloneCharArray (_acMsg);
		}

		/// <summary>
		/// The array comes straight from the symbol and is not cloned here. For the Code 128 and
		/// EAN-128 types each character has bit 0x80 set, so 'A' (65) becomes 193;
		/// GetDefaultCaption treats characters with that bit as markers.
		/// </summary>
		[Description("Gets the check character(s) of the barcode data.")]
		public char [] GetCheckChars ()
		{
			char[] retstr = _symbol.GetCheckchars();
			if (retstr==null)
				return null;

			switch (_type)
			{
				case BarCodeType.EAN128A:
				case BarCodeType.EAN128B:
				case BarCodeType.EAN128C:
				case BarCodeType.CODE128A:
				case BarCodeType.CODE128B:
				case BarCodeType.CODE128C:

					for (int i = 0; i < retstr.Length; i++)
					{
						retstr[i] |= (char) 128;
					}

					return retstr;

				// Code 93, POSTNET and every other type return the check characters unchanged.
				case BarCodeType.CODE93:
				case BarCodeType.POSTNET:
					return retstr;

				default:
					return retstr;
			}
		}

		[Description("Gets the barcode data.")]
		public char[] GetData ()
		{
			return SafeCloneCharArray(_acOrigData);
		}

		[Description("Gets the default barcode caption.")]
		public char [] GetDefaultCaption ()
		{
			return SafeCloneCharArray (GetDefaultCaption (DrawFlagsFromProperties));
		}

		/// <summary>
		/// Builds the caption from the symbol's full text, adding Code 39 asterisks when the flag
		/// asks for them and then removing every character whose code has bit 0x80 set. Returns
		/// null when the symbol has no text.
		/// </summary>
		internal char [] GetDefaultCaption (BarCodeDrawFlags drawFlags)
		{
			char [] text = _symbol.GetText (false); 

			if (text == null) return null;

			// optional * for Code 39
			if (_type == BarCodeType.CODE39 || _type == BarCodeType.CODE39CHECK)
			{
				// Example: "ABC" with ShowCode39StartStop becomes "*ABC*".
				if ((drawFlags & BarCodeDrawFlags.ShowCode39StartStop) != 0)
				{
					// plan for the worse case, there are no markers in the encoded bar code.  
					// We must add them to caption.
					char [] tmp = new char [text.Length + 2];
					tmp [0] = '*';
					Array.Copy (text, 0, tmp, 1, text.Length);
					tmp [text.Length + 1] = '*';
					text = tmp;
				}
				else
				{
					// Working on a copy keeps the marker removal below from changing the symbol's
					// own array.
					char [] tmp = new char [text.Length];
					Array.Copy (text, 0, tmp, 0, text.Length);
					text = tmp;
				}
			}
			else
			{
				char [] tmp = new char [text.Length];
				Array.Copy (text, 0, tmp, 0, text.Length);
				text = tmp;
			}

			// remove markers if present
			int len = text.Length;
			// Each pass finds the first marked character and shifts the rest left by one, stopping
			// when a pass finds none. For example, '1', (char)0xC1, '2' leaves "12" in the first
			// two slots, with len 2.
			while (true)
			{
				int loc;
				for (loc = 0; loc < len; loc++)
				{
					if ((text [loc] & 128) != 0) break;
				}
				if (loc >= len) break;

				++loc;
				for (; loc < len; loc++)
				{
					text [loc - 1] = text [loc];
				}
				--len;
			}
			// The trim happens only when something was removed, so an unmarked caption keeps its
			// copied array.
			if (len < text.Length)
			{
				char [] tmp = new char [len];
				Array.Copy (text, 0, tmp, 0, len);
				text = tmp;
			}

			return text;
		}

		[Description("Gets the full barcode data including any check character(s).")]
		public char[] GetFullData ()
		{
			return SafeCloneCharArray(_symbol.GetText(false));
		}

		/// <summary>
		/// Returns text only for invalid data under DisplayInvalid; DisplayNone and DisplayTextOnly
		/// are handled through draw flags in DrawFlagsFromProperties.
		/// </summary>
		string GetProblemText ()
		{
			if (_bDataInvalid || _bAddOnDataInvalid)
			{
				if (_invalidDataAction == InvalidDataAction.DisplayInvalid) return "Invalid Data";
			}
			return null;
		}

		/// <summary>
		/// Covers five formats; any other format returns null.
		/// </summary>
		[Description("Converts an image format to a MIME type.")]
		public static string ImageFormatToMimeType (ImageFormat format)
		{
			if (format == ImageFormat.Gif) return "image/gif";
			if (format == ImageFormat.Png) return "image/png";
			if (format == ImageFormat.Jpeg) return "image/jpeg";
			if (format == ImageFormat.Tiff) return "image/tiff";
			if (format == ImageFormat.Bmp) return "image/bmp";
			return null;
		}

		/// <summary>
		/// Renders through PrepareImage, then encodes into os. A null stream still renders the
		/// image but writes nothing, and the bitmap is disposed either way.
		/// </summary>
		[Description("Generates a barcode image and writes it to an output stream.")]
		public void MakeImage (ImageFormat imageFormat, int barcodeWidth, int barcodeHeight, bool isBarWidth, bool transparent, string textOnly, Stream os)
		{
			Image img = PrepareImage (barcodeWidth, barcodeHeight, isBarWidth, transparent, textOnly);

			try
			{
				if (os != null)
				{
					if (imageFormat == ImageFormat.Jpeg)
					{
						img.Save (os, imageFormat);
					}
					else
					{
						// encoded in memory first: these encoders may seek, and an output stream such as an HTTP response cannot
						MemoryStream ms = new MemoryStream ();
						img.Save (ms, imageFormat);
						ms.WriteTo (os);
					}
				}
			}
			finally
			{
				img.Dispose();
			}
		}

		/// <summary>
		/// Single place where the change event is raised; every setter and Set* method routes
		/// through here.
		/// </summary>
		[Description("Raises the barcode changed event.")]
		protected virtual internal void OnBarCodeChanged (EventArgs e)
		{
			if (BarCodeChanged != null) BarCodeChanged (this, e);
		}

		/// <summary>
		/// Sizes a bitmap from the requested dimensions and draws into it. PixelAligned is forced
		/// on for the duration, and each switch raises BarCodeChanged.
		/// </summary>
		internal Image PrepareImage (int barcodeWidth, int barcodeHeight, bool isBarWidth, bool transparent, string textOnly)
		{
			int width, height;

			// save old pixel aligned
			bool saveAligned = this.PixelAligned;

			// always enable pixel alignment for imaging
			this.PixelAligned = true;

			// calculate width and height
			int moduleCount = this.ModuleCount;
			// With isBarWidth the width is per module: 2 with 95 modules gives 190 pixels.
			if (isBarWidth)
				barcodeWidth *= moduleCount;
			else
			{
				// Otherwise the width is snapped down to a whole multiple of the module count and
				// raised to at least one pixel per module. Example: 300 with 95 modules gives 285,
				// and with RetainAspectRatio a height of 100 becomes 285*100/300 = 95.
				int oldWidth = barcodeWidth;

				if (barcodeWidth < moduleCount)
					barcodeWidth = moduleCount;
				else if (barcodeWidth > moduleCount)
					barcodeWidth = barcodeWidth / moduleCount * moduleCount;

				// calculate and adjust the aspect ratio if needed
				if (_retainAspectRatio)
					barcodeHeight = barcodeWidth * barcodeHeight / oldWidth;
			}

			// Sideways orientations get a bitmap that is taller than wide; Draw swaps back to the
			// along-the-bars length.
			if (_orientation == BarCodeOrientation.BottomFacing
				|| _orientation == BarCodeOrientation.TopFacing)
			{
				width = barcodeWidth;
				height = barcodeHeight;
			}
			else
			{
				width = barcodeHeight;
				height = barcodeWidth;
			}

			// create a bitmap for painting, with an alpha channel if it is to be transparent
			Image ret = new Bitmap (width, height, transparent ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);

			// get graphics
			Graphics gr = Graphics.FromImage (ret);

			// paint barcode
			Rectangle r = new Rectangle (0, 0, width, height);
			// The 6-argument Draw applies the component's own orientation, font, colours and
			// property flags in world units.
			this.Draw (gr, r, GraphicsUnit.World, 1.0f, 0, textOnly);

			// restore old aligned
			this.PixelAligned = saveAligned;

			// cleanup
			gr.Dispose();

			// enable transparency if needed
			if (transparent)
				((Bitmap)ret).MakeTransparent (_clrBack);

			return ret;
		}

		/// <summary>
		/// The defaults here match the DefaultValue attributes on the properties. Data, type and
		/// the width and clear-area collections are left alone.
		/// </summary>
		[Description("Resets the barcode properties to default values.")]
		public void ResetProperties()
		{
			_font = new Font ("Arial", 9, FontStyle.Regular);
			_invalidDataAction = InvalidDataAction.DisplayInvalid;
			_orientation = BarCodeOrientation.BottomFacing;
			_textAlignment = BarCodeTextPosition.Below;
			_addOnTextAlignment = BarCodeTextPosition.Above;
			_horzAlignment = BarCodeHorizontalAlignment.Left;
			_vertAlignment = BarCodeVerticalAlignment.Top;
			_stretchText = true;
			_uniBarHeight = false;
			_showCode39StartStop = true;
			_upcSmallFont = true;
			_retainAspectRatio = false;
			_pixelAligned = true;
			_clrBack = Color.White;
			_clrFore = Color.Black;
			_raiseBottomTextBy = 0;
			_lowerTopTextBy = 0;

			OnBarCodeChanged (EventArgs.Empty);
		}

		/// <summary>
		/// Null-tolerant string-to-array conversion used by the string property setters.
		/// </summary>
		static char [] SafeArrayFromString (string str)
		{
			if (str == null) return null;
			return str.ToCharArray();
		}

		/// <summary>
		/// Every public getter returns a clone from this helper, so callers cannot change internal
		/// arrays.
		/// </summary>
		static char [] SafeCloneCharArray (char [] array)
		{
			if (array == null) return null;
			return (char []) array.Clone();
		}

		/// <summary>
		/// Turns null into null instead of throwing, so the string properties report an unset value
		/// as null.
		/// </summary>
		static string SafeStringFromArray (char [] array)
		{
			if (array == null) return null;
			return new string (array);
		}

		/// <summary>
		/// File.Create replaces any existing file at pathFile. The stream is closed even if
		/// rendering or encoding throws.
		/// </summary>
		[Description("Generates a barcode image and saves it to a file.")]
		public void SaveImage (ImageFormat imageType, int barcodeWidth, int barcodeHeight, bool isBarWidth, bool transparent, string textOnly, string pathFile)
		{
			using (FileStream st = File.Create (pathFile))
			{
				MakeImage (imageType, barcodeWidth, barcodeHeight, isBarWidth, transparent, textOnly, st);
			}
		}

		/// <summary>
		/// Kept for ActualAddOnRectangle; nothing here clears it between draws.
		/// </summary>
		internal void SetActualAddOnRectangle (float x, float y, float w, float h)
		{
			_rcAddOn = new RectangleF (x, y, w, h);
		}

		internal void SetActualMainRectangle (float x, float y, float w, float h)
		{
			_rcMainBar = new RectangleF (x, y, w, h);
		}

		internal void SetActualRectangle (float x, float y, float w, float h)
		{
			_rcAll = new RectangleF (x, y, w, h);
		}

		/// <summary>
		/// A null or empty caption clears the custom caption; a non-empty one is cloned so later
		/// changes by the caller do not leak in.
		/// </summary>
		[Description("Sets the add-on barcode caption")]
		public void SetAddOnCaption (char[] caption)
		{
			if (caption != null && caption.Length > 0)
				_acAddOnMsg = (char[]) caption.Clone();
			else
				_acAddOnMsg = null;

			OnBarCodeChanged (EventArgs.Empty);
		}

		/// <summary>
		/// Stores a clone of the data, marks it as user-supplied and validates it only when the
		/// current type has an add-on. Returns true when the add-on data is acceptable.
		/// </summary>
		[Description("Sets the add-on barcode data.")]
		public bool SetAddOnData (char[] data)
		{
			_acOrigAddOnData = null;

			// flag the data is changed by user
			_addOnDataFromUser = true;

			// clone the data from a null check
			if (data != null) 
				_acOrigAddOnData = (char[]) data.Clone();

			// Empty data is invalid only for add-on types; for others it is simply no add-on.
			if (data == null || data.Length == 0)
			{
				if ((this.Characteristics & BarCodeCharacteristics.HasAddOn) != 0)
					_bAddOnDataInvalid = true;
				else
					_bAddOnDataInvalid = false;
			}
			else
			{
				// add on data may be ingored for this barcode type
				if ((this.Characteristics & BarCodeCharacteristics.HasAddOn) == 0)
				{
					// Non-empty data for a type without an add-on is kept but never sent to the
					// symbol, and this path returns without raising BarCodeChanged.
					_bAddOnDataInvalid = false;
					return true;
				}

				_bAddOnDataInvalid = !_symbol.SetAddOnText(data);
			}

			OnBarCodeChanged (EventArgs.Empty);

			return !_bAddOnDataInvalid;
		}

		/// <summary>
		/// A null or empty caption clears it; otherwise a clone is kept.
		/// </summary>
		[Description("Sets the barcode caption")]
		public void SetCaption (char[] caption)
		{
			if (caption != null && caption.Length > 0)
				_acMsg = (char[]) caption.Clone();
			else
				_acMsg = null;

			OnBarCodeChanged (EventArgs.Empty);
		}

		/// <summary>
		/// Null or empty input always marks the data invalid. Anything else is cloned and validated
		/// by the symbol, whose answer becomes the return value.
		/// </summary>
		[Description("Sets the barcode data.")]
		public bool SetData (char[] data)
		{
			_acOrigData = null;

			// flag the data is changed by user
			_dataFromUser = true;

			// clone the data from a null check
			if (data != null) 
				_acOrigData = (char[]) data.Clone();

			// _dataFromUser stays true even for null, so a later type change applies null again
			// and stays invalid.
			if (data == null || data.Length == 0)
			{
				_bDataInvalid = true;
			}
			else
			{
				_acOrigData = (char[]) data.Clone();
				_bDataInvalid = !_symbol.SetText(_acOrigData);
			}

			OnBarCodeChanged (EventArgs.Empty);

			return !_bDataInvalid;
		}

		/// <summary>
		/// Each flag present forces its matching property; absent flags leave properties unchanged,
		/// so this can set options but not reset them. When conflicting flags are combined, the
		/// later check wins: MainTextAtTop with HideMainText ends as NotShown.
		/// </summary>
		[Description("Sets the barcode properties based on the given draw flags.")]
		public void SetPropertiesFromDrawFlags (BarCodeDrawFlags flags)
		{
			if ((flags & BarCodeDrawFlags.MainTextAtTop) != 0)
				_textAlignment = BarCodeTextPosition.Above;
			if ((flags & BarCodeDrawFlags.MainTextAtBottom) != 0)
				_textAlignment = BarCodeTextPosition.Below;
			if ((flags & BarCodeDrawFlags.HideMainText) != 0)
				_textAlignment = BarCodeTextPosition.NotShown;

			if ((flags & BarCodeDrawFlags.AddOnTextAtTop) != 0)
				_addOnTextAlignment = BarCodeTextPosition.Above;
			if ((flags & BarCodeDrawFlags.AddOnTextAtBottom) != 0)
				_addOnTextAlignment = BarCodeTextPosition.Below;
			if ((flags & BarCodeDrawFlags.HideAddOnText) != 0)
				_addOnTextAlignment = BarCodeTextPosition.NotShown;

			// Only the negative flags turn an option off; for example, StretchText cannot be
			// turned back on from here.
			if ((flags & BarCodeDrawFlags.NoStretchText) != 0)
				_stretchText = false;

			if ((flags & BarCodeDrawFlags.Left) != 0)
				_horzAlignment = BarCodeHorizontalAlignment.Left;
			if ((flags & BarCodeDrawFlags.Center) != 0)
				_horzAlignment = BarCodeHorizontalAlignment.Center;
			if ((flags & BarCodeDrawFlags.Right) != 0)
				_horzAlignment = BarCodeHorizontalAlignment.Right;
			if ((flags & BarCodeDrawFlags.Top) != 0)
				_vertAlignment = BarCodeVerticalAlignment.Top;
			if ((flags & BarCodeDrawFlags.Middle) != 0)
				_vertAlignment = BarCodeVerticalAlignment.Middle;
			if ((flags & BarCodeDrawFlags.Bottom) != 0)
				_vertAlignment = BarCodeVerticalAlignment.Bottom;

			if ((flags & BarCodeDrawFlags.UniBarHeight) != 0)
				_uniBarHeight = true;
			// ShowCode39StartStop, UniBarHeight and RetainAspectRatio can only be switched on by
			// this method.
			if ((flags & BarCodeDrawFlags.ShowCode39StartStop) != 0)
				_showCode39StartStop = true;
			if ((flags & BarCodeDrawFlags.NoUpcSmallFont) != 0)
				_upcSmallFont = false;
			if ((flags & BarCodeDrawFlags.RetainAspectRatio) != 0)
				_retainAspectRatio = true;
			if ((flags & BarCodeDrawFlags.NotPixelAligned) != 0)
				_pixelAligned = false;

			OnBarCodeChanged (EventArgs.Empty);
		}

		/// <summary>
		/// Returns _debugText for "debug", XORs a number for "scramble&lt;number&gt;", and
		/// otherwise only checks that the string parses as an int.
		/// </summary>
		[Description("Do special processing."), EditorBrowsable(EditorBrowsableState.Never)]
		public static string SpecialProcess (string special)
		{
			if (special == "debug") return _debugText;

			// The prefix needs at least one character after it, since "scramble" alone has length
			// 8 and falls to the else branch.
			if (special.Length > 8 && special.Substring (0, 8) == "scramble")
			{
				// A non-numeric suffix throws here, outside the try. Because XOR is its own
				// inverse, scrambling the result again gives back the original number.
				int num = int.Parse (special.Substring (8));
				int val = (int) (num ^ _xorFilter);
				return val.ToString();
			}
			else
			{
				// Only FormatException is caught, so an out-of-range number still throws, and a
				// null argument fails earlier at special.Length.
				try
				{
					int val = int.Parse (special);
				}
				catch (System.FormatException)
				{
					return "The number format is incorrect.";
				}
			}

			// An empty string means the input parsed as a number.
			return "";
		}

		/// <summary>
		/// Takes the symbol's add-on text as the data and marks it valid and not user-supplied. No
		/// change event is raised.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UseDefaultAddOnData()
		{
			_acOrigAddOnData = SafeCloneCharArray (_symbol.GetAddOnText(true));
			_bAddOnDataInvalid = false;
			_addOnDataFromUser = false;
		}

		/// <summary>
		/// Same as UseDefaultAddOnData for the main data; a later type change will load the new
		/// symbol's default instead of re-applying old input.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UseDefaultData()
		{
			_acOrigData = SafeCloneCharArray(_symbol.GetText(true));
			_bDataInvalid = false;
			_dataFromUser = false;
		}
		
		//*****************************************
		// Properties here
		//*****************************************
		[Description("Indicates the actual add-on barcode data corresponding to the add-on barcode image."),
		Category("Data"), Browsable(false)]
		public string ActualAddOnData
		{
			// Rebuilt from the symbol on each read, not cached.
			get
			{
				return SafeStringFromArray(_symbol.GetAddOnText(true));
			}
		}

		/// <summary>
		/// Holds whatever SetActualAddOnRectangle stored last, which is empty until it is first
		/// called.
		/// </summary>
		[Description("Indicates the actual rectangle occupied by the add-on barcode."), 
		Category("Layout"), Browsable(false)]
		public RectangleF ActualAddOnRectangle
		{
			get
			{
				return _rcAddOn;
			}
		}

		[Description("Indicates the actual data corresponding to the barcode image."), 
		Category("Data"), Browsable(false)]
		public string ActualData
		{
			get
			{
				return SafeStringFromArray(_symbol.GetText(true));
			}
		}

		[Description("Indicates the actual rectangle occupied by the main barcode."),
		Category("Layout"), Browsable(false)]
		public RectangleF ActualMainRectangle 
		{
			get
			{
				return _rcMainBar;
			}
		}

		[Description("Indicates the actual rectangle occupied by the entire barcode."), 
		Category("Layout"), Browsable(false)]
		public RectangleF ActualRectangle
		{
			get
			{
				return _rcAll;
			}
		}

		[Description("Specifies the add-on barcode caption"), Category("Data"),
		Bindable(true)]
		public string AddOnCaption
		{ 
			get
			{ 
				return SafeStringFromArray (_acAddOnMsg);
			}
			set
			{ 
				SetAddOnCaption (SafeArrayFromString (value));
			}
		}
		
		/// <summary>
		/// RefreshProperties.All makes the property grid re-read every property, since setting data
		/// can change validity, check characters and captions.
		/// </summary>
		[Description("Specifies the add-on barcode data."), Category("Data"), 
		Bindable(true), RefreshProperties (RefreshProperties.All)]
		public string AddOnData
		{
			get
			{
				return SafeStringFromArray (_acOrigAddOnData);
			}
			set
			{
				SetAddOnData (SafeArrayFromString (value));
			}
		}
		
		[Browsable(false), Category("Data"),
		Description("Indicates whether the barcode add-on data is valid.")]
		public bool AddOnDataInvalid
		{
			get
			{
				return _bAddOnDataInvalid;
			}
		}
		
		[Description("Specifies the position of the add-on barcode caption."), Category("Appearance"), 
		DefaultValue(BarCodeTextPosition.Above)]
		public BarCodeTextPosition AddOnTextPosition
		{
			get
			{
				return _addOnTextAlignment;
			}
			set
			{
				_addOnTextAlignment = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		[Description("Specifies the background color of the barcode image."), 
		Category("Appearance"), DefaultValue(typeof(Color), "White")]
		public Color BackColor
		{
			get
			{
				return _clrBack;
			}
			set
			{
				_clrBack = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		internal BarCodeSymbol BarCodeSymbol
		{
			get
			{
				return _symbol;
			}
		}
		
		/// <summary>
		/// Setting an unsupported type throws from ChangeBarCodeType before the event is raised.
		/// </summary>
		[Description("Specifies the barcode type/symbology."),
		Category("BarCode"), DefaultValue(BarCodeType.CODE39), RefreshProperties (RefreshProperties.All)]
		public BarCodeType BarCodeType
		{ 
			get
			{ 
				return _type;
			}
			set
			{ 
				// Passing false means reassigning the current type keeps the symbol, yet the event
				// below still fires.
				ChangeBarCodeType (value, false);
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		[Description("Specifies the barcode caption"), Category("Data"),
		Bindable(true)]
		public string Caption
		{ 
			get
			{ 
				return SafeStringFromArray (_acMsg);
			}
			set
			{ 
				SetCaption (SafeArrayFromString (value));
			}
		}
		
		[Description("Indicates the barcode characteristics."), 
		Category("BarCode"), Browsable(false)]
		public BarCodeCharacteristics Characteristics
		{
			get
			{
				return GetBarCodeCharacteristics (_type);
			}
		}

		/// <summary>
		/// Goes through GetCheckChars, so Code 128 and EAN-128 values carry the 0x80 bit.
		/// </summary>
		[Description("Indicates the check character(s) of the barcode data."),
		Category("Data")]
		public string CheckChars
		{ 
			get
			{ 
				return SafeStringFromArray (GetCheckChars());
			}
		}
		
		[Description("Specifies the barcode data."), Category("Data"),
		Bindable(true), RefreshProperties (RefreshProperties.All)]
		public string Data
		{
			get
			{
				return SafeStringFromArray (_acOrigData);
			}
			set
			{
				SetData (SafeArrayFromString (value));
			}
		}

		[Description("Indicates whether the barcode data is valid."), 
		Category("Data"), Browsable(true)]
		public bool DataInvalid
		{
			get
			{
				return _bDataInvalid;
			}
		}

		/// <summary>
		/// Uses the current property flags, so it follows ShowCode39StartStop.
		/// </summary>
		[Description("Indicates the default barcode caption."), Category("Data"), 
		Browsable(false)]
		public string DefaultCaption
		{ 
			get
			{ 
				return SafeStringFromArray (GetDefaultCaption (DrawFlagsFromProperties));
			}
		}
		
		[Description("Indicates the default draw flags."), Category("Appearance"),
		Browsable(false)]
		public BarCodeDrawFlags DefaultDrawFlags
		{
			get
			{
				return GetBarCodeDefaultDrawFlags (_type);
			}
		}

		/// <summary>
		/// The inverse of SetPropertiesFromDrawFlags: each enum value or option maps to one flag,
		/// and the result then reflects the invalid-data action.
		/// </summary>
		[Description("Indicates the draw flags corresponding to the current values of the barcode properties."),
		Browsable(false), Category("Appearance")]
		public virtual BarCodeDrawFlags DrawFlagsFromProperties
		{
			get
			{
				BarCodeDrawFlags flags = 0;

				// main caption position
				if (_textAlignment == BarCodeTextPosition.Above)
					flags |= BarCodeDrawFlags.MainTextAtTop;
				else if (_textAlignment == BarCodeTextPosition.Below)
					flags |= BarCodeDrawFlags.MainTextAtBottom;
				else if (_textAlignment == BarCodeTextPosition.NotShown)
					flags |= BarCodeDrawFlags.HideMainText;

				// add-on caption
				if (_addOnTextAlignment == BarCodeTextPosition.Above)
					flags |= BarCodeDrawFlags.AddOnTextAtTop;
				else if (_addOnTextAlignment == BarCodeTextPosition.Below)
					flags |= BarCodeDrawFlags.AddOnTextAtBottom;
				else if (_addOnTextAlignment == BarCodeTextPosition.NotShown)
					flags |= BarCodeDrawFlags.HideAddOnText;

				// stretch text
				if (!_stretchText)
					flags |= BarCodeDrawFlags.NoStretchText;

				// horizontal adjustment
				if (_horzAlignment == BarCodeHorizontalAlignment.Left)
					flags |= BarCodeDrawFlags.Left;
				else if (_horzAlignment == BarCodeHorizontalAlignment.Center)
					flags |= BarCodeDrawFlags.Center;
				else if (_horzAlignment == BarCodeHorizontalAlignment.Right)
					flags |= BarCodeDrawFlags.Right;

				// vertical adjustment
				if (_vertAlignment == BarCodeVerticalAlignment.Top)
					flags |= BarCodeDrawFlags.Top;
				else if (_vertAlignment == BarCodeVerticalAlignment.Middle)
					flags |= BarCodeDrawFlags.Middle;
				else if (_vertAlignment == BarCodeVerticalAlignment.Bottom)
					flags |= BarCodeDrawFlags.Bottom;

				// some other boolean options
				if (_uniBarHeight) flags |= BarCodeDrawFlags.UniBarHeight;
				if (_showCode39StartStop) flags |= BarCodeDrawFlags.ShowCode39StartStop;
				if (!_upcSmallFont) flags |= BarCodeDrawFlags.NoUpcSmallFont;
				if (_retainAspectRatio) flags |= BarCodeDrawFlags.RetainAspectRatio;
				if (!_pixelAligned) flags |= BarCodeDrawFlags.NotPixelAligned;

				// draw background only if the data is invalid
				if ((_bDataInvalid || _bAddOnDataInvalid) && _invalidDataAction == InvalidDataAction.DisplayNone)
				{
					// DisplayNone returns at once, so background-only never comes together with
					// text-only.
					return flags | BarCodeDrawFlags.DrawBackgroundOnly;
				}

				// draw text only if the data is invalid
				if ((_bDataInvalid || _bAddOnDataInvalid) && _invalidDataAction == InvalidDataAction.DisplayTextOnly)
				{
					// DisplayTextOnly adds the text-only flag; DisplayInvalid adds nothing here,
					// because Draw gets its text from GetProblemText.
					flags |= BarCodeDrawFlags.DrawTextOnly;
				}

				return flags;
			}
		}
		
		[Description("Indicates the default draw flags mask."), Category("Appearance"), 
		Browsable(false)]
		public BarCodeDrawFlags DrawFlagsMask
		{
			get
			{
				return GetBarCodeDrawFlagsMask (_type);
			}
		}
		
		/// <summary>
		/// A null font is ignored, and no event is raised for it.
		/// </summary>
		[Description("Specifies the font to use to draw the barcode caption."), 
		Category("Appearance"), DefaultValue(typeof(Font), "Arial, 9pt")]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (value != null)
				{
					_font = value;
					OnBarCodeChanged (EventArgs.Empty);
				}
			}
		}

		[Description("Specifies the color of the barcode bars and caption(s)."), 
		Category("Appearance"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColor
		{
			get
			{
				return _clrFore;
			}
			set
			{
				_clrFore = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		[Description("Indicates the complete barcode data including any check character(s)."),
		Category("Data"), Browsable(false)]
		public string FullData
		{ 
			get
			{
				return SafeStringFromArray (_symbol.GetText(false));
			}
		}
		
		[Description("Specifies the horizontal alignment of the barcode image within the target rectangle."),
		Category("Appearance"), DefaultValue(BarCodeHorizontalAlignment.Left)]
		public BarCodeHorizontalAlignment HorizontalAlignment
		{
			get
			{
				return _horzAlignment;
			}
			set
			{
				_horzAlignment = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		/// <summary>
		/// Stored in the symbol, so a type change, which makes a new symbol, does not keep it.
		/// </summary>
		[Description("Specifies the inter-character spacing that applies to certain barcode types."), 
		Category("BarCode"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)]
		public int InterCharSpace
		{
			get
			{
				return _symbol.GetInterCharExt();
			}
			set
			{
				_symbol.SetInterCharExt (value);
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		[Description("Specifies the action to take when the barcode data is invalid."),
		Category("Action"), DefaultValue(InvalidDataAction.DisplayInvalid)]
		public InvalidDataAction InvalidDataAction
		{
			get
			{
				return _invalidDataAction;
			}
			set
			{
				_invalidDataAction = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}
		
		[Description("Specifies by how much to adjust the top caption lower."),
		EditorBrowsable(EditorBrowsableState.Never), Category("Appearance"),
		Browsable(false)]
		public float LowerTopTextBy
		{
			get
			{
				return _lowerTopTextBy;
			}
			set
			{
				_lowerTopTextBy = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Read from the symbol every time, so it changes with the data and type. PrepareImage and
		/// Draw with WidthPerModule use it to size the output.
		/// </summary>
		[Description("Indicates the number of modules making up the barcode, a module being the thinnest bar or space width."), 
		Category("BarCode")]
		public int ModuleCount
		{
			get
			{
				return _symbol.GetModuleNum();
			}
		}
		
		[Description("Specifies the orientation of the barcode image."),
		Category("Appearance"), DefaultValue(BarCodeOrientation.BottomFacing)]
		public BarCodeOrientation Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		/// <summary>
		/// PrepareImage switches this on temporarily; DrawFlagsFromProperties sends it as
		/// NotPixelAligned when off.
		/// </summary>
		[Description("Specifies whether to ensure the bars/spaces of the same width are all rendered with the same number of pixels."), 
		Category("BarCode"), DefaultValue(true)]
		public bool PixelAligned
		{
			get
			{
				return _pixelAligned;
			}
			set
			{
				_pixelAligned = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		/// <summary>
		/// The flags that mirror component properties; the short Draw overloads strip these from a
		/// caller's extraFlags.
		/// </summary>
		internal static BarCodeDrawFlags PropertyDrawFlagsMask
		{
			get
			{
				return BarCodeDrawFlags.AddOnTextAtBottom
					| BarCodeDrawFlags.AddOnTextAtTop
					| BarCodeDrawFlags.Bottom
					| BarCodeDrawFlags.Center
					| BarCodeDrawFlags.HideAddOnText
					| BarCodeDrawFlags.HideMainText
					| BarCodeDrawFlags.Left
					| BarCodeDrawFlags.MainTextAtBottom
					| BarCodeDrawFlags.MainTextAtTop
					| BarCodeDrawFlags.Middle
					| BarCodeDrawFlags.NoStretchText
					| BarCodeDrawFlags.NotPixelAligned
					| BarCodeDrawFlags.NoUpcSmallFont
					| BarCodeDrawFlags.RetainAspectRatio
					| BarCodeDrawFlags.Right
					| BarCodeDrawFlags.ShowCode39StartStop
					| BarCodeDrawFlags.Top
					| BarCodeDrawFlags.UniBarHeight;
			}
		}

		[Description("Specifies by how much to adjust the bottom caption higher."),
		EditorBrowsable(EditorBrowsableState.Never), Category("Appearance"),
		Browsable(false)]
		public float RaiseBottomTextBy
		{
			get
			{
				return _raiseBottomTextBy;
			}
			set
			{
				_raiseBottomTextBy = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Used by PrepareImage only when the width is given in pixels (isBarWidth false), to scale
		/// the height along with the snapped width.
		/// </summary>
		[Description("Specifies whether to adjust proportionally the barcode height when the barcode width is changed due to pixel alignment."), 
		Category("Appearance"), DefaultValue(false)]
		public bool RetainAspectRatio
		{
			get
			{
				return _retainAspectRatio;
			}
			set
			{
				_retainAspectRatio = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		/// <summary>
		/// GetDefaultCaption adds the asterisks only for the two Code 39 types.
		/// </summary>
		[Description("Specifies whether to use a \"*\" to start and end the caption of a Code 39 barcode."), 
		Category("Appearance"), DefaultValue(true)]
		public bool ShowCode39StartStop
		{
			get
			{
				return _showCode39StartStop;
			}
			set
			{
				_showCode39StartStop = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		[Description("Specifies whether to stretch the barcode caption to fit the full width of the barcode."), 
		Category("Appearance"), DefaultValue(true)]
		public bool StretchText
		{
			get
			{
				return _stretchText;
			}
			set
			{
				_stretchText = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}
		
		[Description("Specifies the position of the barcode caption."), Category("Appearance"),
		DefaultValue(BarCodeTextPosition.Below)]
		public BarCodeTextPosition TextPosition
		{ 
			get
			{ 
				return _textAlignment;
			}
			set
			{ 
				_textAlignment = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}
		
		[Description("Specifies whether to use a single bar length to draw both the long and short bars."), 
		Category("Appearance"), DefaultValue(false)]
		public bool UniBarHeight
		{
			get
			{
				return _uniBarHeight;
			}
			set
			{
				_uniBarHeight = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		/// <summary>
		/// Passed to the painter as the absence of NoUpcSmallFont.
		/// </summary>
		[Description("Specifies whether to use a smaller font to draw the first and last characters of a UPC barcode caption."), 
		Category("Appearance"), DefaultValue(true)]
		public bool UpcSmallFont
		{
			get
			{
				return _upcSmallFont;
			}
			set
			{
				_upcSmallFont = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}

		[Description("Specifies the vertical alignment of the barcode image within the target rectangle."),
		Category("Appearance"), DefaultValue(BarCodeVerticalAlignment.Top)]
		public BarCodeVerticalAlignment VerticalAlignment
		{
			get
			{
				return _vertAlignment;
			}
			set
			{
				_vertAlignment = value;
				OnBarCodeChanged (EventArgs.Empty);
			}
		}
	}

}
