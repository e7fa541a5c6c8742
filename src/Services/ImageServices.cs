/*
 * Turns an image given as a local path or an http(s) URL into a base64-encoded JPEG string. The
 * source is read fully into memory and its orientation tag is applied. It is then scaled down to
 * fit 550x1150 while keeping its aspect ratio, flattened onto a white 24-bit canvas and saved as
 * JPEG. The cached variant downloads a URL once into a folder and then runs the same pipeline on
 * the local file. Errors are sent to Sentry and returned as failures.
 */
using RestSharp;
using Sentry;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZenroZa.Models;

namespace ZenroZa.Services
{
    public static class ImageServices
    {
        public static async Task<ResultService<string>> GetImageBase64Async(string imagePathOrUrl)
        {
            try
            {
                // Null here means the URL answered with a non-success status or the local file
                // does not exist.
                using var original = await LoadImageFromPathOrUrlAsync(imagePathOrUrl);
                if (original is null)
                    return ResultService<string>.Failure("Não foi possível carregar a imagem.");

                // ResizeImageIfNeeded returns a Bitmap distinct from its input on both paths, so
                // original and resized are disposed separately.
                using var resized = ResizeImageIfNeeded(original);

                // Drawing onto a white-cleared 24-bit canvas flattens any transparency to white
                // before the JPEG encoding, which keeps no alpha channel.
                using var newImage = new Bitmap(resized.Width, resized.Height, PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(newImage))
                {
                    g.Clear(Color.White);
                    g.DrawImage(resized, 0, 0, resized.Width, resized.Height);
                }

                using var ms = new MemoryStream();

                newImage.Save(ms, ImageFormat.Jpeg);

                return ResultService<string>.Success(Convert.ToBase64String(ms.ToArray()));
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<string>.Failure("Erro ao processar imagem: " + ex.Message);
            }
        }

        public static async Task<ResultService<string>> GetImageBase64CachedAsync(string imageUrl, string cacheFolder)
        {
            try
            {
                Directory.CreateDirectory(cacheFolder);

                // The cache key is only the last segment of the URL path. Query strings are
                // ignored, and two URLs ending in the same file name share one cached file.
                string fileName = Path.GetFileName(new Uri(imageUrl).AbsolutePath);
                string cachedImagePath = Path.Combine(cacheFolder, fileName);

                // An existing cached file is reused as is, with no check of its age or contents.
                if (!File.Exists(cachedImagePath))
                {
                    using var httpClient = new HttpClient();
                    var response = await httpClient.GetAsync(imageUrl);

                    if (!response.IsSuccessStatusCode)
                        return ResultService<string>.Failure("Erro ao baixar imagem: " + response.ReasonPhrase);

                    // The file is created only after a success status. The using is scoped to this
                    // block, so the stream is closed before GetImageBase64Async opens the file for
                    // reading.
                    using var fs = new FileStream(cachedImagePath, FileMode.Create, FileAccess.Write, FileShare.None);
                    await response.Content.CopyToAsync(fs);
                }

                return await GetImageBase64Async(cachedImagePath);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                return ResultService<string>.Failure("Erro ao processar imagem: " + ex.Message);
            }
        }

        private static async Task<Image> LoadImageFromPathOrUrlAsync(string pathOrUrl)
        {
            // Any string starting with "http" in any case, https included, is fetched over the
            // network. Everything else is treated as a file path.
            if (pathOrUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                using var httpClient = new HttpClient();
                var response = await httpClient.GetAsync(pathOrUrl);

                if (!response.IsSuccessStatusCode)
                    return null;

                using var inputStream = await response.Content.ReadAsStreamAsync();
                // The MemoryStream stays open because Image.FromStream needs its stream for the
                // image's lifetime. Copying into memory also lets the HTTP stream or file stream
                // close at once.
                var ms = new MemoryStream();

                await inputStream.CopyToAsync(ms);
                ms.Position = 0;

                return Image.FromStream(ms);
            }
            else
            {
                if (!File.Exists(pathOrUrl))
                    return null;

                using var fs = new FileStream(pathOrUrl, FileMode.Open, FileAccess.Read, FileShare.Read);
                var ms = new MemoryStream();

                await fs.CopyToAsync(ms);
                ms.Position = 0;

                return Image.FromStream(ms);
            }
        }

        /// <summary>
        /// For example, a 1100x1150 image gives ratioX 0.5 and ratioY 1.0. The smaller ratio, 0.5,
        /// wins, giving 550x575.
        /// </summary>
        private static Image ResizeImageIfNeeded(Image image, int maxWidth = 550, int maxHeight = 1150)
        {
            image = FixImageOrientation(image);

            // An image that already fits is still copied into a new Bitmap, so the caller can
            // dispose the result independently of the input.
            if (image.Width <= maxWidth && image.Height <= maxHeight)
                return new Bitmap(image);

            float ratioX = (float)maxWidth / image.Width;
            float ratioY = (float)maxHeight / image.Height;
            float ratio = Math.Min(ratioX, ratioY);

            // Math.Max keeps a very thin image from truncating to a zero dimension, which Bitmap
            // does not accept.
            int newWidth = Math.Max(1, (int)(image.Width * ratio));
            int newHeight = Math.Max(1, (int)(image.Height * ratio));

            var newImage = new Bitmap(newWidth, newHeight);
            using (var g = Graphics.FromImage(newImage))
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(image, 0, 0, newWidth, newHeight);
            }

            return newImage;
        }

        private static Image FixImageOrientation(Image img)
        {
            // Without the tag the image is returned untouched.
            if (!img.PropertyIdList.Contains(274)) // Orientation tag
                return img;

            var prop = img.GetPropertyItem(274);
            // The first two bytes of the tag value are read as an unsigned 16-bit number in the
            // machine's byte order.
            int orientation = BitConverter.ToUInt16(prop.Value, 0);

            RotateFlipType flip = RotateFlipType.RotateNoneFlipNone;

            // Only values 3, 6 and 8 rotate the pixels; any other value leaves them as they are.
            switch (orientation)
            {
                case 3: flip = RotateFlipType.Rotate180FlipNone; break;
                case 6: flip = RotateFlipType.Rotate90FlipNone; break;
                case 8: flip = RotateFlipType.Rotate270FlipNone; break;
            }

            // RotateFlip changes the passed image in place, so the caller's original is rotated
            // too.
            if (flip != RotateFlipType.RotateNoneFlipNone)
                img.RotateFlip(flip);

            // The tag is removed whenever it existed, so a repeated call returns early instead of
            // rotating a second time.
            img.RemovePropertyItem(274); // remove orientation tag
            return img;
        }

    }
}
