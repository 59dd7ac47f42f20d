// Stands in for BarcodeLib (Brad Barnhill's System.Drawing barcode library, not served here):
// the members BarCodeGenerator uses, drawing the real barcode through ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.OneD;
using ZXing.Rendering;

namespace BarcodeLib
{
    public enum TYPE { CODE128, CODE128A }

    public enum AlignmentPositions { CENTER }

    public class Barcode
    {
        public AlignmentPositions Alignment { get; set; } = AlignmentPositions.CENTER;
        public int Width { get; set; } = 300;
        public int Height { get; set; } = 150;
        public RotateFlipType RotateFlipType { get; set; } = RotateFlipType.RotateNoneFlipNone;
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;

        // CODE128 lets the encoder switch code sets (set C packs digit pairs); CODE128A keeps
        // every symbol in code set A. ZXing centres the bars in Width, so CENTER needs nothing more.
        public Image Encode(TYPE type, string data)
        {
            var options = new Code128EncodingOptions { Width = Width, Height = Height, PureBarcode = true };
            if (type == TYPE.CODE128A) options.ForceCodeset = Code128EncodingOptions.Codesets.A;
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = options,
                Renderer = new BitmapRenderer { Background = BackColor, Foreground = ForeColor }
            };
            Bitmap image = writer.Write(data);
            image.RotateFlip(RotateFlipType);
            return image;
        }
    }
}
