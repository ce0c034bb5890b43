/*
 * Holds serialized inspector fields for narration data: two strings tagged with the Narration
 * attribute using different window types (HoloStorm and Text), a string-keyed dictionary of
 * Narration values and a single Narration, placed between two plain bool fields.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Garvedex
{
    public class NarrationsSystemTest : MonoBehaviour
    {
        [SerializeField]
        private bool _previousField;

        [SerializeField]
        [Narration(NarrationAttribute.NarrationWindowType.HoloStorm)]
        private string _narration;

        [SerializeField]
        [Narration(NarrationAttribute.NarrationWindowType.Text)]
        private string _narration2;

        [SerializeField]
        private SerializedDictionary<string, Narration> _narrationsDict;

        [SerializeField]
        private Narration _narrationStruct;
        

        [SerializeField]
        private bool _nextField;


        /// <summary>
        /// Writes the same string into both attributed fields.
        /// </summary>
        private void SetNarrationGuid(string guid)
        {
            _narration = guid;
            _narration2 = guid;
        }


        private void WarningDummy()
        {
            _previousField = _nextField;
        }
    }
}
