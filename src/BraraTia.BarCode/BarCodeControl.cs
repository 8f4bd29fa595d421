using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BraraTia.BarCode
{
    /// <summary>
    /// This is a Windows Forms control that wraps a single BarCode object. Almost every member
    /// forwards to it, and the BarCode holds the authoritative values that drawing uses.
    /// </summary>
    public class BarCodeControl : Control
    {
        // BarCode object to hold barcode properties
        private BarCode _barcode;

        /// <summary>
        /// Because this is a public field, not a property, it is not listed in the property grid or
        /// written by the designer. It is edited from code.
        /// </summary>
        [Description("Bar type widths collection.")]
        public readonly StripeTypeWidthCollection BarTypeWidths;

        [Description("BarCode clear areas collection.")]
        public readonly ClearAreaCollection ClearAreas;

        [Description("Space type widths collection.")]
        public readonly StripeTypeWidthCollection SpaceTypeWidths;

        public BarCodeControl()
        {
            // This must be assigned before anything else in the constructor. The overridden Font,
            // BackColor and ForeColor getters read only from _barcode, and the base setters below
            // can raise change notifications that call those getters.
            _barcode = new BarCode();

            // Set some properties to the values of corresponding
            // properties of the BarCode object, which are always used
            // to point to the current barcode settings
            base.Font = _barcode.Font;
            // The base setters store the same values in Control's own state, so Control's change
            // handling and painting see matching values. Writing base.X rather than this.X avoids
            // pushing the value straight back into _barcode.
            base.BackColor = _barcode.BackColor;
            base.ForeColor = _barcode.ForeColor;

            // Same as above, but for collections
            ClearAreas = _barcode.ClearAreas;
            // These readonly fields hold the collection objects that _barcode exposed at
            // construction, not copies. Adding or removing items through them changes the barcode
            // itself. The field reference can never be replaced, but its contents can.
            BarTypeWidths = _barcode.BarTypeWidths;
            SpaceTypeWidths = _barcode.SpaceTypeWidths;

            // The barcode layout depends on the client size, so any resize has to repaint the
            // whole control, not just the newly exposed strip.
            ResizeRedraw = true;

            // So we can propagate the change up as required
            _barcode.BarCodeChanged += BarCode_BarCodeChanged;
        }

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Draws the barcode to a Graphics object.
        /// </summary>
        [Description("Draws the barcode to a Graphics object.")]
        public void Draw(Graphics g, RectangleF rect,
            BarCodeDrawFlags extraFlags, string textOnlyString)
        {
            _barcode.Draw(g, rect, extraFlags, textOnlyString);
        }
        /// <summary>
        /// Draws the barcode to a Graphics object.
        /// </summary>
        [Description("Draws the barcode to a Graphics object.")]
        public void Draw(Graphics g, RectangleF rect, GraphicsUnit unit,
            float scale, BarCodeDrawFlags extraFlags, string textOnlyString)
        {
            _barcode.Draw(g, rect, unit, scale, extraFlags, textOnlyString);
        }
        /// <summary>
        /// Draws the barcode to a Graphics object.
        /// </summary>
        [Description("Draws the barcode to a Graphics object.")]
        public void Draw(Graphics g, RectangleF rect, GraphicsUnit unit,
            float scale, BarCodeOrientation orientation, Font font,
            Color clrFore, Color clrBack,
            BarCodeDrawFlags flags, string textOnlyString)
        {
            _barcode.Draw(g, rect, unit, scale, orientation, font,
                clrFore, clrBack, flags, textOnlyString);
        }

        /// <summary>
        /// Returns an enumerator to enumerate the supported barcode
        /// types/symbologies.
        /// </summary>
        [Description(
            "Returns an enumerator to enumerate the supported barcode " +
            "types/symbologies.")]
        public static BarCodeTypeEnumerator EnumerateBarCodeTypes()
        {
            // This is static and forwards to BarCode, so no control instance is needed.
            return BarCode.EnumerateBarCodeTypes();
        }
        /// <summary>
        /// Returns an enumerator to enumerate the bars in the barcode image.
        /// </summary>
        [Description("Returns an enumerator to enumerate the bars in the " +
            "barcode image.")]
        public BarEnumerator EnumerateBars(int moduleWidth)
        {
            return _barcode.EnumerateBars(moduleWidth);
        }

        /// <summary>
        /// Gets the actual add-on barcode data corresponding to the add-on
        /// barcode image.
        /// </summary>
        [Description("Gets the actual add-on barcode data corresponding to " +
            "the add-on barcode image.")]
        public char[] GetActualAddOnData()
        {
            return _barcode.GetActualAddOnData();
        }
        /// <summary>
        /// Gets the actual data corresponding to the barcode image.
        /// </summary>
        [Description("Gets the actual data corresponding to the barcode image.")]
        public char[] GetActualData()
        {
            return _barcode.GetActualData();
        }
        /// <summary>
        /// Gets the add-on barcode caption
        /// </summary>
        [Description("Gets the add-on barcode caption")]
        public char[] GetAddOnCaption()
        {
            return _barcode.GetAddOnCaption();
        }
        /// <summary>
        /// Gets the add-on barcode data.
        /// </summary>
        [Description("Gets the add-on barcode data.")]
        public char[] GetAddOnData()
        {
            return _barcode.GetAddOnData();
        }

        /// <summary>
        /// Gets the barcode characteristics given a barcode type.
        /// </summary>
        [Description(
            "Gets the barcode characteristics given a barcode type.")]
        public static BarCodeCharacteristics GetBarCodeCharacteristics(
            BarCodeType barcodeType)
        {
            return BarCode.GetBarCodeCharacteristics(barcodeType);
        }
        /// <summary>
        /// Gets the default draw flags given a barcode type.
        /// </summary>
        [Description(
            "Gets the default draw flags given a barcode type.")]
        public static BarCodeDrawFlags GetBarCodeDefaultDrawFlags(
            BarCodeType barcodeType)
        {
            return BarCode.GetBarCodeDefaultDrawFlags(barcodeType);
        }
        /// <summary>
        /// Gets the default draw flags mask given a barcode type.
        /// </summary>
        [Description(
            "Gets the default draw flags mask given a barcode type.")]
        public static BarCodeDrawFlags GetBarCodeDrawFlagsMask(
            BarCodeType barcodeType)
        {
            return BarCode.GetBarCodeDrawFlagsMask(barcodeType);
        }
        /// <summary>
        /// Gets the barcode caption
        /// </summary>
        [Description("Gets the barcode caption")]
        public char[] GetCaption()
        {
            return _barcode.GetCaption();
        }
        /// <summary>
        /// Gets the check character(s) of the barcode data.
        /// </summary>
        [Description(
            "Gets the check character(s) of the barcode data.")]
        public char[] GetCheckChars()
        {
            return _barcode.GetCheckChars();
        }
        /// <summary>
        /// Gets the barcode data.
        /// </summary>
        [Description("Gets the barcode data.")]
        public char[] GetData()
        {
            return _barcode.GetData();
        }
        /// <summary>
        /// Gets the default barcode caption.
        /// </summary>
        [Description("Gets the default barcode caption.")]
        public char[] GetDefaultCaption()
        {
            return _barcode.GetDefaultCaption();
        }
        /// <summary>
        /// Gets the full barcode data including any check character(s).
        /// </summary>
        [Description("Gets the full barcode data including any check " +
            "character(s).")]
        public char[] GetFullData()
        {
            return _barcode.GetFullData();
        }
        /// <summary>
        /// Converts an image format to a MIME type.
        /// </summary>
        [Description("Converts an image format to a MIME type.")]
        public static string ImageFormatToMimeType(
            System.Drawing.Imaging.ImageFormat format)
        {
            // This is static and forwards to BarCode, so no control instance is needed.
            return BarCode.ImageFormatToMimeType(format);
        }

        /// <summary>
        /// Generates a barcode image and writes it to an output stream.
        /// </summary>
        [Description("Generates a barcode image and writes it to an output " +
            "stream.")]
        public void MakeImage(System.Drawing.Imaging.ImageFormat imageType,
            int barcodeWidth, int barcodeHeight, bool isBarWidth,
            bool transparent, string textOnly, System.IO.Stream os)
        {
            // This forwards to BarCode. The image uses the barcode's current settings, and the
            // stream stays open for the caller to manage.
            _barcode.MakeImage(imageType, barcodeWidth, barcodeHeight,
                isBarWidth, transparent, textOnly, os);
        }

        /// <summary>
        /// Raises the barcode changed event.
        /// </summary>
        [Description("Raises the barcode changed event.")]
        protected internal virtual void OnBarCodeChanged(EventArgs e)
        {
            // Invalidate runs before the handlers, so a repaint is queued even if a handler
            // throws. An override should call the base method to keep both the repaint and the
            // event.
            Invalidate();

            // With no subscribers the field is null, either because nothing was added or because
            // the last handler was removed, and no event is raised.
            if (barCodeChanged != null)
                barCodeChanged(this, e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The whole client area is filled gray first, so any part the barcode drawing does not
            // cover shows gray rather than leftover pixels.
            e.Graphics.FillRectangle(Brushes.Gray, 0, 0, ClientSize.Width,
                ClientSize.Height);

            // ClientRectangle converts implicitly to RectangleF. The null textOnlyString and
            // PaintWholeRect are passed straight to BarCode.Draw with the control's current
            // settings.
            _barcode.Draw(e.Graphics, ClientRectangle,
                BarCodeDrawFlags.PaintWholeRect, null);
        }

        private void OnPropertyChanged()
        {
            Invalidate();
        }

        /// <summary>
        /// Resets the barcode properties to default values.
        /// </summary>
        [Description(
            "Resets the barcode properties to default values.")]
        public void ResetProperties()
        {
            _barcode.ResetProperties();
        }

        /// <summary>
        /// Generates a barcode image and saves it to a file.
        /// </summary>
        [Description("Generates a barcode image and saves it to a file.")]
        public void SaveImage(System.Drawing.Imaging.ImageFormat imageType,
            int barcodeWidth, int barcodeHeight, bool isBarWidth,
            bool transparent, string textOnly, string pathFile)
        {
            // This forwards to BarCode, which uses the current barcode settings.
            _barcode.SaveImage(imageType, barcodeWidth, barcodeHeight,
                isBarWidth, transparent, textOnly, pathFile);
        }

        /// <summary>
        /// Sets the add-on barcode caption
        /// </summary>
        [Description("Sets the add-on barcode caption")]
        public void SetAddOnCaption(char[] caption)
        {
            _barcode.SetAddOnCaption(caption);
        }
        /// <summary>
        /// Sets the add-on barcode data.
        /// </summary>
        [Description("Sets the add-on barcode data.")]
        public void SetAddOnData(char[] data)
        {
            _barcode.SetAddOnData(data);
        }
        /// <summary>
        /// Sets the barcode caption
        /// </summary>
        [Description("Sets the barcode caption")]
        public void SetCaption(char[] caption)
        {
            _barcode.SetCaption(caption);
        }
        /// <summary>
        /// Sets the barcode data.
        /// </summary>
        [Description("Sets the barcode data.")]
        public void SetData(char[] data)
        {
            _barcode.SetData(data);
        }

        /// <summary>
        /// Sets the barcode properties based on the given draw flags.
        /// </summary>
        [Description("Sets the barcode properties based on the given " +
            "draw flags.")]
        public void SetPropertiesFromDrawFlags(BarCodeDrawFlags flags)
        {
            _barcode.SetPropertiesFromDrawFlags(flags);
        }
        /// <summary>
        /// Do special processing.
        /// </summary>
        [Description("Do special processing.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string SpecialProcess(string special)
        {
            return BarCode.SpecialProcess(special);
        }

        /// <summary>
        /// EditorBrowsable(Never) only hides this member from code completion. It can still be
        /// called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseDefaultAddOnData()
        {
            _barcode.UseDefaultAddOnData();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void UseDefaultData()
        {
            _barcode.UseDefaultData();
        }

        #endregion Overrides


        #region Properties

        /// <summary>
        /// Indicates the actual add-on barcode data corresponding to the
        /// add-on barcode image.
        /// </summary>
        [Description("Indicates the actual add-on barcode data corresponding" +
            " to the add-on barcode image.")]
        [Category("Data")]
        [Browsable(false)]
        public string ActualAddOnData
        {
            // This is read-only and kept off the property grid. The value comes from the BarCode
            // object.
            get
            {
                return _barcode.ActualAddOnData;
            }
        }
        /// <summary>
        /// Indicates the actual rectangle occupied by the add-on barcode.
        /// </summary>
        [Description(
            "Indicates the actual rectangle occupied by the add-on barcode.")]
        [Category("Layout")]
        [Browsable(false)]
        public RectangleF ActualAddOnRectangle
        {
            // Like the other Actual* rectangles, this is read-only and hidden from the grid. The
            // value comes from the BarCode object.
            get
            {
                return _barcode.ActualAddOnRectangle;
            }
        }
        /// <summary>
        /// Indicates the actual data corresponding to the barcode image.
        /// </summary>
        [Description(
            "Indicates the actual data corresponding to the barcode image.")]
        [Category("Data")]
        [Browsable(false)]
        public string ActualData
        {
            get
            {
                return _barcode.ActualData;
            }
        }
        /// <summary>
        /// Indicates the actual rectangle occupied by the main barcode.
        /// </summary>
        [Description("Indicates the actual rectangle occupied by the main " +
            "barcode.")]
        [Category("Layout")]
        [Browsable(false)]
        public RectangleF ActualMainRectangle
        {
            get
            {
                return _barcode.ActualMainRectangle;
            }
        }
        /// <summary>
        /// Indicates the actual rectangle occupied by the entire barcode.
        /// </summary>
        [Description("Indicates the actual rectangle occupied by the entire " +
            "barcode.")]
        [Category("Layout")]
        [Browsable(false)]
        public RectangleF ActualRectangle
        {
            get
            {
                return _barcode.ActualRectangle;
            }
        }
        /// <summary>
        /// Specifies the add-on barcode caption
        /// </summary>
        [Description("Specifies the add-on barcode caption")]
        [Category("Data")]
        [Bindable(true)]
        public string AddOnCaption
        {
            get
            {
                return _barcode.AddOnCaption;
            }
            set
            {
                _barcode.AddOnCaption = value;
            }
        }
        /// <summary>
        /// Specifies the add-on barcode data.
        /// </summary>
        [Description("Specifies the add-on barcode data.")]
        [Category("Data")]
        [Bindable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string AddOnData
        {
            // As with Data, a new add-on value can change derived add-on values, so the property
            // grid refreshes all properties.
            get
            {
                return _barcode.AddOnData;
            }
            set
            {
                _barcode.AddOnData = value;
            }
        }
        /// <summary>
        /// Indicates whether the barcode add-on data is valid.
        /// </summary>
        [Description("Indicates whether the barcode add-on data is valid.")]
        [Category("Data")]
        [Browsable(false)]
        public bool AddOnDataInvalid
        {
            get
            {
                return _barcode.AddOnDataInvalid;
            }
        }
        /// <summary>
        /// Specifies the position of the add-on barcode caption.
        /// </summary>
        [Description("Specifies the position of the add-on barcode caption.")]
        [Category("Appearance")]
        [DefaultValue(BarCodeTextPosition.Above)]
        public BarCodeTextPosition AddOnTextPosition
        {
            get
            {
                return _barcode.AddOnTextPosition;
            }
            set
            {
                _barcode.AddOnTextPosition = value;
            }
        }
        /// <summary>
        /// Specifies the background color of the barcode image.
        /// </summary>
        [Description(
            "Specifies the background color of the barcode image.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            // DefaultValue only tells the designer when to skip serializing and what Reset
            // restores. The control's starting value comes from the BarCode object, so the two
            // have to agree.
            get
            {
                return _barcode.BackColor;
            }
            set
            {
                // Both copies are updated: Control's, for its own change handling and child
                // ambient values, and the barcode's, which is what the getter returns and what
                // drawing uses. Control's copy is set first.
                base.BackColor = value;
                _barcode.BackColor = value;
            }
        }
        /// <summary>
        /// Returns a reference to the contained BarCode object.
        /// </summary>
        [Browsable(false)]
        public BarCode BarCode
        {
            // This exposes the same BarCode instance, not a copy. Changes made through it raise
            // BarCodeChanged, which repaints this control.
            get
            {
                return _barcode;
            }
        }
        /// <summary>
        /// Specifies the barcode type/symbology.
        /// </summary>
        [Description(
            "Specifies the barcode type/symbology.")]
        [Category("BarCode")]
        [DefaultValue(BarCodeType.CODE39)]
        [RefreshProperties(RefreshProperties.All)]
        public BarCodeType BarCodeType
        {
            // Changing the symbology can change the characteristics, the draw flag defaults and
            // mask, and the validity of the current data, so the grid refreshes everything.
            get
            {
                return _barcode.BarCodeType;
            }
            set
            {
                _barcode.BarCodeType = value;
            }
        }
        /// <summary>
        /// Specifies the barcode caption
        /// </summary>
        [Description("Specifies the barcode caption")]
        [Category("Data")]
        [Bindable(true)]
        public string Caption
        {
            get
            {
                return _barcode.Caption;
            }
            set
            {
                _barcode.Caption = value;
            }
        }
        /// <summary>
        /// Indicates the barcode characteristics.
        /// </summary>
        [Description("Indicates the barcode characteristics.")]
        [Category("BarCode")]
        [Browsable(false)]
        public BarCodeCharacteristics Characteristics
        {
            get
            {
                return _barcode.Characteristics;
            }
        }
        /// <summary>
        /// Indicates the check character(s) of the barcode data.
        /// </summary>
        [Description(
            "Indicates the check character(s) of the barcode data.")]
        [Category("Data")]
        public string CheckChars
        {
            // This is read-only and has no setter. The value comes from the BarCode object.
            get
            {
                return _barcode.CheckChars;
            }
        }
        /// <summary>
        /// Specifies the barcode data.
        /// </summary>
        [Description("Specifies the barcode data.")]
        [Category("Data")]
        [Bindable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Data
        {
            // Setting Data can change derived values such as CheckChars, FullData, DataInvalid and
            // ModuleCount. RefreshProperties.All makes the property grid re-read every property
            // after an edit.
            get
            {
                return _barcode.Data;
            }
            set
            {
                _barcode.Data = value;
            }
        }
        /// <summary>
        /// Indicates whether the barcode data is valid.
        /// </summary>
        [Description("Indicates whether the barcode data is valid.")]
        [Category("Data")]
        [Browsable(true)]
        public bool DataInvalid
        {
            // This is read-only but browsable, so the property grid shows it as a read-only value
            // that updates after Data changes.
            get
            {
                return _barcode.DataInvalid;
            }
        }
        /// <summary>
        /// Indicates the default barcode caption.
        /// </summary>
        [Description("Indicates the default barcode caption.")]
        [Category("Data")]
        [Browsable(false)]
        public string DefaultCaption
        {
            get
            {
                return _barcode.DefaultCaption;
            }
        }
        /// <summary>
        /// Indicates the default draw flags.
        /// </summary>
        [Description("Indicates the default draw flags.")]
        [Category("Appearance")]
        [Browsable(false)]
        public BarCodeDrawFlags DefaultDrawFlags
        {
            get
            {
                return _barcode.DefaultDrawFlags;
            }
        }
        /// <summary>
        /// Indicates the draw flags corresponding to the current values
        /// of the barcode properties.
        /// </summary>
        [Description("Indicates the draw flags corresponding to the current " +
            "values of the barcode properties.")]
        [Category("Appearance")]
        [Browsable(false)]
        public virtual BarCodeDrawFlags DrawFlagsFromProperties
        {
            get
            {
                return _barcode.DrawFlagsFromProperties;
            }
        }
        /// <summary>
        /// Indicates the default draw flags mask.
        /// </summary>
        [Description("Indicates the default draw flags mask.")]
        [Category("Appearance")]
        [Browsable(false)]
        public BarCodeDrawFlags DrawFlagsMask
        {
            get
            {
                return _barcode.DrawFlagsMask;
            }
        }
        /// <summary>
        /// Specifies the font to use to draw the barcode caption.
        /// </summary>
        [Description(
            "Specifies the font to use to draw the barcode caption.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Font), "Arial, 9pt")]
        public override Font Font
        {
            // The designer converts the default string "Arial, 9pt" to a Font through the Font
            // type converter and compares it with the current font to decide whether to serialize
            // it.
            get
            {
                return _barcode.Font;
            }
            set
            {
                // As with BackColor, the getter returns only _barcode's font. The base copy keeps
                // Control's font handling and ambient inheritance in step.
                base.Font = value;
                _barcode.Font = value;
            }
        }
        /// <summary>
        /// Specifies the color of the barcode bars and caption(s).
        /// </summary>
        [Description(
            "Specifies the color of the barcode bars and caption(s).")]
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public override Color ForeColor
        {
            get
            {
                return _barcode.ForeColor;
            }
            set
            {
                // The getter returns only _barcode.ForeColor. The base copy keeps Control's own
                // state and change notifications in step.
                base.ForeColor = value;
                _barcode.ForeColor = value;
            }
        }
        /// <summary>
        /// Indicates the complete barcode data including any check
        /// character(s).
        /// </summary>
        [Description(
            "Indicates the complete barcode data including any check " +
            "character(s).")]
        [Category("Data")]
        [Browsable(false)]
        public string FullData
        {
            get
            {
                return _barcode.FullData;
            }
        }
        /// <summary>
        /// Specifies the horizontal alignment of the barcode image within
        /// the target rectangle.
        /// </summary>
        [Description("Specifies the horizontal alignment of the barcode " +
            "image within the target rectangle.")]
        [Category("Appearance")]
        [DefaultValue(BarCodeHorizontalAlignment.Left)]
        public BarCodeHorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _barcode.HorizontalAlignment;
            }
            set
            {
                _barcode.HorizontalAlignment = value;
            }
        }
        /// <summary>
        /// Specifies the inter-character spacing that appies to certain
        /// barcode types.
        /// </summary>
        [Description("Specifies the inter-character spacing that appies to " +
            "certain barcode types.")]
        [Category("BarCode")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public int InterCharSpace
        {
            // Hidden serialization means the designer never writes this into generated code. A
            // value other than the BarCode default has to be set in code at run time.
            get
            {
                return _barcode.InterCharSpace;
            }
            set
            {
                _barcode.InterCharSpace = value;
            }
        }
        /// <summary>
        /// Specifies the action to take when the barcode data is invalid.
        /// </summary>
        [Description("Specifies the action to take when the barcode data is " +
            "invalid.")]
        [Category("Action")]
        [DefaultValue(InvalidDataAction.DisplayInvalid)]
        public InvalidDataAction InvalidDataAction
        {
            get
            {
                return _barcode.InvalidDataAction;
            }
            set
            {
                _barcode.InvalidDataAction = value;
            }
        }
        /// <summary>
        /// Specifies by how much to adjust the top caption lower.
        /// </summary>
        [Description(
            "Specifies by how much to adjust the top caption lower.")]
        [Category("Appearance")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public float LowerTopTextBy
        {
            get
            {
                return _barcode.LowerTopTextBy;
            }
            set
            {
                _barcode.LowerTopTextBy = value;
            }
        }
        /// <summary>
        /// Indicates the number of modules making up the barcode, a module
        /// being the thinnest bar or space width.
        /// </summary>
        [Description("Indicates the number of modules making up the barcode, " +
            "a module being the thinnest bar or space width.")]
        [Category("BarCode")]
        public int ModuleCount
        {
            // This is read-only. A module is the thinnest bar or space, as the description states.
            get
            {
                return _barcode.ModuleCount;
            }
        }
        /// <summary>
        /// Specifies the orientation of the barcode image.
        /// </summary>
        [Description(
            "Specifies the orientation of the barcode image.")]
        [Category("Appearance")]
        [DefaultValue(BarCodeOrientation.BottomFacing)]
        public BarCodeOrientation Orientation
        {
            get
            {
                return _barcode.Orientation;
            }
            set
            {
                _barcode.Orientation = value;
            }
        }
        /// <summary>
        /// Specifies whether to ensure the bars/spaces of the same width are
        /// all rendered with the same number of pixels.
        /// </summary>
        [Description("Specifies whether to ensure the bars/spaces " +
            "of the same width are all rendered with the same number of " +
            "pixels.")]
        [Category("BarCode")]
        [DefaultValue(true)]
        public bool PixelAligned
        {
            get
            {
                return _barcode.PixelAligned;
            }
            set
            {
                _barcode.PixelAligned = value;
            }
        }
        /// <summary>
        /// Specifies by how much to adjust the bottom caption higher.
        /// </summary>
        [Description(
            "Specifies by how much to adjust the bottom caption higher.")]
        [Category("Appearance")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public float RaiseBottomTextBy
        {
            get
            {
                return _barcode.RaiseBottomTextBy;
            }
            set
            {
                _barcode.RaiseBottomTextBy = value;
            }
        }
        /// <summary>
        /// Specifies whether to adjust proportionally the barcode height when
        /// the barcode width is changed due to pixel alignment.
        /// </summary>
        [Description("Specifies whether to adjust proportionally the " +
            "barcode height when the barcode width is changed due to pixel " +
            "alignment.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool RetainAspectRatio
        {
            get
            {
                return _barcode.RetainAspectRatio;
            }
            set
            {
                _barcode.RetainAspectRatio = value;
            }
        }
        /// <summary>
        /// Specifies whether to use a "*" to start and end the caption of
        /// a Code 39 barcode.
        /// </summary>
        [Description("Specifies whether to use a \"*\" to start and end " +
            "the caption of a Code 39 barcode.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowCode39StartStop
        {
            get
            {
                return _barcode.ShowCode39StartStop;
            }
            set
            {
                _barcode.ShowCode39StartStop = value;
            }
        }
        /// <summary>
        /// Specifies whether to stretch the barcode caption to fit the
        /// full width of the barcode.
        /// </summary>
        [Description("Specifies whether to stretch the barcode caption to " +
            "fit the full width of the barcode.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool StretchText
        {
            get
            {
                return _barcode.StretchText;
            }
            set
            {
                _barcode.StretchText = value;
            }
        }
        /// <summary>
        /// Specifies the position of the barcode caption.
        /// </summary>
        [Description(
            "Specifies the position of the barcode caption.")]
        [Category("Appearance")]
        [DefaultValue(BarCodeTextPosition.Below)]
        public BarCodeTextPosition TextPosition
        {
            get
            {
                return _barcode.TextPosition;
            }
            set
            {
                _barcode.TextPosition = value;
            }
        }
        /// <summary>
        /// Specifies whether to use a single bar length to draw both the
        /// long and short bars.
        /// </summary>
        [Description("Specifies whether to use a single bar length to " +
            "draw both the long and short bars.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool UniBarHeight
        {
            get
            {
                return _barcode.UniBarHeight;
            }
            set
            {
                _barcode.UniBarHeight = value;
            }
        }
        /// <summary>
        /// Specifies whether to use a smaller font to draw the first and last
        /// characters of a UPC barcode caption.
        /// </summary>
        [Description("Specifies whether to use a smaller font to draw the " +
            "first and last characters of a UPC barcode caption.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool UpcSmallFont
        {
            get
            {
                return _barcode.UpcSmallFont;
            }
            set
            {
                _barcode.UpcSmallFont = value;
            }
        }
        /// <summary>
        /// Specifies the vertical alignment of the barcode image within
        /// the target rectangle.
        /// </summary>
        [Description("Specifies the vertical alignment of the barcode " +
            "image within the target rectangle.")]
        [Category("Appearance")]
        [DefaultValue(BarCodeVerticalAlignment.Top)]
        public BarCodeVerticalAlignment VerticalAlignment
        {
            get
            {
                return _barcode.VerticalAlignment;
            }
            set
            {
                _barcode.VerticalAlignment = value;
            }
        }

        #endregion Properties


        #region Events

        /// <summary>
        /// Subscribers receive this control as the sender, including for changes that start inside
        /// the contained BarCode.
        /// </summary>
        [Description("Raised when the barcode changes")]
        public event EventHandler BarCodeChanged
        {
            // Synchronized on instance accessors locks on this control, so concurrent add and
            // remove calls are serialized. Delegate.Combine accepts a null starting value, so the
            // first subscription needs no special case.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                barCodeChanged = (EventHandler)Delegate.Combine(barCodeChanged,
                    value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove returns null once the last handler is removed, which is the
                // state the null check in OnBarCodeChanged relies on.
                barCodeChanged = (EventHandler)Delegate.Remove(barCodeChanged,
                    value);
            }
        }
        /// <summary>
        /// This backing field is used by the custom add and remove accessors and read directly when
        /// the event is raised.
        /// </summary>
        EventHandler barCodeChanged = null;

        /// <summary>
        /// This relays BarCode's event through OnBarCodeChanged, so a change always invalidates the
        /// control and subscribers see this control as the sender, not the inner BarCode. A derived
        /// class that overrides OnBarCodeChanged takes over both steps.
        /// </summary>
        private void BarCode_BarCodeChanged(object sender, EventArgs e)
        {
            OnBarCodeChanged(e);
        }
        #endregion Events
    }
}
