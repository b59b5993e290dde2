using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QlmControls
{
    /// <summary>
    /// Class for the child dialog of the License Wizard
    /// </summary>
    public class wizardPopupForm : Form
    {
        private Panel pnlHeader;
        private Panel pnlLeft;
        private Panel pnlFooter;
        private Panel pnlBody;
        private Label lblTitle;

        // Drag support
        private bool isDragging = false;
        private Point dragStartPoint = Point.Empty;

        // Rounded corners
        private int cornerRadius = 14;
        private float popupBorderWidth = 1.5f;

        // Border color properties
        protected Color popupBorderColor = Color.FromArgb(0, 122, 204);
        protected Color borderColorButtons = Color.FromArgb(0, 122, 204);

        public wizardPopupForm()
        {
            // UserPaint with AllPaintingInWmPaint sends drawing through OnPaint. ResizeRedraw
            // repaints the outline when the size changes, instead of leaving stale edges behind.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint, true);
        }

        public void InitControls(Panel _pnlHeader, Panel _pnlLeft, Panel _pnlFooter,
            Panel _pnlBody, Label _lblTitle)
        {
            pnlHeader = _pnlHeader;
            lblTitle = _lblTitle;
            pnlLeft = _pnlLeft;
            pnlFooter = _pnlFooter;
            pnlBody = _pnlBody;

            if (pnlBody != null)
            {
                // The body is inset 5 px on each side, so it lies inside the form's rounded
                // outline.
                pnlBody.Width = Width - 10;
                pnlBody.Left = 5;
                pnlBody.BorderStyle = BorderStyle.FixedSingle;
            }

            // The drag handlers are attached only to the header, so the form moves only when the
            // header is dragged. pnlHeader must not be null, unlike the other panels. Calling this
            // method twice attaches the handlers twice.
            pnlHeader.MouseDown += new MouseEventHandler(HandleDragMouseDown);
            pnlHeader.MouseMove += new MouseEventHandler(HandleDragMouseMove);
            pnlHeader.MouseUp += new MouseEventHandler(HandleDragMouseUp);
        }

        /// <summary>
        /// Initializes the specific settings from the wizard dialog.
        /// </summary>
        public void InitSettings(Color formBackColor, Color formHeaderBackColor, Color formHeaderForeColor,
            Color formLeftPanelColor, Color formFooterColor, Color foreColorControls, Color foreColorText,
            Color foreColorResult, Color backColorButtons, Color foreColorButtons, Color hoverBackColorButtons,
            Color hoverForeColorButtons, Color hoverColor, Color backColorText, Color borderColorText, Font buttonsFont,
            Font labelsFont, Font textFont, Color? borderColorButtons = null, int? buttonBorderRadius = null,
            int? textFieldBorderRadius = null)
        {
            // Set the back color of the popup using the separate header and body colors
            FormHeaderBackColor = formHeaderBackColor;
            // Every setter here depends on the panels passed to InitControls. Calling this first
            // makes the panel-based colours do nothing, because their null checks skip them.
            FormHeaderForeColor = formHeaderForeColor;     // Set header text color
            FormBackColor = formBackColor;
            FormLeftPanelColor = formLeftPanelColor;      // Set left panel color
            FormFooterColor = formFooterColor;            // Set footer color for button area
            ForeColorControls = foreColorControls;
            ForeColorText = foreColorText;
            ForeColorResult = foreColorResult;
            ForeColorButtons = foreColorButtons;
            BackColorButtons = backColorButtons;
            BackColorText = backColorText;
            BorderColorText = borderColorText;
            // When no button border colour is given, it falls back to the text border colour. The
            // popup outline takes the same value, which overrides what BorderColorText wrote three
            // lines above.
            BorderColorButtons = borderColorButtons.GetValueOrDefault(borderColorText);
            popupBorderColor = borderColorButtons.GetValueOrDefault(borderColorText);
            HoverBackColorButtons = hoverBackColorButtons;
            HoverForeColorButtons = hoverForeColorButtons;
            HoverColor = hoverColor;
            ButtonsFont = buttonsFont;
            LabelsFont = labelsFont;
            TextFont = textFont;
            // A radius of null leaves the derived form's current radius unchanged.
            if (buttonBorderRadius.HasValue)
            {
                ButtonBorderRadius = buttonBorderRadius.Value;
            }
            if (textFieldBorderRadius.HasValue)
            {
                TextFieldBorderRadius = textFieldBorderRadius.Value;
            }

            // A single repaint after all values are set, so the border and region show the final
            // colours.
            Refresh();
        }

        #region Control specific properties

        /// <summary>
        /// Gets or sets the back color of the header.
        /// </summary>
        /// <value>The back color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color FormHeaderBackColor
        {
            set
            {
                if (pnlHeader != null)
                {
                    // Apply header color to header panel and form background
                    pnlHeader.BackColor = value;
                    // The form's back colour also takes the header colour, so the corners outside
                    // the panels match the header.
                    this.BackColor = value; // Form background matches header
                }
            }
        }

        /// <summary>
        /// Gets or sets the fore color of the header label.
        /// </summary>
        /// <value>The fore color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color FormHeaderForeColor
        {
            set
            {
                if (lblTitle != null)
                {
                    // Apply header text color to title label
                    lblTitle.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the back color of the body.
        /// </summary>
        /// <value>The back color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color FormBackColor
        {
            set
            {
                if (pnlBody != null)
                {
                    // Apply body background color to body panel
                    pnlBody.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the back color of the left panel.
        /// </summary>
        /// <value>The back color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color FormLeftPanelColor
        {
            set
            {
                if (pnlLeft != null)
                {
                    // Apply left panel color to left panel
                    pnlLeft.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the back color of the footer (button panel).
        /// </summary>
        /// <value>The back color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color FormFooterColor
        {
            set
            {
                if (pnlFooter != null)
                {
                    // Apply footer color to footer panel (button area)
                    pnlFooter.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the fore color controls.
        /// </summary>
        /// <value>The fore color controls.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color ForeColorControls
        {
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the fore color text.
        /// </summary>
        /// <value>The fore color text.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color ForeColorText
        {
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the fore color result.
        /// </summary>
        /// <value>The fore color result.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color ForeColorResult
        {
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the back color buttons.
        /// </summary>
        /// <value>The back color buttons.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color BackColorButtons
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the back color text.
        /// </summary>
        /// <value>The input field background color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color BackColorText
        {
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the border color text.
        /// </summary>
        /// <value>The border color text.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color BorderColorText
        {
            set
            {
                // This also changes the popup outline colour and repaints at once.
                popupBorderColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the border color of the buttons.
        /// </summary>
        /// <value>The border color text.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color BorderColorButtons
        {
            set
            {
                borderColorButtons = value;
            }
        }

        /// <summary>
        /// Gets or sets the rounded corner radius applied to wizard buttons.
        /// </summary>
        /// <value>The button border radius in pixels.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int ButtonBorderRadius
        {
            set
            {
                // Set in derived forms.
            }
        }

        /// <summary>
        /// Gets or sets the rounded corner radius applied to wizard text fields.
        /// </summary>
        /// <value>The text field border radius in pixels.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int TextFieldBorderRadius
        {
            set
            {
                // Set in derived forms.
            }
        }

        /// <summary>
        /// Applies the requested wizard button corner radius to buttons using a 25 px
        /// design reference, scaled by the default radius.
        /// </summary>
        protected static void SetButtonBorderRadius(QlmButton button, int requestedRadius, int defaultRadius)
        {
            // A null button is ignored, so callers can pass optional buttons.
            if (button == null) return;

            int cornerRadius = 0;
            // Scales a radius from a 25 px design reference by the default radius. For example,
            // with defaultRadius 10 and requestedRadius 25, the scale is 0.4 and the corner is 10.
            // With requestedRadius 8 the result is 3.2, rounded to 3. Negative results are clamped
            // to 0.
            double radiusScale = defaultRadius / 25d;
            cornerRadius = (int)Math.Round(requestedRadius * radiusScale);
            button.CornerRadius = Math.Max(0, cornerRadius);
        }

        /// <summary>
        /// Gets or sets the fore color buttons.
        /// </summary>
        /// <value>The fore color buttons.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color ForeColorButtons
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the hover back color buttons.
        /// </summary>
        /// <value>The hover back color buttons.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color HoverBackColorButtons
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the hover fore color buttons.
        /// </summary>
        /// <value>The hover fore color buttons.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color HoverForeColorButtons
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the hover color.
        /// </summary>
        /// <value>The hover color.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Color HoverColor
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the buttons font.
        /// </summary>
        /// <value>The buttons font.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Font ButtonsFont
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the labels font.
        /// </summary>
        /// <value>The labels font.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Font LabelsFont
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the text font.
        /// </summary>
        /// <value>The text font.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual Font TextFont
        {
            set
            {
                // Specific to the menu design.
            }
        }

        /// <summary>
        /// Gets or sets the popup corner radius used to render the form shape.
        /// </summary>
        /// <value>The popup corner radius in pixels. Use 0 for a square form.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int PopupCornerRadius
        {
            get { return cornerRadius; }
            set
            {
                // A new radius only triggers a repaint. The clip region is rebuilt on the next
                // load or resize, not here.
                cornerRadius = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the popup border width.
        /// </summary>
        /// <value>The popup border width in pixels.</value>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public float PopupBorderWidth
        {
            get { return popupBorderWidth; }
            set
            {
                // A positive width turns the standard FixedSingle border on, and zero or below
                // removes it. The value is stored as given, including negatives.
                if (value > 0)
                {
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                }
                else
                {
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                }

                popupBorderWidth = value;

                Refresh();
            }
        }
        #endregion

        private void HandleDragMouseDown(object sender, MouseEventArgs e)
        {
            isDragging = true;
            // The grab point is stored in header-panel coordinates.
            dragStartPoint = new Point(e.X, e.Y);
        }

        private void HandleDragMouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                // The point is mapped through the form rather than the header panel. The header's
                // offset inside the form therefore changes where the form lands. This matches the
                // panel position only when the header sits at the form's origin.
                Point p = PointToScreen(new Point(e.X, e.Y));
                Location = new Point(p.X - dragStartPoint.X, p.Y - dragStartPoint.Y);
            }
        }

        private void HandleDragMouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
        }

        /// <summary>
        /// Applies the rounded shape when the form loads.
        /// Child forms with <see cref="PopupCornerRadius"/> = 0 stay square.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The shape is applied after base.OnLoad, so any size the derived form sets while
            // loading is already in place.
            ApplyRoundedShape();
        }

        /// <summary>
        /// Rebind rounded region whenever the form is resized.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // The region is fixed in pixels, so it must follow every size change or the corners
            // would clip at the old size.
            base.OnResize(e);
            ApplyRoundedShape();
        }

        /// <summary>
        /// Applies the rounded region based on current size and cornerRadius.
        /// </summary>
        private void ApplyRoundedShape()
        {
            // A minimised or zero-size form gets no shape, since a degenerate path is no use as a
            // region.
            if (Width <= 0 || Height <= 0)
                return;

            // A radius of zero or below clears the region, so the form is a plain rectangle again.
            if (cornerRadius <= 0)
            {
                Region = null;
                return;
            }

            // The region is rebuilt from the path on each load and each resize. The path can be
            // disposed as soon as the Region has been built from it.
            using (GraphicsPath path = GetRoundedRectPath(new Rectangle(0, 0, Width, Height), cornerRadius))
            {
                Region = new Region(path);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Width <= 0 || Height <= 0)
                return;

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Width-1 and Height-1 keep the right and bottom strokes inside the client area, where
            // they are not cut off. The clip region uses the full size, so the outline sits one
            // pixel inside it.
            using (GraphicsPath path = GetRoundedRectPath(
                new Rectangle(0, 0, Width - 1, Height - 1), cornerRadius))
            {
                // The pen is built from the current colour and width on every paint, so changes
                // show on the next Refresh. A PopupBorderWidth of zero or below still reaches the
                // Pen constructor here.
                using (Pen borderPen = new Pen(popupBorderColor, popupBorderWidth))
                {
                    e.Graphics.DrawPath(borderPen, path);
                }
            }
        }

        /// <summary>
        /// Returns a rounded GraphicsPath for a rectangle with the specified radius.
        /// Shared so derived forms can reuse it.
        /// </summary>
        protected static GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            // Builds the outline shared by the clip region and the painted border. The caller owns
            // and disposes the returned path. A radius of zero or below gives a plain rectangle.
            // The radius is not capped, so a diameter larger than the rectangle makes the arcs
            // overlap.
            GraphicsPath path = new GraphicsPath();
            if (radius <= 0)
            {
                path.AddRectangle(rect);
                return path;
            }

            int diameter = radius * 2;

            // The arcs run clockwise from the top-left corner, each sweeping 90 degrees. The path
            // adds the straight edges between them on its own. For example, with radius 14 on a
            // 300x200 rectangle, each arc sits in a 28x28 box at one corner.
            path.AddArc(rect.X, rect.Y, diameter, diameter, 180.0f, 90.0f);

            path.AddArc(rect.Right - diameter, rect.Y, diameter, diameter, 270.0f, 90.0f);

            path.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0f, 90.0f);

            path.AddArc(rect.X, rect.Bottom - diameter, diameter, diameter, 90.0f, 90.0f);

            // Closing the figure joins the last arc back to the first, so the left edge is part of
            // the outline.
            path.CloseFigure();
            return path;
        }
    }
}
