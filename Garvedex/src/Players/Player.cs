using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// One player's character: its index, camera, input and the parts that dress and age it.
    /// </summary>
    public class Player : MonoBehaviour
    {
        public int Index { get; private set; }
        public PlayerInput Input { get; private set; }

        public Camera Cam => GetComponentInChildren<Camera>(true);
        public GarvedexAgeing GarvedexAgeing => GetComponent<GarvedexAgeing>();
        public WearablesController WearablesController => GetComponent<WearablesController>();
        public GarvedexSkinTone GarvedexSkinTone => GetComponent<GarvedexSkinTone>();

        public void Setup(int index)
        {
            Index = index;
            Input = new PlayerInput(this);
        }

        private void Update()
        {
            Input?.Update();
        }
    }
}
