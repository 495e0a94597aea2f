using System.Collections.Generic;

namespace PedestrianDetection.NeuralNetwork
{
    /// <summary>
    /// One neuron: the weighted sum of its inputs plus MoveValue, passed through its activation
    /// function.
    /// </summary>
    public class Neiron
    {
        public List<double> InputWeights;
        public double MoveValue;
        public ActivationFuction ActivationFuction;

        public Neiron(List<double> inputWeights, double moveValue, ActivationFuction activationFuction)
        {
            InputWeights = inputWeights;
            MoveValue = moveValue;
            ActivationFuction = activationFuction;
        }

        /// <summary>
        /// Leaves InputWeights null and MoveValue at 0 until NeuralNetwork.InitWeights fills them.
        /// </summary>
        public Neiron(ActivationFuction activationFuction)
        {
            ActivationFuction = activationFuction;
        }

        /// <summary>
        /// Iterates over InputWeights, so inputValues must be at least as long; extra inputs are
        /// ignored. For example, weights [0.5, -1], MoveValue 0.2 and inputs [2, 1] give 0.2 + 1 -
        /// 1 = 0.2 before activation.
        /// </summary>
        public double CalcValue(List<double> inputValues)
        {
            double sum = MoveValue;
            for (int i = 0; i < InputWeights.Count; i++)
            {
                sum += InputWeights[i]*inputValues[i];
            }
            return NetworkUtils.ApplyActivationFunction(ActivationFuction, sum);
        }
    }
}
