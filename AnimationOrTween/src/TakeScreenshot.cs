/*
 * Empty component, listed under Miscellaneous in the Add Component menu.
 */
using UnityEngine;

[AddComponentMenu("Miscellaneous/TakeScreenshot")]
public class TakeScreenshot : MonoBehaviour
{
   
}
