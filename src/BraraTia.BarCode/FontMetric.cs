namespace BraraTia.BarCode
{
    /// <summary>
    /// A font's cell metrics in drawing units, named as Win32's TEXTMETRIC.
    /// </summary>
    internal class FontMetric
    {
        private float _cellAscent;
        private float _cellDescent;
        private float _emHeight;

        // The metrics come in FontFamily design units; scale turns them into drawing units.
        public FontMetric(int cellAscent, int cellDescent, int emHeight, int lineSpacing, float scale)
        {
            this._cellAscent = cellAscent * scale;
            this._cellDescent = cellDescent * scale;
            this._emHeight = emHeight * scale;
        }

        public float CellAscent
        {
            get { return this._cellAscent; }
        }

        public float CellDescent
        {
            get { return this._cellDescent; }
        }

        /// <summary>
        /// Cell height: ascent plus descent.
        /// </summary>
        public float tmHeight
        {
            get { return this._cellAscent + this._cellDescent; }
        }

        public float InternalLeading
        {
            // Cell height minus em height. For example, ascent 1854, descent 434 and em 2048 give
            // 240 units before scaling.
            get { return this._cellAscent + this._cellDescent - this._emHeight; }
        }
    }
}
