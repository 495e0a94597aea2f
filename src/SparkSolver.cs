/*
 * Builds one spark finder per front nominal, 5000, 2000 and 1000, each bound to the matching
 * analyser exposed by the given BnkCropper.
 */
using OpenCVForUnity;
using PedestrianDetection;
using UnityEngine;
using UnityEngine.Assertions;

public class SparkSolver
{
    public Front5000Spark Front5000Spark;
    public Front2000Spark Front2000Spark;
    public Front1000Spark Front1000Spark;
    public SparkSolver(BnkCropper bnkCropper)
    {
        this.Front5000Spark = new Front5000Spark(bnkCropper.Bnk5000_2010_Front);
        this.Front2000Spark = new Front2000Spark(bnkCropper.Bnk2000Front);
        this.Front1000Spark = new Front1000Spark(bnkCropper.Bnk1000Front);
    }
}
