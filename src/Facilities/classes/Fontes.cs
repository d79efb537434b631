/*
 * Provides one shared bold Tahoma font at 8.25 points.
 */
using System.Drawing;

namespace Facilities.classes
{
    public static class Fontes
    {
        public static Font Bold { get; } = new Font("Tahoma", 8.25F, FontStyle.Bold);
    }
}
