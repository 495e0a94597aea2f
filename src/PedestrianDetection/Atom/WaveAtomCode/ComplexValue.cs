/*
 * A complex number with double fields, used for FFT results and transform coefficients; each
 * operation returns a new instance, and the product rule treats Complex as the imaginary part.
 */
namespace PedestrianDetection.Atom.WaveAtomCode
{
    public class ComplexValue
    {
        public double Real;
        public double Complex;

        public ComplexValue(float real, float complex)
        {
            Real = real;
            Complex = complex;
        }

        /// <summary>
        /// Both parts are rounded through float, so each value built here, including all operation
        /// results, carries only float precision.
        /// </summary>
        public ComplexValue(double real, double complex)
        {
            Real = (float) real;
            Complex = (float) complex;
        }

        public ComplexValue GetDivideValue(double divideCf)
        {
            return new ComplexValue(Real/(float)divideCf, Complex/(float)divideCf);
        }

        public ComplexValue GetMultValue(double multCf)
        {
            return new ComplexValue(Real * (float)multCf, Complex * (float)multCf);
        }

        /// <summary>
        /// Complex product (a + bi)(c + di) = (ac − bd) + (ad + bc)i; for example (1 + 2i)(3 + 4i)
        /// gives −5 + 10i.
        /// </summary>
        public ComplexValue GetMultValue(ComplexValue complexValue)
        {
            double a = Real;
            double b = Complex;
            var c = complexValue.Real;
            var d = complexValue.Complex;

            var newReal = (a*c - b*d);
            var img = (a*d + c*b);

            return new ComplexValue(newReal, img);
        }

        public ComplexValue GetConjValue()
        {
            return new ComplexValue(Real, -Complex);
        }

        internal ComplexValue GetAddValue(ComplexValue addValue)
        {
            return new ComplexValue(Real + addValue.Real, Complex + addValue.Complex);
        }
    }
}
