/*
 * Checks how shapes answer hit tests and how animations rotate, grow and sway them relative to
 * their base geometry, with times given as ticks after a fixed start, T0.
 */
using BrivaRix.Eyetracking.GCAF.Model;
using BrivaRix.Geometry;
using Xunit;

namespace GCAF.Tests
{
    public class KształtTests
    {
        private static readonly long T0 = 1000000000;

        /// <summary>
        /// Turns a millisecond offset into ticks after T0, the moment each animation is reset to.
        /// </summary>
        private static long Po(int milisekundy)
        {
            return T0 + Stałe.Milisekundy2Ticks(milisekundy);
        }

        private static KształtProstokąta Prostokąt(int szerokość, int wysokość)
        {
            return new KształtProstokąta(PointW.FromPoint(new Point(100, 100)), SizeW.FromSize(new Size(szerokość, wysokość)));
        }

        [Fact]
        public void AnimationsTurnSwellAndSwayTheShape()
        {
            var obrót = new Animacja(TypAnimacji.ObrotyWPrawo, 90, 1000);
            obrót.Resetuj(T0);
            var prostokąt = Prostokąt(100, 20);
            // The 100 by 20 box spans 50 px either side of X 100, so (140,100) is inside. After a
            // 90 degree turn the box spans only 10 px horizontally and 50 px vertically.
            Assert.True(prostokąt.CzyPunktJestWewnątrz(new Point(140, 100)));
            prostokąt.Animuj(obrót, Po(1000));
            Assert.Equal(90, prostokąt.Kąt, 6);
            Assert.False(prostokąt.CzyPunktJestWewnątrz(new Point(140, 100)));
            Assert.True(prostokąt.CzyPunktJestWewnątrz(new Point(100, 140)));

            var wLewo = new Animacja(TypAnimacji.ObrotyWLewo, 90, 1000);
            wLewo.Resetuj(T0);
            prostokąt.Animuj(wLewo, Po(1000));
            // A left turn of 90 is reported as 270 and starts from the base shape, not from the
            // earlier 90.
            Assert.Equal(270, prostokąt.Kąt, 6);

            var powiększanie = new Animacja(TypAnimacji.Powiększanie, 10, 1000);
            powiększanie.Resetuj(T0);
            prostokąt.Animuj(powiększanie, Po(250));
            // Each animation is applied to the base shape. At a quarter of the 1000 ms period the
            // swell adds its full 10 to both sides, and the angle is back to 0.
            Assert.Equal(new Size(110, 30), prostokąt.Rozmiar);
            Assert.Equal(0, prostokąt.Kąt);

            var kołysanie = new Animacja(TypAnimacji.KołyskanieWPionie, 10, 1000);
            kołysanie.Resetuj(T0);
            prostokąt.Animuj(kołysanie, Po(750));
            // At three quarters of the period the sway reaches 10 px upward: 100 - 10 = 90.
            Assert.Equal(new Point(100, 90), prostokąt.Środek);

            // A shape that does not take part in animation, or no animation, leaves the base shape.
            prostokąt.CzyPodlegaAnimacji = false;
            prostokąt.Animuj(kołysanie, Po(250));
            Assert.Equal(new Point(100, 100), prostokąt.Środek);
            Assert.Equal(new Size(100, 20), prostokąt.Rozmiar);
        }

        [Fact]
        public void EllipseLeavesOutTheCornersOfItsBox()
        {
            var elipsa = new KształtElipsy(PointW.FromPoint(new Point(100, 100)), SizeW.FromSize(new Size(100, 50)));
            Assert.True(elipsa.CzyPunktJestWewnątrz(new Point(149, 100)));
            Assert.True(elipsa.CzyPunktJestWewnątrz(new Point(100, 124)));
            // (145,120) lies inside the box, but (45/50)^2 + (20/25)^2 = 1.45, which is over 1,
            // puts it outside the ellipse.
            Assert.False(elipsa.CzyPunktJestWewnątrz(new Point(145, 120)));
            Assert.Equal(new System.Drawing.Rectangle(50, 75, 100, 50), elipsa.Obramowanie);
        }
    }
}
