/*
 * Describes one product entry as read from JSON: a link, a thumbnail stored as base64 text, and a
 * display name and description for each language tag. ThumbBitmapSource turns the base64 text into
 * an image on demand.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace Watermark_Remover.Helpers
{
    public class ProductModel
    {
        [JsonProperty("FieldName")]
        public string FieldName { get; set; }

        [JsonProperty("ProductHyperLink")]
        public string ProductHyperLink { get; set; }

        [JsonProperty("MultiLanguageDictionary")]
        public Dictionary<string, ProductInformationModel> MultiLanguageDictionary { get; set; }

        [JsonProperty("ThumbBase64")]
        public string ThumbBase64 { get; set; }
        public BitmapSource ThumbBitmapSource
        {
            get
            {
                // Empty or whitespace text yields no image. Any other text must be valid base64,
                // or Convert.FromBase64String throws FormatException, and each read decodes a new
                // BitmapImage without caching it.
                if (string.IsNullOrWhiteSpace(ThumbBase64))
                {
                    return null;
                }
                else
                {
                    byte[] binaryData = Convert.FromBase64String(ThumbBase64);
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.StreamSource = new MemoryStream(binaryData);
                    image.EndInit();
                    return image;
                }
            }
        }
    }

    public class ProductInformationModel
    {
        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
