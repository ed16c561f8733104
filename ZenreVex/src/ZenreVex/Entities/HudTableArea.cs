/*
 * Describes a HUD rectangle on a table window. PrescaledArea minus the gaps on each side gives the
 * unscaled client area, and ScaleX/ScaleY resize the area about its own centre while the gaps
 * scale by the same factors. Every derived value is recomputed on each read from the five public
 * fields.
 */
using System.Windows;

namespace ZenreVex.Entities
{
    public class HudTableArea
    {
        public double PrescaledGapX;
        public double PrescaledGapY;
        public Rect PrescaledArea;
        public double ScaleX; //under this number we need to multiply gaps and area
        public double ScaleY; //under this number we need to multiply gaps and area
        public double ScaledGapX => PrescaledGapX * ScaleX;
        public double ScaledGapY => PrescaledGapY * ScaleY;
        public Size PrescaledClientAreaSize => new Size(PrescaledClientArea.Width, PrescaledClientArea.Height);
        public Size PrescaledtAreaSize => new Size(PrescaledArea.Width, PrescaledArea.Height);
        public Size ScaledClientArea => new Size(Area.Width - (2 * ScaledGapX), Area.Height - (2 * ScaledGapY));

        public Rect PrescaledClientArea => new Rect(
            PrescaledArea.Left + PrescaledGapX,
            PrescaledArea.Top + PrescaledGapY,
            PrescaledArea.Width - (2 * PrescaledGapX),
            PrescaledArea.Height - (2 * PrescaledGapY));

        /// <summary>
        /// Keeps the centre fixed: width 200 at ScaleX 0.5 gives width 100, with Left moved right
        /// by (1 - 0.5) * 200 / 2 = 50.
        /// </summary>
        public Rect Area => new Rect(
            PrescaledArea.Left + ((1 - ScaleX) * PrescaledArea.Width / 2),
            PrescaledArea.Top + ((1 - ScaleY) * PrescaledArea.Height / 2),
            PrescaledArea.Width * ScaleX,
            PrescaledArea.Height * ScaleY);

        public override string ToString()
        {
            return string.Format(" PrescaledArea = {0};ScaledArea={1};", PrescaledArea, Area);
        }
    }
}
