using PedestrianDetection.NeuralNetwork;

/// <summary>
/// The wave-atom networks, one for each note the sign check supports. As in PatternNetworks, each
/// network loads its file when the object is created.
/// </summary>
public class WaveAtomNetworks
{
    public NeuralNetwork Front5000_2010Network = new NeuralNetwork("SignCheck/WaveAtom/5000_2010_front_waveatom.nn");
    public NeuralNetwork Front2000Network = new NeuralNetwork("SignCheck/WaveAtom/2000_front_waveatom.nn");
    public NeuralNetwork Front1000Network = new NeuralNetwork("SignCheck/WaveAtom/1000_front_waveatom.nn");
}
