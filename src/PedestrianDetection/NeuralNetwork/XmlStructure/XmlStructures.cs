/*
 * XmlSerializer classes that mirror the network file. The NeuroNetwork root holds Struct (named
 * Input and Output layers plus HiddenLayers), Scales (one ScVal per input plus an OutVal) and
 * TrainValues (the flat Val list of weights). Attributes are kept as strings and converted by
 * computed properties only when read, so a malformed number fails when NeuralNetwork reads it, not
 * during deserialization.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Assets.Utils;

namespace PedestrianDetection.NeuralNetwork.XmlStructure
{
    [Serializable]
    public class FuncAct
    {
        public FuncAct()
        {
        }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        /// <summary>
        /// Matches Type exactly; a null or unknown Type maps to ActivationFuction.Null.
        /// </summary>
        public ActivationFuction EnumActivationFuction
        {
            get
            {
                switch (Type)
                {
                    case "ActivationTANH":
                        return ActivationFuction.ActivationTANH;
                    case "ActivationSigmoid":
                        return ActivationFuction.Sigmoid;
                    default:
                        return ActivationFuction.Null;
                }
            }
        }
    }

    [Serializable]
    public class HiddenLayers
    {
        public HiddenLayers()
        {
        }

        /// <summary>
        /// Default activation for hidden layers whose Layer element has no FuncAct of its own.
        /// </summary>
        [XmlElement("FuncAct")]
        public FuncAct FuncAct { get; set; }

        /// <summary>
        /// Order of these Layer elements sets the order of the hidden layers in the network.
        /// </summary>
        [XmlElement("Layer")]
        public List<Layer> Layers { get; set; }
    }

    [Serializable]
    public class Layer
    {
        public Layer()
        {
        }

        [XmlAttribute("Size")]
        public string Size { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlElement("FuncAct")]
        public FuncAct FuncAct { get; set; }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a missing Size, giving an empty layer, and throws
        /// FormatException for non-numeric text.
        /// </summary>
        public int SizeValue
        {
            get { return Convert.ToInt32(Size); }
        }
    }

    [Serializable]
    [XmlRoot("NeuroNetwork")]
    public class NeuroNetwork
    {
        public NeuroNetwork()
        {
        }

        [XmlElement("Struct")]
        public Struct Struct { get; set; }

        [XmlElement("Scales")]
        public Scales Scales { get; set; }

        [XmlElement("TrainValues")]
        public TrainValues TrainValues { get; set; }
    }

    [Serializable]
    public class OutVal
    {
        public OutVal()
        {
        }

        [XmlAttribute("C")]
        public string C { get; set; }

        [XmlAttribute("D")]
        public string D { get; set; }

        public double CValue
        {
            get { return StringUtils.ConvertStringToDouble(C); }
        }

        public double DValue
        {
            get { return StringUtils.ConvertStringToDouble(D); }
        }
    }

    [Serializable]
    public class Scales
    {
        public Scales()
        {
        }

        [XmlAttribute("Start")]
        public string Start { get; set; }

        [XmlAttribute("End")]
        public string End { get; set; }

        /// <summary>
        /// The nth ScVal scales the nth input value, so there should be at least as many as the
        /// input layer size.
        /// </summary>
        [XmlElement("ScVal")]
        public List<ScVal> ScValItems { get; set; }

        [XmlElement("OutVal")]
        public OutVal OutVal { get; set; }
    }

    [Serializable]
    public class ScVal
    {
        public ScVal()
        {
        }

        [XmlAttribute("C")]
        public string C { get; set; }

        [XmlAttribute("D")]
        public string D { get; set; }

        public double CValue
        {
            get { return StringUtils.ConvertStringToDouble(C); }
        }

        public double DValue
        {
            get { return StringUtils.ConvertStringToDouble(D); }
        }
    }

    [Serializable]
    public class Struct
    {
        public Struct()
        {
        }

        /// <summary>
        /// Holds the layers that NeuralNetwork looks up by the names "Input" and "Output".
        /// </summary>
        [XmlElement("Layer")]
        public List<Layer> Layers { get; set; }

        [XmlElement("HiddenLayers")]
        public HiddenLayers HiddenLayers { get; set; }
    }

    [Serializable]
    public class TrainValues
    {
        public TrainValues()
        {
        }

        /// <summary>
        /// Read in element order to fill the network's weights; that order alone decides which
        /// neuron each value belongs to.
        /// </summary>
        [XmlElement("Val")]
        public List<Val> DataItems { get; set; }
    }

    [Serializable]
    public class Val
    {
        public Val()
        {
        }

        [XmlAttribute("i")]
        public string i { get; set; }

        [XmlAttribute("v")]
        public string v { get; set; }

        /// <summary>
        /// Converts the v attribute; the i attribute is not used by this conversion.
        /// </summary>
        public double DoubleValue
        {
            get { return StringUtils.ConvertStringToDouble(v); }
        }
    }
}
