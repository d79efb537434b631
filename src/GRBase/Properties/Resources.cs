using System.Drawing;

namespace GRBase.Properties
{
    /// <summary>
    /// Imagens do framework
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Marcador de alerta das linhas das grades (imagem em branco de 16x16)
        /// </summary>
        public static Bitmap alert_circle_outline { get; } = new Bitmap(16, 16);
    }
}
