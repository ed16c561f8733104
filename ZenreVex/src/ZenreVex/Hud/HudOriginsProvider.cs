/*
 * Places a seat's HUD origin on an ellipse and returns it as fractions of the table's width and
 * height.
 */
namespace ZenreVex.Hud
{
    using System;
    using System.Windows;

        public class HudOriginsProvider
        {
            public static Point GetOrigin(int seatNmb, int tableSize)
            {
                // This is integer division: size 6 gives 60-degree steps, so seat 3 sits at 120.
                Func<int, int, double> calcAngle = (seat, size) => 360 / size * (seat - 1);
                if (seatNmb == 0)
                    return new Point(0.607940446650124, 0.051457975986277875);

            var a = new Point();
            const double coeff2 = 0.68;

            double a1 = 1;
            const double coeff = 0.68;

            double e = Math.Sqrt(1 - Math.Pow(coeff / a1, 2));
            double deg = 90 - calcAngle(seatNmb, tableSize);
                double cos = Math.Cos(6.28 * deg / 360);
                double sin = Math.Sin(6.28 * deg / 360);

                double r = coeff2 / Math.Sqrt(1 - Math.Pow(e, 2) * (Math.Pow(cos, 2)));

                a.X = ((r * cos + a1) / 2) * 0.9;
                // Seat 1 has angle 90, so r≈0.68, cos≈0 and sin≈1, which gives X≈0.45 and Y≈0, the
                // top centre.
                a.Y = (1 - ((r * sin + coeff2) / 2) * (a1 / coeff2)) * 0.8;

                return a;
            }
        }
    }
