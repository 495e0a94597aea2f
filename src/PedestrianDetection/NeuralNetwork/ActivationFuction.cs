/*
 * Enumerates activation functions: Null at zero, then Sigmoid and ActivationTANH.
 */
namespace PedestrianDetection.NeuralNetwork
{
    public enum ActivationFuction
    {
        Null,
        Sigmoid,
        ActivationTANH
    }
}
