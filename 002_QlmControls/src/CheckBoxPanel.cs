/*
 * A borderless panel pairs a small button-style CheckBox with a read-only, multiline TextBox to
 * its right, and paints its own check box square and cross. The constructor builds both children,
 * OnResize fits them to the panel, and onDrawBorder repaints the check box from the stored color
 * fields. Each color setter stores its value and invalidates the check box so the next paint uses
 * it. Text, TextFont and TextColor forward to the text box, while Checked, CheckAlign and ReadOnly
 * go to the check box. Toggling the check box raises ValueChanged with the panel as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using Microsoft.Win32;

using System.Windows.Forms;

// A textbox with a CheckBox next to it.
[ToolboxItem(false)]
internal class CheckBoxPanel : Panel
{
    /// <summary>
    /// Both children are created in the constructor, and most accessors below use them without a
    /// null check.
    /// </summary>
    CheckBox checkBox;
    TextBox textBox;

    private Color accentColor = Control.DefaultForeColor;
    /// <summary>
    /// borderColor is the 2-pixel cross and highlightColor the 1-pixel frame that onDrawBorder
    /// draws.
    /// </summary>
    private Color borderColor = SystemColors.WindowText;
    private Color highlightColor = SystemColors.ControlDark;

    /// <summary>
    /// OnResize sets this while it moves the children, so a nested OnResize call in that span runs
    /// only base.OnResize and skips the layout.
    /// </summary>
    private bool inResize;

    // Raised when the CheckBox is toggled
    public event EventHandler ValueChanged;

    public CheckBoxPanel()
    {
        // Layout stays suspended while the many size and position values are set; the finally
        // block resumes it with a layout pass, even on an early return.
        this.SuspendLayout();
        try
        {
            // This Panel
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BorderStyle = BorderStyle.None;
            // This runs before the children exist, so any resize it raises reaches OnResize with
            // null fields, which OnResize checks for.
            this.Size = new Size(0, 0);
            this.BackgroundImageLayout = ImageLayout.None;
            this.Padding = new Padding(0);
            this.Margin = new Padding(0);

            textBox = new TextBox();
            checkBox = new CheckBox();

            // Add controls
            this.Controls.Add(textBox);
            this.Controls.Add(checkBox);

            // Configure the CheckBox
            checkBox.Location = new Point(0, 0);
            checkBox.Size = new Size(16, 16);
            checkBox.AutoSize = false;
            checkBox.Margin = new Padding(2, 2, 0, 0);
            checkBox.Padding = new Padding(2, 2, 0, 0);
            checkBox.Text = "";
            checkBox.FlatStyle = FlatStyle.Standard;
            checkBox.FlatAppearance.BorderSize = 0;
            checkBox.Anchor = AnchorStyles.Left;
            // With AutoSize off and a fixed 16x16 size, the button appearance gives a plain
            // square; the Paint handler then draws over it.
            checkBox.Appearance = Appearance.Button;

            // Add Event Handlers
            checkBox.Paint += new PaintEventHandler(this.onDrawBorder);
            checkBox.CheckedChanged += new EventHandler(this.onCheckedChanged);

            // Configure the TextBox
            textBox.ReadOnly = true;
            textBox.Multiline = true;
            textBox.BorderStyle = BorderStyle.None;
            textBox.WordWrap = true;
            textBox.BackColor = this.BackColor;
            // The font family name comes from StringResolver.jxd; the size is 12 points.
            textBox.Font = new Font(StringResolver.jxd(52525), 12f);
            textBox.ForeColor = Control.DefaultForeColor;
            textBox.Name = StringResolver.jxd(52538);
            textBox.Text = "";
            // These values use the panel's size at this point; OnResize later recomputes the text
            // box's Top, Height and Width but keeps this Left of 16.
            textBox.Left = checkBox.Right;
            textBox.Height = this.Height;
            textBox.Width = this.Width - checkBox.Width;
            textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBox.Top = checkBox.Top;
        }
        catch
        {
            // If any step throws, the remaining settings are not applied, and the finally block
            // still resumes layout.
            return;
        }
        finally
        {
            this.ResumeLayout(true);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (textBox == null || checkBox == null) return;
        if (!this.inResize)
        {
            this.inResize = true;
            // The text box stays disabled while its text is empty; this is recalculated on resize
            // and when Text changes.
            textBox.Enabled = !string.IsNullOrEmpty(textBox.Text);
            textBox.Top = 0;
            // For example, a 30-pixel-high panel with zero padding and margin gives the text box a
            // height of 30.
            textBox.Height = this.Height - this.Padding.Top - this.Padding.Bottom - this.Margin.Top - this.Margin.Bottom;
            // For a 200-pixel-wide panel and the 16-pixel check box, the text box is 184 wide,
            // starting at the Left of 16 set in the constructor.
            textBox.Width = this.Width - checkBox.Width;
            checkBox.Left = 2;
            checkBox.Top = 0;
            checkBox.Margin = new Padding(2, 2, 0, 0);
            checkBox.Padding = new Padding(2, 2, 0, 0);
            this.inResize = false;
        };
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override System.Drawing.Color BackColor
    {
        get { return base.BackColor; }
        set
        {
            base.BackColor = value;
            if (value == Color.Transparent)
            {
                // A transparent panel gives its children the form's BackColor, or White while the
                // panel is not on a form.
                System.Drawing.Color newBackColor = this.FindForm() != null ? this.FindForm().BackColor : System.Drawing.Color.White;
                textBox.BackColor = newBackColor;
                checkBox.BackColor = newBackColor;
            }
            else
            {
                textBox.BackColor = value;
                checkBox.BackColor = value;
            };
            CheckBox cb = this.checkBox;
            if (cb == null)
                return;
            // This repaint makes onDrawBorder fill the square with the new BackColor.
            cb.Invalidate();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Drawing.ContentAlignment CheckAlign
    {
        get { return this.checkBox.CheckAlign; }
        set { this.checkBox.CheckAlign = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color TextColor
    {
        // The getter and setter both use the text box's ForeColor.
        get { return this.textBox.ForeColor; }
        set { this.textBox.ForeColor = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HighlightColor
    {
        get { return this.highlightColor; }
        set
        {
            this.highlightColor = value;
            CheckBox cb = this.checkBox;
            if (cb == null)
                return;
            // This repaint makes the frame use the new color.
            cb.Invalidate();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color BorderColor
    {
        get { return this.borderColor; }
        set
        {
            this.borderColor = value;
            CheckBox cb = this.checkBox;
            if (cb == null)
                return;
            // This repaint makes the cross use the new color.
            cb.Invalidate();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color AccentColor
    {
        get { return this.accentColor; }
        set
        {
            this.accentColor = value;
            CheckBox cb = this.checkBox;
            if (cb == null)
                return;
            cb.Invalidate();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
        get { return this.textBox.Text; }
        set
        {
            this.textBox.Text = value;
            this.textBox.Enabled = !string.IsNullOrEmpty(this.textBox.Text);
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Checked
    {
        get { return checkBox.Checked; }
        set
        {
            // CheckBox raises CheckedChanged when this changes the value, so code that sets
            // Checked also triggers ValueChanged.
            checkBox.Checked = value;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReadOnly
    {
        // Only the check box's Enabled state is read back. The setter turns off both the panel and
        // the check box, and a disabled panel hides the cross in onDrawBorder.
        get { return checkBox.Enabled == false; }
        set
        {
            this.Enabled = value == false;
            checkBox.Enabled = value == false;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Font TextFont
    {
        get { return textBox.Font; }
        set { textBox.Font = value; }
    }

    private void onDrawBorder(object sender, System.Windows.Forms.PaintEventArgs e)
    {
        CheckBox c;
        int borderSize;
        Rectangle checkRect;
        int checkSize;
        System.Drawing.SolidBrush bgBrush;
        System.Drawing.Pen outerBorder;
        System.Drawing.Pen innerBorder;

        // The handler is attached only to checkBox, so the sender is always that control.
        c = (CheckBox)sender;

        borderSize = 3;

        // The square is sized from the width of the check box. For the 16-pixel box it is filled
        // at 0..16, with the highlight rectangle at 0..15.
        checkRect = c.ClientRectangle;
        // Only the width is used, so the square is width by width whatever the height.
        checkSize = checkRect.Width;

        // Fill the CheckBox with its BackColor.
        bgBrush = new SolidBrush(c.BackColor);
        try
        {
            e.Graphics.FillRectangle(bgBrush, 0, 0, checkSize, checkSize);
        }
        finally
        {
            if ((bgBrush != null))
                bgBrush.Dispose();
        }

        innerBorder = new Pen(highlightColor);
        try
        {
            // The last coordinate is size minus one because DrawRectangle covers one pixel more
            // than the width and height it is given.
            e.Graphics.DrawRectangle(innerBorder, 0, 0, checkSize - 1, checkSize - 1);
        }
        finally
        {
            if ((innerBorder != null))
                innerBorder.Dispose();
        }

        // The two diagonals appear only while the panel is enabled and the box is checked, so
        // setting ReadOnly hides them. With borderSize 3 and size 16 they run (3,3)-(13,13) and (3,13)-(13,3).
        if ((this.Enabled && c.Checked))
        {
            // A 2-pixel pen gives the cross its weight.
            outerBorder = new Pen(borderColor, 2f);
            try
            {
                e.Graphics.DrawLine(outerBorder, borderSize, borderSize, checkSize - borderSize, checkSize - borderSize);
                e.Graphics.DrawLine(outerBorder, borderSize, checkSize - borderSize, checkSize - borderSize, borderSize);
            }
            finally
            {
                if ((outerBorder != null))
                    outerBorder.Dispose();
            }
        };
    }

    // Notify the container that the value changed
    private void onCheckedChanged(object sender, System.EventArgs e)
    {
        // A local copy keeps the delegate from becoming null between the check and the call if a
        // handler is removed.
        System.EventHandler eh = this.ValueChanged;
        if (eh == null)
            return;
        // The panel, not the inner check box, is passed as the sender, with no event data.
        eh(this, System.EventArgs.Empty);
    }
}
