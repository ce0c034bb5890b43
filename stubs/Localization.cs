// Stand-in for Unity's Localization package (UnityEngine.Localization): the localized string
// reference that tasks carry.
using System;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
    }
}
