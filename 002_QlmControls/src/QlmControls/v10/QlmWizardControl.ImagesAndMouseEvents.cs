/*
 * Supplies the wizard control's image scaling, link opening, license-option checks and mouse
 * forwarding. EndInit runs initialization unless it is delayed. ScaleImageToDpi and ResizeImage
 * both redraw an image into a new bitmap and set its Tag to true, which ScaleImageToDpi reads so
 * it never scales the same bitmap twice. Mouse events from child controls are passed on to handler
 * fields with this control as the sender. Most methods swallow exceptions and fall back to the
 * input image or do nothing.
 */
using QlmLicenseLib;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
		public void EndInit()
		{
			// With delayed initialization only a trace is written, so DoInit and ApplySettings
			// must be started some other way later.
			if (delayInitialization)
			{
				WriteTrace(StringResolver.GetString(99963));
				return;
			}

			WriteTrace(StringResolver.GetString(100029));
			DoInit();
			ApplySettings();
        }

		private void HandleStatusLabelClick(object sender, EventArgs e)
		{
			ShowStatusDetails(statusLabel);
        }

		/// <summary>
		/// Returns the image unchanged when the scale leaves its size the same or when it was
		/// already scaled; otherwise returns a new bitmap.
		/// </summary>
		internal Image ScaleImageToDpi(Image image)
		{
            int width = 0;
            int height = 0;
			Bitmap bmp = null;
			 
			 // A dpiScale of zero means not yet measured, so it is read once from the screen DPI
			 // and cached. For example, 144 DPI gives 1.5.
			 if(dpiScale == 0)
			{
                using var g = this.CreateGraphics();

                dpiScale = (decimal)(g.DpiX / 96f);
            }

			if(image ==null)
			{
                return(null);
            }

			 // At a scale of 1.5, a 32x32 image becomes 48x48. At 96 DPI the size matches and the
			 // original comes back.
			 width = (int)Math.Round(image.Width* dpiScale);
			 height = (int)Math.Round(image.Height* dpiScale);

			 if(image.Width == width && image.Height == height)
			{
				return(image);
			}
			 
			 // A Tag that is not a bool makes the cast throw; the catch treats that image as not
			 // yet scaled.
			 try
			{
				   if(image != null && image.Tag != null && (bool)image.Tag)
				{
					return(image);
                }
            }
			catch
			{
            }
			
			 Rectangle imgRectangle = new Rectangle(0, 0, width, height);
			 
			 bmp = new Bitmap(width, height);
			 bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
			 
			 using var gx = Graphics.FromImage(bmp);
			 
			 gx.CompositingMode = CompositingMode.SourceCopy;
			 gx.CompositingQuality = CompositingQuality.HighQuality;
			 gx.SmoothingMode = SmoothingMode.HighQuality;
			 gx.PixelOffsetMode = PixelOffsetMode.HighQuality;
			 gx.InterpolationMode = InterpolationMode.HighQualityBicubic;
			 
			 using var ia = new ImageAttributes();
			 
			 // Flipped tiling gives bicubic sampling mirrored pixels past the image border, so the
			 // edges do not fade.
			 ia.SetWrapMode(WrapMode.TileFlipXY);
			 gx.DrawImage(image, imgRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
			 
			 bmp.Tag = true;
			 
			 return(bmp);
		}
		
		internal Image ResizeImage(Image image, int width, int height)
		{
			 Bitmap bmp = null;
			 
			 // Any failure returns the input. A null image makes the size check throw, so null
			 // comes back.
			 try
			{
				   if(image.Width == width && image.Height == height)
				{
					return(image);
                }

				 Rectangle imgRectangle = new Rectangle(0, 0, width, height);
				 
				 bmp = new System.Drawing.Bitmap(width, height);
				 bmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
				 
				 using var gx = Graphics.FromImage(bmp);
				 
				 gx.CompositingMode = CompositingMode.SourceCopy;
				 gx.CompositingQuality = CompositingQuality.HighQuality;
				 gx.SmoothingMode = SmoothingMode.HighQuality;
				 gx.PixelOffsetMode = PixelOffsetMode.HighQuality;
				 gx.InterpolationMode = InterpolationMode.HighQualityBicubic;
				 
				 using var ia = new ImageAttributes();
				 
				 ia.SetWrapMode(WrapMode.TileFlipXY);
				 gx.DrawImage(image, imgRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
				 
				 bmp.Tag = true;
            }
			catch
			{
                return (image);
			}
			 
			 return(bmp);
		}

		internal void SetPictureFromImageList(PictureBox control, ImageList images, string @key)
		{
        	// An exception, such as one from a null control or list, leaves the picture unchanged.
        	try
			{
				 control.Image = ScaleImageToDpi(images.Images[@key]);
			}
			catch
			{
            }
		}
		
		private void OpenLinkLabelUrl(object sender, LinkLabelLinkClickedEventArgs e)
		{
			 if(!string.IsNullOrEmpty(_helpLink))
			{
				try
				{
                    ProcessStartInfo sInfo = new ProcessStartInfo();
					// Shell execution lets a URL open in the system's default handler.
					sInfo.UseShellExecute = true;
					sInfo.FileName = _helpLink;
					Process.Start(sInfo);
				}
				 catch
				{
                }
            }
			 
			 // Raised whether or not a link was set or opened.
			 RaiseHowToGetComputerKey(sender, e);
		}

		
		internal Encoding GetTextEncoding()
		{
			if(unicodeEncryptionEncoding)
			{
				 return(Encoding.Unicode);
			}
			
			 return(Encoding.Default);
		}
		
		internal bool IsLicenseActive()
		{
			// Returns false for SimpleSecure binding or when none of bits 2, 4 and 8 of
			// LicenseOptions is set. For example, options 1 gives false and 6 gives true.
			if(EncryptionType == ELicenseBinding.SimpleSecure || (((int)LicenseOptions & 2) == 0 && ((int)LicenseOptions & 4) == 0 && ((int)LicenseOptions & 8) == 0))
			{
				 return(false);
			}
			
			return(true);
		}

		private void RaiseMouseClickEvent(object sender, MouseEventArgs e)
		{
			if(childMouseDownHandler == null)
			{
                return;
            }
			
			childMouseDownHandler(this, e);
		}
		
		private void HandleMouseMoveIgnored(object sender, MouseEventArgs e)
		{
		}
		
		private void HandleMouseLeaveIgnored(object sender, MouseEventArgs e)
		{
		}

		private void RaiseMouseDownEvent(object sender, MouseEventArgs e)
		{
			if (childMouseDownHandler == null)
			{
                return;
            }
			
			childMouseDownHandler(this, e);
		}

		private void RaiseMouseMoveEvent(object sender, MouseEventArgs e)
		{
			if (childMouseMoveHandler == null)
			{
                return;
            }
			
			childMouseMoveHandler(this, e);
		}

		private void RaiseMouseWheelEvent(object sender, MouseEventArgs e)
		{
			if (childMouseUpHandler == null)
			{
                return;
            }
			
			childMouseUpHandler(this, e);
		}

        /// <summary>
        /// Owned components are released only on an explicit dispose; the base dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
			{
				if (components != null)
				{
                    components.Dispose();
                }
			}
			
			base.Dispose(disposing);
        }
    }
}
