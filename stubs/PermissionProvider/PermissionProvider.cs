// Stand-in for the Android runtime-permission plug-in: no device asks the user, so it answers
// each request with the state the host's part sets (Answer names a member of the caller's enum).
using System;
using UnityEngine;

public class PermissionProvider : MonoBehaviour
{
    public string Answer = "Accepted";

    public void VerifyPermission<T>(Action<T> resultAction, string[] permissions) where T : struct, Enum =>
        resultAction((T)Enum.Parse(typeof(T), Answer));
}
