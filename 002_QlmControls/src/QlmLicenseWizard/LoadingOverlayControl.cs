/*
 * Semi-transparent overlay that fills its parent, starts hidden and shows a bold message label.
 * The Message property keeps the label text in step, and ForeColor changes are passed on to the
 * label. Showing it is left to the caller setting Visible. FadeOut then runs a 30 ms timer that
 * lowers the background alpha step by step, hides the control and restores the starting alpha so
 * it can be shown again. Resizing re-positions the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QlmLicenseWizard
{
    public class LoadingOverlayControl : UserControl
    {
        private Label ? msgLabel;
        private System.Windows.Forms.Timer ? fadeTimer;
        /// <summary>
        /// Alpha at which fading ends; nothing here assigns it, so it stays 0.
        /// </summary>
        private int minAlpha;
        private int fadeTimerCount;

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("The message to display on the overlay."), System.ComponentModel.DefaultValue("Loading...")]
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
                if (msgLabel is not null)
                {
                    msgLabel.Text = value;
                }
            }
        }

        private string message = "Loading...";
        private int fadeStep = 16;
        private int startAlpha = 128;
        private Color fadeColor = Color.White;

        public LoadingOverlayControl()
        {
            // This call is required by the designer.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            fadeTimerCount = startAlpha;
            this.BackColor = Color.FromArgb(fadeTimerCount, fadeColor);
            this.ForeColor = Color.White;
            this.Dock = DockStyle.Fill;
            this.Visible = false;
            // 
            // msgLabel
            // 
            msgLabel = new Label();
            msgLabel.AutoSize = true;
            msgLabel.ForeColor = this.ForeColor;
            msgLabel.BackColor = Color.Transparent;
            msgLabel.Font = new Font("Segoe UI", (float)(12.0F), FontStyle.Bold);
            msgLabel.Text = message;
            msgLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(msgLabel);
            // 
            // fadeTimer
            // 
            fadeTimer = new System.Windows.Forms.Timer();
            fadeTimer.Interval = 30;
            fadeTimer.Tick += FadeTimer_Tick;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            if (msgLabel is not null)
            {
                msgLabel.ForeColor = this.ForeColor;
            }
        }

        public void FadeOut()
        {
            // A hidden overlay is not faded, so the timer only starts from a visible state.
            if ((!this.Visible ? 0 : 1) == 0)
            {
                return;
            }
            fadeTimerCount = startAlpha;
            fadeTimer.Start();
        }

        public void RefreshSpinner1()
        {
        }

        private void FadeTimer_Tick(object sender, EventArgs e)
        {
            // From 128 with a step of 16, the ticks give 112, 96 and so on down to 16, then 0,
            // which is not above 0 and ends the fade on the eighth tick, about 240 ms.
            fadeTimerCount -= fadeStep;
            if (fadeTimerCount > minAlpha)
            {
                this.BackColor = Color.FromArgb(fadeTimerCount, fadeColor);
                return;
            }
            fadeTimerCount = minAlpha;
            fadeTimer.Stop();
            this.Visible = false;
            // Restores the starting alpha so a later show appears half-opaque rather than fully
            // clear.
            this.BackColor = Color.FromArgb(startAlpha, fadeColor);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CenterControls();
        }

        private void CenterControls()
        {
            if (msgLabel is not null)
            {
                // Centres the label horizontally and puts its top edge at mid-height.
                msgLabel.Location = new System.Drawing.Point((this.Width - msgLabel.Width) / 2, this.Height / 2);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
