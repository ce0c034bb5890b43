/*
 * Developer console commands, exposed under the "ui." prefix, that read and toggle on-screen UI
 * layers: button prompts, task UI, select-mode visuals and sounds, and narrator subtitles. Getters
 * read the static flags or singleton state of each UI controller and format the result through a
 * shared pooled StringBuilder. Setters write those flags back and return an empty string.
 * DisableAll and EnableAll run each setter in turn.
 */
using System;
using Garvedex.ButtonPrompts;
using QFSW.QC;
using QFSW.QC.Actions;
using QFSW.QC.Pooling;
using UnityEngine;

namespace Garvedex.DeveloperConsole.Commands 
{
    [CommandPrefix("ui.")]
    public static class UICommands 
    {
        [Command]
        public static string GetButtonPromptsEnabled()
        {
            // Starts from None and adds a flag for each prompt layer that is not disabled, so both
            // on formats as "All" and both off as "None".
            ButtonPromptVisibility visibility = ButtonPromptVisibility.None;

            if (!ButtonPromptUIController.DisableSpawning) 
            {
                visibility |= ButtonPromptVisibility.ScreenSpace;
            }

            if (!WorldSpacePromptController.Disabled) 
            {
                visibility |= ButtonPromptVisibility.WorldSpace;
            }

            var builder = _BuilderPool.GetStringBuilder();
            builder.AppendFormat("{0}", visibility);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetButtonPromptsEnabled(ButtonPromptVisibility visibility)
        {
            // Each controller stores a "disabled" flag, so a set visibility bit is inverted before
            // it is written.
            ButtonPromptUIController.DisableSpawning = !visibility.HasFlag(ButtonPromptVisibility.ScreenSpace);
            WorldSpacePromptController.Disabled = !visibility.HasFlag(ButtonPromptVisibility.WorldSpace);
            // The WorldSpace bit also drives the consume progress UI, so turning world-space
            // prompts off hides it too.
            ConsumeProgressUIController.SetDisabled(!visibility.HasFlag(ButtonPromptVisibility.WorldSpace));
            return String.Empty;
        }

        [Command]
        public static string GetTaskUIEnabled()
        {
            var builder = _BuilderPool.GetStringBuilder();
            // Inverted so the console reports "enabled" rather than the stored Disabled value.
            builder.AppendFormat("{0}", !TaskUIRoot.Instance.Disabled);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetTaskUIEnabled(bool enabled)
        {
            TaskUIRoot.Instance.Disabled = !enabled;
            return String.Empty;
        }

        [Command]
        public static string SetSelectModeEnabled(SelectModeVisibility visibility)
        {
            bool enabled = visibility == SelectModeVisibility.Enabled;

            // Passing true includes inactive objects, so UI that is hidden at call time is also
            // updated.
            foreach(SelectModeUI ui in UnityEngine.Object.FindObjectsOfType<SelectModeUI>(true))
            {
                ui.enabled = enabled;
            }

            // SoundOnly leaves sounds on while the UI is off; only Disabled silences them.
            bool soundEnabled = visibility != SelectModeVisibility.Disabled;

            foreach(SelectModeSounds sounds in UnityEngine.Object.FindObjectsOfType<SelectModeSounds>(true))
            {
                sounds.enabled = soundEnabled;
            }

            return String.Empty;
        }

        [Command]
        public static string GetSubtitlesEnabled()
        {
            var builder = _BuilderPool.GetStringBuilder();
            // activeSelf reports the subtitle object's own flag, even when a parent is inactive.
            builder.AppendFormat("{0}", Narrator.Instance.Subtitles.gameObject.activeSelf);
            return _BuilderPool.ReleaseAndToString(builder);
        }

        [Command]
        public static string SetSubtitlesEnabled(bool enabled)
        {
            Narrator.Instance.Subtitles.gameObject.SetActive(enabled);
            return String.Empty;
        }

        [Command]
        public static string DisableAll()
        {
            SetButtonPromptsEnabled(ButtonPromptVisibility.None);
            SetSelectModeEnabled(SelectModeVisibility.Disabled);
            SetTaskUIEnabled(false);
            SetSubtitlesEnabled(false);
            return String.Empty;
        }

        [Command]
        public static string EnableAll()
        {
            SetButtonPromptsEnabled(ButtonPromptVisibility.All);
            SetSelectModeEnabled(SelectModeVisibility.Enabled);
            SetTaskUIEnabled(true);
            SetSubtitlesEnabled(true);
            return String.Empty;
        }

        /// <summary>
        /// Shared by all getters; each builder is taken and then released in the same call.
        /// </summary>
        private static readonly ConcurrentStringBuilderPool _BuilderPool = new ConcurrentStringBuilderPool();

        [Flags]
        public enum ButtonPromptVisibility
        {
            None = 0,
            ScreenSpace = 1 << 0,
            WorldSpace = 1 << 1,
            All = ScreenSpace | WorldSpace
        }

        [Flags]
        public enum SelectModeVisibility
        {
            /// <summary>
            /// Disabled is zero, so it turns off both the select-mode UI and its sounds.
            /// </summary>
            Disabled = 0,
            SoundOnly = 1 << 0,
            Enabled = 1 << 1
        }
    }
}
