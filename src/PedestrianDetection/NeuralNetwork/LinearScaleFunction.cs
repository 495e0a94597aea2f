/*
 * Holds a linear map, value * D - C for network inputs and its inverse (value + C) / D for the
 * output; for example, with D = 2 and C = 1, 3 maps to 5 and back to 3.
 */
namespace PedestrianDetection.NeuralNetwork
{
    public class LinearScaleFunction
    {
        public double C;
        public double D;

        public LinearScaleFunction(double c, double d)
        {
            C = c;
            D = d;
        }

        public LinearScaleFunction()
        {
        }

        public double ScaleInputValue(double value)
        {
            return value * D - C;
        }

        public double ScaleOutputValue(double value)
        {
            return (value + C) / D;
        }
    }
}
