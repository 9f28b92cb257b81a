/*
 * Tests the biquad grid in both directions: entered parameters become five coefficients through
 * GetBqFactors, and SetBqFactors turns coefficients back into parameters of the selected type.
 * Grid and Shown write and read the parameter rows, which start at row 2 of column 1. Gain
 * evaluates a set of coefficients at one frequency, so a test can check what a filter built from
 * them would do.
 */
using System;
using Xunit;

namespace LorriLix.Tests
{
    /// <summary>
    /// The biquad grid as FormServoTuning uses it: parameters entered become coefficients in
    /// GetBqFactors, and SetBqFactors shows coefficients as the parameters of the selected type.
    /// </summary>
    public class BiquadTests
    {
        private static Biquad Grid(string type, params string[] parameters)
        {
            // SetBqType comes first because it sets the row count, as the 4 rows of a Low-Pass
            // grid show, and the parameter rows must exist before they are filled.
            Biquad grid = new Biquad();
            grid.SetBqType(type);
            for (int i = 0; i < parameters.Length; i++)
                grid[1, 2 + i].Value = parameters[i];
            return grid;
        }

        private static string[] Shown(Biquad grid)
        {
            // Rows 0 and 1 hold no parameters, so a 4-row Low-Pass grid yields two strings.
            string[] shown = new string[grid.RowCount - 2];
            for (int i = 0; i < shown.Length; i++)
                shown[i] = (string)grid[1, 2 + i].Value;
            return shown;
        }

        /// <summary>
        /// Coefficients go to vals[2..6] and vals[0..1] stay zero; a fresh grid of the same type
        /// must then show the inputs unchanged, so each input is written in the precision the grid
        /// displays it with.
        /// </summary>
        [Theory]
        [InlineData("Low-Pass", new[] { "100.0", "0.700" })]
        [InlineData("Notch", new[] { "200.0", "50.0", "0.10" })]
        [InlineData("Full Biquad", new[] { "100.0", "0.500", "200.0", "0.300" })]
        [InlineData("Native", new[] { "-1.5", "0.6", "0.025", "0.05", "0.025" })]
        public void CoefficientsShowTheParametersTheyWereMadeFrom(string type, string[] parameters)
        {
            Biquad grid = Grid(type, parameters);
            float[] vals = new float[7];

            grid.GetBqFactors(ref vals, 2, 1);
            Biquad shown = Grid(type);
            shown.SetBqFactors(vals, 2, 1, true);

            Assert.Equal(parameters, Shown(shown));
            Assert.True(shown.GetEnable());
        }

        /// <summary>
        /// The gain of the coefficients a1, a2, b0, b1, b2 at vals[index..] at the frequency that
        /// the bilinear transform maps a design frequency of f Hz to, the period in ms.
        /// </summary>
        internal static double Gain(float[] vals, int index, double f, double periodMs)
        {
            // Bilinear-transform prewarp, tan(w/2) = pi·f·T: f = 200 Hz at T = 1 ms gives w =
            // 2·atan(0.628), about 1.12 rad.
            double w = 2 * Math.Atan(Math.PI * f * periodMs * 1e-3);
            // vals holds a1, a2, b0, b1, b2 in that order; numerator and denominator are evaluated
            // on the unit circle, and taking the conjugate point gives the same magnitude.
            double nr = vals[index + 2] + vals[index + 3] * Math.Cos(w) + vals[index + 4] * Math.Cos(2 * w);
            double ni = vals[index + 3] * Math.Sin(w) + vals[index + 4] * Math.Sin(2 * w);
            double dr = 1 + vals[index] * Math.Cos(w) + vals[index + 1] * Math.Cos(2 * w);
            double di = vals[index] * Math.Sin(w) + vals[index + 1] * Math.Sin(2 * w);
            return Math.Sqrt((nr * nr + ni * ni) / (dr * dr + di * di));
        }

        [Fact]
        public void NotchGainAtItsResonanceIsTheAttenuation()
        {
            float[] vals = new float[5];

            // The third Notch parameter is the gain at the notch frequency, so 0.1 must come back
            // within about ±1%.
            Grid("Notch", "200", "50", "0.1").GetBqFactors(ref vals, 0, 1);

            Assert.InRange(Gain(vals, 0, 200, 1), 0.099, 0.101);
        }

        [Fact]
        public void CoefficientsOfAnotherTypeShowQuestionMarks()
        {
            float[] vals = new float[5];
            Grid("Notch", "200", "50", "0.1").GetBqFactors(ref vals, 0, 1);
            Biquad grid = Grid("Low-Pass");

            // Notch coefficients cannot be expressed as a Low-Pass, so each parameter shows
            // "?????".
            grid.SetBqFactors(vals, 0, 1, false);

            Assert.Equal(new[] { "?????", "?????" }, Shown(grid));
        }

        [Fact]
        public void CoefficientsWithoutUnitDcGainAreMarked()
        {
            float[] vals = new float[5];
            Grid("Low-Pass", "100", "0.7").GetBqFactors(ref vals, 0, 1);
            // Doubling b0, b1 and b2 doubles the DC gain (b0+b1+b2)/(1+a1+a2) from 1 to 2; each
            // parameter is still shown, but followed by "??".
            for (int i = 2; i < 5; i++)
                vals[i] *= 2;
            Biquad grid = Grid("Low-Pass");

            grid.SetBqFactors(vals, 0, 1, false);

            Assert.All(Shown(grid), s => Assert.Matches(@"^[0-9.]+\?\?$", s));
        }

        [Fact]
        public void ParameterThatDoesNotParseLeavesTheCoefficients()
        {
            float[] vals = { 1, 2, 3, 4, 5 };

            // "x" in the third parameter does not parse, so no coefficient may be written, not
            // even from the two that parsed.
            Grid("Full Biquad", "100", "0.5", "x", "0.3").GetBqFactors(ref vals, 0, 1);

            Assert.Equal(new float[] { 1, 2, 3, 4, 5 }, vals);
        }

        [Fact]
        public void UnknownTypeFallsBackToLowPass()
        {
            // "Disable" is not a design type, so the grid falls back to Low-Pass, with its label
            // in row 2 and four rows.
            Biquad grid = Grid("Disable");

            Assert.Equal("Low-Pass", grid.GetBqType());
            Assert.Equal("Bandwidth (Hz)", grid[0, 2].Value);
            Assert.Equal(4, grid.RowCount);
        }
    }
}
