/*
 * Holds three neural networks, each built from its own pattern file when a PatternNetworks is
 * created, one for each front banknote design: 5000, 2000 and 1000.
 */
using PedestrianDetection.NeuralNetwork;

public class PatternNetworks
{
    public NeuralNetwork Front5000Network = new NeuralNetwork("SignCheck/smallPatterns/5000_front_pattern2.nn");
    
    public NeuralNetwork Front2000Network = new NeuralNetwork("SignCheck/smallPatterns/2000_front_pattern_zoom.nn");
    public NeuralNetwork Front1000Network = new NeuralNetwork("SignCheck/smallPatterns/1000_front_pattern1.nn");
}
