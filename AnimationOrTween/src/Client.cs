using UnityEngine;

/// <summary>
/// Static settings read anywhere. Debug mode is off by default.
/// </summary>
public static class Client
{
    public static string versionName = "1.0.0";                                 // Client Version Name
    public static bool debug = false;                                           // Client Debug Mode
}
