/*
 * Describes one sign with a 64-bit Id and Type, a SignType, float X and Y, and two GameObject
 * references.
 */
using Assets.Scripts;
using System;
using UnityEngine;

namespace Assets.Scripts.Db
{
    public struct Sign
    {
        public Int64 Id;
        public Int64 Type;
        public SignType SignType;
        public float X;
        public float Y;
        public GameObject Button;
        public GameObject ButtonOnBanknote;
    }
}
