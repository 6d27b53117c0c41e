/*
 * Empty ScriptableObject base class that DebugSettingsSetup derives from.
 */
using UnityEngine;

public class RaldeTra : ScriptableObject
{
}
