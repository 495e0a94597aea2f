/*
 * Stores a banknote type, set in the inspector, on a scene object.
 */
using UnityEngine;

using Assets.Scripts;
using Assets.Scripts.Db;

[System.Serializable]
public class CurrentBanknoteBehaviour : MonoBehaviour
{
    public Banknotes.BanknoteTypes BanknoteType;
}
