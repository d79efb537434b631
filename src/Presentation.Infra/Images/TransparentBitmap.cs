using System.Drawing;

namespace Presentation.Infra.Images
{
    /// <summary>
    /// Imagem totalmente transparente para células de imagem sem alerta
    /// </summary>
    public static class TransparentBitmap
    {
        public static Bitmap Bitmap { get; } = new Bitmap(16, 16);
    }
}
