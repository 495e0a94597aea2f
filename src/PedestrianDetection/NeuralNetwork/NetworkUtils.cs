/*
 * Helpers shared by NeuralNetwork: parsing a whitespace-separated vector, scaling each input by
 * its own LinearScaleFunction, dispatching an activation enum to its function, and deserializing
 * the network XML into NeuroNetwork.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Utils;
using PedestrianDetection.NeuralNetwork.XmlStructure;
using Random = System.Random;

namespace PedestrianDetection.NeuralNetwork
{
    public static class NetworkUtils
    {
        /// <summary>
        /// Tabs become spaces and empty pieces are dropped, so "1\t\t2" becomes "1  2", which
        /// splits into "1", "" and "2" and keeps "1" and "2". Any exception, including a null
        /// input, yields null rather than a partial list.
        /// </summary>
        public static List<double> ParseVector(string vector)
        {
            try
            {
                vector = vector.Replace("\t", " ");
                var vList = vector.Split(' ').ToList();
                vList = vList.Where(item => item.Trim().Length > 0).ToList();
                var dList = vList.Select(StringUtils.ConvertStringToDouble).ToList();

                return dList;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Pairs values with scaleFunctions by index, so scaleFunctions must be at least as long as
        /// values, or indexing throws.
        /// </summary>
        public static List<double> ScaleInputVactor(List<double> values, List<LinearScaleFunction> scaleFunctions)
        {
            List<double> retList = new List<double>();

            for (int i = 0; i < values.Count; i++)
            {
                retList.Add(scaleFunctions[i].ScaleInputValue(values[i]));
            }

            return retList;
        }

        public static double ApplyActivationFunction(ActivationFuction function, double value)
        {
            switch (function)
            {
                case ActivationFuction.Sigmoid:
                    return ActivationFuctions.SigmoidFunction(value);
                case ActivationFuction.ActivationTANH:
                    return ActivationFuctions.TANHFunction(value);
                // ActivationFuction.Null, which FuncAct returns for an unrecognised Type, lands
                // here, so a bad type fails when the network is evaluated, not when it is loaded.
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Reads the file text through AssetPath.GetFileText and deserializes it with the
        /// XmlSerializer attributes declared on NeuroNetwork.
        /// </summary>
        public static NeuroNetwork ParseNeuroProject(string fileName)
        {
            System.Xml.Serialization.XmlSerializer serializer = new
                System.Xml.Serialization.XmlSerializer(typeof(NeuroNetwork));

            var file = AssetPath.GetFileText(fileName);
            TextReader reader = new StringReader(file);
            var resObj = (NeuroNetwork)serializer.Deserialize(reader);
            reader.Close();

            return resObj;
        }
    }
}
