/*
 * Builds a feed-forward network from an XML description and evaluates it. The constructor parses
 * the file, creates the hidden and output layers, the input and output scales, and then assigns
 * weights from one flat list. GetResult scales the input vector, passes it through each layer in
 * order and unscales the first output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Utils;
using PedestrianDetection.NeuralNetwork.XmlStructure;
using Random = System.Random;

namespace PedestrianDetection.NeuralNetwork
{
    public class NeuralNetwork
    {
        public string XMLNetwokPath;
        public int InputLayerSize;
        /// <summary>
        /// Hidden layers in XML order, then the output layer last; the input layer has no neurons
        /// here, only InputLayerSize.
        /// </summary>
        public List<List<Neiron>> Network;
        public List<LinearScaleFunction> InputScales;
        public LinearScaleFunction OutputScale;
        /// <summary>
        /// Flat list of every weight and bias, in the order the XML Val elements appear.
        /// </summary>
        public List<double> Weights;

        public NeuralNetwork(string xmlPath)
        {
            XMLNetwokPath = xmlPath;
            InitNetwork();
        }

        /// <summary>
        /// Structure must be built before InitWeights, because InitWeights walks Network to decide
        /// how many values each neuron takes.
        /// </summary>
        public void InitNetwork()
        {
            var neuroNetwork = NetworkUtils.ParseNeuroProject(XMLNetwokPath);
            InitStucture(neuroNetwork);
            InitScales(neuroNetwork);
            InitWeights(neuroNetwork);
        }

        private void InitStucture(NeuroNetwork neuroNetwork)
        {
            var networkStruct = neuroNetwork.Struct;
            // FirstOrDefault returns null when no layer is named "Input", and the next line then
            // throws; the same applies to "Output" further down.
            var inputLayer = networkStruct.Layers.FirstOrDefault(item => item.Name == "Input");
            InputLayerSize = inputLayer.SizeValue;
            var outputLayer = networkStruct.Layers.FirstOrDefault(item => item.Name == "Output");

            Network = new List<List<Neiron>>();
            foreach (var hiddenLayer in networkStruct.HiddenLayers.Layers)
            {
                List<Neiron> hiden = new List<Neiron>();
                for (int i = 0; i < hiddenLayer.SizeValue; i++)
                {
                    // A hidden layer without its own activation function takes the one set on
                    // HiddenLayers.
                    hiden.Add(new Neiron((hiddenLayer.FuncAct ?? networkStruct.HiddenLayers.FuncAct).EnumActivationFuction));
                }
                Network.Add(hiden);
            }
            List<Neiron> output = new List<Neiron>();
            for (int i = 0; i < outputLayer.SizeValue; i++)
            {
                // Unlike hidden layers, the output layer has no fallback, so it needs its own
                // FuncAct element.
                output.Add(new Neiron(outputLayer.FuncAct.EnumActivationFuction));
            }
            Network.Add(output);
        }

        private void InitScales(NeuroNetwork neuroNetwork)
        {
            InputScales = new List<LinearScaleFunction>();
            foreach (var scVal in neuroNetwork.Scales.ScValItems)
            {
                InputScales.Add(new LinearScaleFunction(scVal.CValue, scVal.DValue));
            }

            OutputScale = new LinearScaleFunction(neuroNetwork.Scales.OutVal.CValue, neuroNetwork.Scales.OutVal.DValue);
        }

        /// <summary>
        /// Walks layers from the output back to the first hidden layer, giving each neuron one
        /// weight per neuron of the layer below and then one bias. With 3 inputs, one hidden layer
        /// of 2 and 1 output, the output neuron takes indices 0 and 1 plus bias 2, hidden neuron 0
        /// takes 3 to 5 plus bias 6, and hidden neuron 1 takes 7 to 9 plus bias 10, which is 11
        /// values in all. Fewer values throw; extra values are ignored.
        /// </summary>
        private void InitWeights(NeuroNetwork neuroNetwork)
        {
            Weights = neuroNetwork.TrainValues.DataItems.Select(item => item.DoubleValue).ToList();

            int upIterator = 0;

            //init layers down -> up 
            for (int indexTop = Network.Count - 1; indexTop >= 0; indexTop--)
            {
                var curLayer = Network[indexTop];
                // The first hidden layer reads from the input vector, so its fan-in is
                // InputLayerSize.
                int prevLayerSize = indexTop > 0 ? Network[indexTop - 1].Count : InputLayerSize;
                //init neirons in layer
                for (int i = 0; i < curLayer.Count; i++)
                {
                    var curNeiron = curLayer[i];
                    curNeiron.InputWeights = new List<double>();
                    //init neiron inpt dendrites
                    for (int j = 0; j < prevLayerSize; j++)
                    {
                        var curDend = Weights[upIterator];
                        upIterator++;
                        curNeiron.InputWeights.Add(curDend);
                    }

                    //init neiron Move Value
                    var moveVal = Weights[upIterator];
                    curNeiron.MoveValue = moveVal;
                    upIterator++;
                }
            }
        }

        /// <summary>
        /// Returns NaN for a null vector or one whose length differs from the input layer size.
        /// </summary>
        public double GetResult(List<double> vector)
        {
            //if vector is not correct return NaN
            if (vector == null || vector.Count != InputLayerSize)
                return double.NaN;

            //convert input signals to -- [-1;1]
            var scaledVector = NetworkUtils.ScaleInputVactor(vector, InputScales);

            //calc result of network
            List<double> layerInput = scaledVector;
            List<double> lastLayerResult = new List<double>();
            foreach (var nwLayer in Network)
            {
                // Each layer's outputs become the next layer's inputs, so a neuron's weight count
                // must match the size of the layer before it.
                lastLayerResult = nwLayer.Select(neiron => neiron.CalcValue(layerInput)).ToList();
                layerInput = lastLayerResult;
            }

            // Only the first output neuron is used; an empty output layer gives 0 to the output
            // scale.
            return OutputScale.ScaleOutputValue(lastLayerResult.FirstOrDefault());
        }
    }
}
