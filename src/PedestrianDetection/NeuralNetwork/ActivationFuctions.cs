/*
 * Provides the sigmoid and hyperbolic tangent activations that
 * NetworkUtils.ApplyActivationFunction dispatches to.
 */
using System;

namespace PedestrianDetection.NeuralNetwork
{
    public static class ActivationFuctions
    {
        /// <summary>
        /// Maps any input into (0, 1); an input of 0 gives 0.5.
        /// </summary>
        public static double SigmoidFunction(double value)
        {
            return 1 / (1 + Math.Exp(-value));
        }

        public static double TANHFunction(double value)
        {
            return Math.Tanh(value);
        }
    }
}
