using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace QlmControls
{
    [ToolboxItem(false)]
    public partial class QlmDropDown : QlmCustomComboBox, ISupportInitialize, IDisposable
    {
        private EventHandler OnValueChangedEvent;
        public event EventHandler OnValueChanged
        {
            add
            {
                EventHandler e = OnValueChangedEvent;
                EventHandler o;
                do
                {
                    o = e;
                    EventHandler y = (EventHandler?)Delegate.Combine(o, value);
                    // Retries until no other thread has replaced the delegate between the read and
                    // the exchange, so concurrent subscribers are never lost. Combining with a
                    // null delegate yields just the new handler.
                    e = Interlocked.CompareExchange(ref OnValueChangedEvent, y, o);
                }
                while ((object)e != o);
                return;
            }
            remove
            {
               

                EventHandler e = OnValueChangedEvent;
                EventHandler o;
                do
                {
                    o = e;
                   EventHandler y = (EventHandler?)Delegate.Remove(o, value);
                    // Same compare-and-swap loop as the add accessor. Removing the last handler
                    // stores null, which the raise method treats as "no subscribers".
                    e = Interlocked.CompareExchange(ref OnValueChangedEvent, y, o);
                }
                while ((object)e != o);
                return;
            }
        }
        private Color onHoverTextColor;
        private Color borderColor = ColorTranslator.FromHtml("#48BB78");
        private Color activeColor = Color.Transparent;
        private Color activeTextColor = Color.Black;
        private Color activeBackColor = Color.Transparent;
        private Color disabledColor = Color.Transparent;
        private int borderRadius = 2;
        private bool isActive;
        private bool isTab;
        private bool isSelected;
        private int zoom;
        private AutoValidate isAutoValidate;
        private PictureBoxSizeMode sizeMode;

        // Importing methods from unmanaged DLL
        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        private static extern IntPtr CreateRoundRectRgn
        (
            int nLeftRect,     // x-coordinate of upper-left corner
            int nTopRect,      // y-coordinate of upper-left corner
            int nRightRect,    // x-coordinate of lower-right corner
            int nBottomRect,   // y-coordinate of lower-right corner
            int nWidthEllipse, // width of ellipse
            int nHeightEllipse // height of ellipse
        );

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        public QlmDropDown()
        {
            // Double buffering keeps the owner-drawn items and the region repaint from flickering.
            base.DoubleBuffered = true;
            base.FormattingEnabled = true;
            base.ButtonBorderStyle = ButtonBorderStyle.None;
            base.BorderStyle = ButtonBorderStyle.None;
            base.ButtonState = QlmCustomComboBox.QlmComboBoxButtonState.Flat;
            base.InternalButtonState = QlmCustomComboBox.QlmComboBoxButtonState.Flat;
            base.FlatStyle = FlatStyle.Flat;
            base.TextColor = Color.Black;
            // Fixed 35-pixel row height for the owner-drawn entries.
            base.ItemHeight = 35;
            base.Invalidate();
        }

        private void QlmComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {

            e.DrawBackground();
            // Index is -1 when there is no item to draw. Only the background is painted then, and
            // Items is never indexed.
            if (e.Index < 0)
            {
                return;
            }
            Font font = Font;
            // Item text always uses the system control-text brush, so TextColor and ForeColor do
            // not affect the list entries.
            Brush foreColorBrush = SystemBrushes.ControlText;
            e.Graphics.DrawString(Items[e.Index].ToString(), font, foreColorBrush, e.Bounds, StringFormat.GenericDefault);
            e.DrawFocusRectangle();
        }
        public void Dispose()
        {
            base.Dispose();
        }

        // Se ejecuta cuando la incialiación acaba
        public void BeginInit()
        {
        }
        public void EndInit()
        {
            // ComboBox throws ArgumentOutOfRangeException for index 0 when Items is empty, so an
            // empty list (filled later at run time) keeps no selection.
            if (Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }

        // Este método registro todos los eventos (similar al inicializaComponentes)
        public void RegisterEvents()
        {
            UnregisterEvents();
            // The handler is added with +=, so each call adds another subscription.
            base.DrawItem += new DrawItemEventHandler(this.QlmComboBox_DrawItem);
        }


        public bool UnregisterEvents()
        {
            bool result = false;
            try
            {
                result = true;
            }
            catch
            {
            }
            return result;
        }


        private void qlmComboBox_onMouseIn(object sender, EventArgs e)
        {
            // Hover state: applies activeColor and the hover text colour. The leave handlers undo
            // this.
            BackColor = this.activeColor;
            base.TextColor = this.onHoverTextColor;
        }

        private void qlmComboBox_onleaveEvent(object sender, EventArgs e)
        {
            // Restores the non-hover colours. activeBackColor starts as Transparent and no member
            // shown here changes it.
            BackColor = this.activeBackColor;
            base.TextColor = this.activeTextColor;
        }

        private void qlmComboBox_onMouseLeaveEvent(object sender, EventArgs e)
        {
            BackColor = this.activeBackColor;
            base.TextColor = this.activeTextColor;
        }

        private void qlmComboBox_onMouseEnterEvent(object sender, EventArgs e)
        {
            BackColor = this.activeColor;
            base.TextColor = this.onHoverTextColor;
        }

        #region propiedades

        // Se retornan los colores del evento mouse in
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color onHoverColor
        {
            get
            {
                return base.OnHoverColor;
            }
            set
            {
                base.OnHoverColor = value;
            }
        }

        // Se retornan los colores del evento mouse in
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color OnHoverColor
        {
            get
            {
                return base.OnHoverColor;
            }
            set
            {
                base.OnHoverColor = value;
            }
        }

        // Se retornan los colores del evento mouse in
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color OnHoverTextColor
        {
            get
            {
                return onHoverTextColor;
            }
            set
            {
                onHoverTextColor = value;
            }
        }

        // Se retorna el color activo
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color NomalColor
        {
            get
            {
                return BackColor;
            }
            set
            {
            }
        }


        /// <summary>
        /// Hidden from designer serialization like the other properties here, so values set in the
        /// designer are not written to the generated code and must be assigned at runtime.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Activecolor
        {
            get
            {
                return BackColor;
            }

            set
            {
                // Goes through the BackColor override, so an Empty value becomes the border
                // colour.
                BackColor = value;
            }
        }

        // Se retorna el radio del borde
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BorderRadius
        {
            get
            {
                return borderRadius;
            }
            set
            {
                borderRadius = value;
            }
        }

        // Se retorna el color deshabilitado
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color DisabledColor
        {
            get
            {
                return disabledColor;
            }
            set
            {
                disabledColor = value;
            }
        }

        // Se retorna el color de texto
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color Textcolor
        {
            get
            {
                return base.TextColor;
            }
            set
            {
                base.TextColor = value;
                // Keeps the colour restored on leave and mouse leave in step with the colour set
                // here.
                activeTextColor = value;
            }
        }

        // Se retorna el color de texto
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                // Returns the cached activeTextColor rather than base.ForeColor. It starts as the
                // black text colour that the constructor sets, and the setter writes both.
                return activeTextColor;
            }
            set
            {
                base.ForeColor = value;
                activeTextColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Color.Empty is replaced by the border colour, so BackColor is never left Empty.
                // A designer reset therefore shows green rather than the default background.
                if (value == Color.Empty)
                {
                    value = borderColor;
                }
                base.BackColor = value;
            }
        }

        // Se retorna la fuente del texto
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Font TextFont
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        // Se retorna el contenido actualmente seleccionado del combobox
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int selectedIndex
        {
            get
            {
                return this.SelectedIndex;
            }

            set
            {
                base.SelectedIndex = value;
                base.SelectionLength = 0;
            }
        }

        // Se retorna el selected estado del componente
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Active
        {
            get
            {
                return this.isActive;
            }
            set
            {
                isActive = value;
            }
        }

        // Se retorna el selected estado del componente
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTab
        {
            get
            {
                return this.isTab;
            }
            set
            {
                isTab = value;
            }
        }

        /// <summary>
        /// Se retorna el selected estado del componente
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool selected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                isSelected = value;
            }
        }

        /// <summary>
        /// Se retorna el valor del factor de zoom
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Zoom
        {
            get
            {
                return this.zoom;
            }
            set
            {
                zoom = value;
            }
        }

        /// <summary>
        /// Se retorna el tipo de auto validación
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutoValidate AutoValidate
        {
            get
            {
                return this.isAutoValidate;           
            }
            set
            {
                isAutoValidate = value;
            }
        }

        /// <summary>
        /// Se retorna el valor del sizeMode
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PictureBoxSizeMode SizeMode
        {
            get
            {
                return this.sizeMode;
            }
            set
            {
                sizeMode = value;
            }
        }

        #endregion

        #region Eventos literales

        private void InternalOnValueChanged(object sender, EventArgs eArgs)
        {
            QlmDesign.updateHRBSettings(this);
        }

        /// <summary>
        ///  Raises the <see cref="OnValueChanged"/> event.
        /// </summary>
        private void OnValueChangedLiteral(object sender, EventArgs eArgs)
        {
            // The field is read once, so a handler removed on another thread cannot turn it null
            // between the check and the call. With no subscribers this does nothing.
            this.OnValueChangedEvent?.Invoke(sender, eArgs);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
           base.OnPaint(pevent);

            // With a radius of 0 the Region is left as it is, so a rounded region set earlier
            // stays in place.
            if (this.borderRadius != 0)
            {
                // The ellipse width and height both equal borderRadius, so the default of 2 gives
                // 2x2 corner ellipses. The region is rebuilt on every paint from the current Width
                // and Height, so it follows resizes.
                // Built as a managed path: the Gdi32 region call does not exist under Mono.
                using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    path.AddArc(0, 0, this.borderRadius, this.borderRadius, 180, 90);
                    path.AddArc(this.Width - this.borderRadius, 0, this.borderRadius, this.borderRadius, 270, 90);
                    path.AddArc(this.Width - this.borderRadius, this.Height - this.borderRadius, this.borderRadius, this.borderRadius, 0, 90);
                    path.AddArc(0, this.Height - this.borderRadius, this.borderRadius, this.borderRadius, 90, 90);
                    this.Region = new Region(path);
                }
            }
        }
        #endregion
    }
}
