// Stands in for MessagingToolkit.QRCode (not served here): QRCodeEncoder as ClaimCheckRegisterViewModel
// uses it, encoding the real QR symbol through ZXing.Net and drawing it QRCodeScale pixels per module.
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.QrCode.Internal;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { BYTE }

        public enum ERROR_CORRECTION { M, H }

        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;
        public int QRCodeScale { get; set; } = 4;
        // 0 = the smallest version the data fits in; after Encode it holds the version used.
        public int QRCodeVersion { get; set; }

        // The UTF-8 bytes of the text without an ECI header, as payment QR readers expect. ZXing
        // picks the mode itself; text with lower-case letters or '|' (every ST00012 payload) is
        // byte mode. A 4-module quiet zone surrounds the symbol.
        public Bitmap Encode(string content)
        {
            var hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.CHARACTER_SET, "UTF-8" },
                { EncodeHintType.DISABLE_ECI, true }
            };
            if (QRCodeVersion > 0) hints[EncodeHintType.QR_VERSION] = QRCodeVersion;
            var level = QRCodeErrorCorrect == ERROR_CORRECTION.H ? ErrorCorrectionLevel.H : ErrorCorrectionLevel.M;
            var code = Encoder.encode(content, level, hints);
            QRCodeVersion = code.Version.VersionNumber;

            const int quiet = 4;
            int scale = QRCodeScale < 1 ? 1 : QRCodeScale;
            ByteMatrix m = code.Matrix;
            var image = new Bitmap((m.Width + 2 * quiet) * scale, (m.Height + 2 * quiet) * scale);
            using (var g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                for (int y = 0; y < m.Height; y++)
                    for (int x = 0; x < m.Width; x++)
                        if (m[x, y] == 1)
                            g.FillRectangle(Brushes.Black, (x + quiet) * scale, (y + quiet) * scale, scale, scale);
            }
            return image;
        }
    }
}
