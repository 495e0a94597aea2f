/*
 * Creates three objects in InitBnkCropper and forwards DisposeMats to each of them; only
 * Bnk5000Front gets a cascade folder, and InitBnkCropper must run before DisposeMats, which calls
 * into all three fields.
 */
using OpenCVForUnity;
using UnityEngine;

public class BnkCropper
{
    public PedestrianDetection.Bnk5000Front Bnk5000_2010_Front;
    public PedestrianDetection.Bnk2000Front Bnk2000Front;
    public PedestrianDetection.Bnk1000Front Bnk1000Front;

    public void InitBnkCropper()
    {
        Bnk5000_2010_Front = new PedestrianDetection.Bnk5000Front("SignCheck/Cascades/5000Front10");
        Bnk2000Front = new PedestrianDetection.Bnk2000Front();
        Bnk1000Front = new PedestrianDetection.Bnk1000Front();
    }
    internal void DisposeMats()
    {
        Bnk5000_2010_Front.DisposeMats();
        Bnk2000Front.DisposeMats();
        Bnk1000Front.DisposeMats();
    }
}
