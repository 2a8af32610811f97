/*
 * Measures the pixel size a string needs when drawn in a given font inside a bounding box, using
 * GDI+ character-range measurement, and frees the temporary format and regions afterwards.
 */
using System.Drawing;

namespace P.CMan.Util
{
	/// <summary>
	/// Summary description for TextUtil.
	/// </summary>
	public class TextUtil
	{
		public TextUtil()
		{
		}

		/// <summary>
        /// 指定されたグラフィック コンテキスト、テキスト、フォント、表示するサイズから必要なテキストのサイズを取得します
        /// </summary>
        /// <param name="graphics">グラフィック コンテキスト</param>
        /// <param name="text">テキスト</param>
        /// <param name="font">フォント</param>
        /// <param name="size">表示するサイズ</param>
        /// <returns>必要なテキストのサイズ</returns>
        public static Size GetTextSize(Graphics graphics, string text, Font font, Size size)
        {
            // An empty string has no character range to measure, so Size.Empty is returned at
            // once.
            if (0 == text.Length)
            {
                return Size.Empty;
            }
            StringFormat format = new StringFormat();
            format.FormatFlags = StringFormatFlags.FitBlackBox;
            RectangleF rect = new RectangleF(0, 0, size.Width, size.Height);
            // A single range covers the whole text, so the one region returned bounds the entire
            // string.
            CharacterRange[] ranges = { new CharacterRange(0, text.Length) };
            Region[] regions = new Region[1];

            format.SetMeasurableCharacterRanges(ranges);
            regions = graphics.MeasureCharacterRanges(text, font, rect, format);

            // Each bound is rounded to whole pixels, so 40.6 by 15.2 becomes 41 by 15.
            Rectangle boundsRect = Rectangle.Round(regions[0].GetBounds(graphics));
            foreach (Region region in regions)
            {
                region.Dispose();
            }
            format.Dispose();
            return new Size(boundsRect.Width, boundsRect.Height);
        }
	}
}
