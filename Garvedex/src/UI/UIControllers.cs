using UnityEngine;

namespace Garvedex.ButtonPrompts
{
    /// <summary>
    /// Spawns the screen-space button prompts, unless spawning is disabled.
    /// </summary>
    public class ButtonPromptUIController : MonoBehaviour
    {
        public static bool DisableSpawning;
    }

    /// <summary>
    /// Shows the prompts that float over objects in the world, unless disabled.
    /// </summary>
    public class WorldSpacePromptController : MonoBehaviour
    {
        public static bool Disabled;
    }
}

namespace Garvedex
{
    /// <summary>
    /// Owns the consume-progress rings; while disabled every ring is hidden.
    /// </summary>
    public class ConsumeProgressUIController : MonoBehaviour
    {
        public static void SetDisabled(bool disabled)
        {
            foreach (ConsumeProgressUI ui in FindObjectsOfType<ConsumeProgressUI>(true))
            {
                ui.gameObject.SetActive(!disabled);
            }
        }
    }

    /// <summary>
    /// The root of the task list; while disabled its content is hidden.
    /// </summary>
    public class TaskUIRoot : SingletonBehaviour<TaskUIRoot>
    {
        private bool _disabled;

        public bool Disabled
        {
            get => _disabled;
            set
            {
                _disabled = value;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(!value);
                }
            }
        }
    }

    public class SelectModeUI : MonoBehaviour
    {
    }

    public class SelectModeSounds : MonoBehaviour
    {
    }
}

namespace Garvedex.Painting
{
    /// <summary>
    /// Quality of the paintable surfaces, set for the whole game.
    /// </summary>
    public static class PaintableQuality
    {
        public const string BicubicSamplingKeyword = "Bicubic_Sampling";

        public enum QualityLevel
        {
            Low,
            Medium,
            High
        }

        public static QualityLevel Quality { get; private set; } = QualityLevel.High;

        public static void UpdateQualitySettings(QualityLevel quality)
        {
            Quality = quality;
        }

        public static void SetBicubicSampling(bool enabled)
        {
            if (enabled)
            {
                Shader.EnableKeyword(BicubicSamplingKeyword);
            }
            else
            {
                Shader.DisableKeyword(BicubicSamplingKeyword);
            }
        }
    }
}
