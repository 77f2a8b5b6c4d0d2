using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace EVVOLOR.Classes.Helpers
{
    internal class PictureHelper
    {
        /// <summary>
        /// Returns a new bitmap of exactly width by height, stretching without keeping the aspect
        /// ratio; the caller owns and must dispose it.
        /// </summary>
        public static Bitmap ResizeImage(Image image, int width, int height)
        {
           var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            // Copying the source DPI keeps the physical size metadata consistent with the
            // original.
            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy overwrites destination pixels instead of blending, so transparency is
                // copied as is.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new ImageAttributes())
                {
                    // Mirrored tiling at the edges stops bicubic sampling from pulling in a dark
                    // border.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }



        /// <summary>
        /// Encodes as PNG whatever the source format; a null image gives an empty string rather
        /// than throwing.
        /// </summary>
        public static string ImageToBase64(Image image)
        {
            if(image==null)
                return "";
            using (MemoryStream m = new MemoryStream())
            {
                image.Save(m, ImageFormat.Png);
                return Convert.ToBase64String(m.ToArray());
            }

        }

        /// <summary>
        /// Return image from a base64 string format
        /// </summary>
        /// <param name="imageText">base64 string</param>
        /// <returns>Image</returns>
        public static Image GetImageFromString(string imageText)
        {
            // Null or empty input gives null instead of a decode error.
            if (string.IsNullOrEmpty(imageText))
                return null;
            byte[] bitmapData = Convert.FromBase64String(FixBase64ForImage(imageText));
            // Copying into a new Bitmap detaches the result from the stream, so the stream and the
            // decoded image are disposed; the cast throws if the decoded image is not a bitmap.
            using (MemoryStream streamBitmap = new MemoryStream(bitmapData))
            using (Image decoded = Image.FromStream(streamBitmap))
            {
                return new Bitmap((Bitmap)decoded);
            }
        }

        /// <summary>
        /// Remove space and newline character from base64 string
        /// </summary>
        /// <param name="imageText">base64 string</param>
        /// <returns>base64 string</returns>
        public static string FixBase64ForImage(string imageText)
        {
            // Throws on null input; only CRLF pairs and spaces are removed, so a lone LF or tab
            // stays in the string.
            System.Text.StringBuilder sbText = new System.Text.StringBuilder(imageText, imageText.Length);
            sbText.Replace("\r\n", string.Empty);
            sbText.Replace(" ", string.Empty);
            return sbText.ToString();
        }
    }

}
