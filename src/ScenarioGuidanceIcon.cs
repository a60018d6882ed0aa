/*
 * Declares an empty MonoBehaviour type with no fields or behavior of its own.
 */
using UnityEngine;

public class ScenarioGuidanceIcon : MonoBehaviour
{
}
