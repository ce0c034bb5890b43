/*
 * Drives the game's settings through text commands passed to Game.Run, which returns the command's
 * output as a string, then checks both that output and the engine state the setting should change:
 * audio instances, shader keywords, renderer features, camera data and UI objects. Each test
 * builds its own Game in a using declaration, so it is disposed when the test ends. Getters print
 * booleans as "True" or "False", and several setters print nothing.
 */
using System.Globalization;
using System.Linq;
using Garvedex.Core.Application;
using Garvedex.Painting;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace Garvedex.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void MusicCanBeSwitchedOff()
        {
            using var game = new Game();

            // Music starts enabled. Switching it off must leave no instance of the main music
            // event, and switching it back on must start exactly one.
            Assert.Equal("True", game.Run("music.GetMusicEnabled"));
            Assert.Equal("", game.Run("music.SetMusicEnabled false"));
            Assert.Equal("False", game.Run("music.GetMusicEnabled"));
            Assert.Empty(Game.Instances("event:/Music/Main"));
            game.Run("music.SetMusicEnabled true");
            Assert.Single(Game.Instances("event:/Music/Main"));
        }

        [Fact]
        public void NarratorsCanBeSwitchedOffOneByOne()
        {
            using var game = new Game();

            Assert.Equal("True", game.Run("narrator.GetTTSEnabled"));
            Assert.Equal("", game.Run("narrator.SetTTSEnabled false"));
            // The two narrator switches are independent: turning TTS off leaves the FMOD switch
            // on. Both getters are joined with a newline so that one assertion checks them
            // together.
            Assert.Equal("False\nTrue", game.Run("narrator.GetTTSEnabled") + "\n" + game.Run("narrator.GetFMODEnabled"));
            // With TTS off, narrating text does not count as narrating, yet the subtitles still
            // receive the text.
            Narrator.NarrateText("Hello there");
            Assert.False(Narrator.IsNarrating);
            Assert.Equal("Hello there", Narrator.Instance.Subtitles.CurrentText);

            game.Run("narrator.SetFMODEnabled false");
            Assert.Equal("False", game.Run("narrator.GetFMODEnabled"));
            // With both switches off, narrating by event path does not start narration either.
            Narrator.NarrateGuid("event:/Narration/Intro");
            Assert.False(Narrator.IsNarrating);
        }

        [Fact]
        public void PaintingQualityAndBicubicSampling()
        {
            using var game = new Game();

            game.Run("painting.SetQuality Low");
            Assert.Equal(PaintableQuality.QualityLevel.Low, PaintableQuality.Quality);
            game.Run("painting.SetBicubicSampling on");
            Assert.True(Shader.IsKeywordEnabled("Bicubic_Sampling"));
            game.Run("painting.SetBicubicSampling off");
            Assert.False(Shader.IsKeywordEnabled("Bicubic_Sampling"));
            // PaintableQuality.Quality is accessed through the type, so the test sets it back to
            // High instead of leaving Low behind.
            game.Run("painting.SetQuality High");
        }

        [Fact]
        public void RendererFeaturesAreReadAndSetByName()
        {
            using var game = new Game();

            // "?" lists the feature names, one per line. GetActive and SetActive both answer with
            // the feature's state line, the name may be given in quotes, and an unknown name such
            // as Bloom yields a message starting with "Error:".
            Assert.Equal("ScreenSpaceAmbientOcclusion\nDecals\nOutline", game.Run("renderer.GetActive ?"));
            Assert.Equal("RendererFeature \"Decals\" isActive: True", game.Run("renderer.GetActive Decals"));
            Assert.Equal("RendererFeature \"Decals\" isActive: False", game.Run("renderer.SetActive \"Decals\" false"));
            Assert.Equal("RendererFeature \"Decals\" isActive: False", game.Run("renderer.GetActive Decals"));
            Assert.StartsWith("Error:", game.Run("renderer.GetActive Bloom"));
        }

        [Fact]
        public void RecenteringLanguageAndAntialiasing()
        {
            using var game = new Game();
            // A level is loaded first because the camera check below expects exactly one player
            // object, and Single throws if there is none or more than one.
            game.Run("LoadLevel Lobby");

            game.Run("DisableRecenterGlobal true");
            Assert.True(App.Camera.DisableRecentering);
            // SetLanguage prints the language it actually applied, which can differ from the one
            // requested.
            Assert.Equal("de", game.Run("SetLanguage de"));
            Assert.Equal("de", game.Run("GetLanguage"));

            game.Run("antialiasing.SetAntiAliasingMode TemporalAntiAliasing");
            game.Run("antialiasing.SetSMAAQuality High");
            game.Run("antialiasing.SetTAAQuality VeryHigh");
            // The SMAA quality is stored and read back even while TAA is the active mode.
            Assert.Equal("TemporalAntiAliasing\nHigh\nVeryHigh",
                game.Run("antialiasing.GetAntiAliasingMode") + "\n" + game.Run("antialiasing.GetSMAAQuality") + "\n" + game.Run("antialiasing.GetTAAQuality"));
            UniversalAdditionalCameraData camera = App.Players.GetPlayerObjects().Single().Cam.GetComponent<UniversalAdditionalCameraData>();
            // The mode and TAA quality must reach the player camera's URP data, not only the
            // getters.
            Assert.Equal((AntialiasingMode.TemporalAntiAliasing, TemporalAAQuality.VeryHigh), (camera.antialiasing, camera.taaSettings.quality));
        }

        [Fact]
        public void AnUnknownLanguageFallsBackToThePlatformsOrTheFirst()
        {
            using var game = new Game();
            // Keeps the current UI culture so that the finally block can restore it even if an
            // assertion fails.
            CultureInfo culture = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                // The unknown code "xx" falls back to the language of the UI culture: "fr" from
                // fr-FR.
                Assert.Equal("fr", game.Run("SetLanguage xx"));
                AppConfig config = App.AppConfig;
                config.ExcludeLanguages = new[] { "fr", "de" };
                // The changed config is written back through reflection on App's AppConfig
                // property.
                typeof(App).GetProperty(nameof(App.AppConfig)).SetValue(null, config);
                // Both the requested language and the platform language are excluded, so the
                // result is "en".
                Assert.Equal("en", game.Run("SetLanguage de"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void ShadowQualityFoldsIntoThePipelineSwitchesAndBack()
        {
            using var game = new Game();
            var asset = UniversalRenderPipeline.asset;

            // The default reported quality is "medium".
            Assert.Equal("medium", game.Run("shadows.GetShadowQuality"));
            game.Run("shadows.SetShadowQuality high");
            Assert.Equal("high", game.Run("shadows.GetShadowQuality"));
            game.Run("shadows.SetShadowQuality hard");
            // "hard" turns main-light shadows on and soft shadows off on the pipeline asset.
            Assert.Equal((true, false), (asset.supportsMainLightShadows, asset.supportsSoftShadows));
            Assert.Equal("hard", game.Run("shadows.GetShadowQuality"));
            game.Run("shadows.SetShadowQuality off");
            Assert.Equal("off", game.Run("shadows.GetShadowQuality"));
            game.Run("shadows.SetShadowQuality low");
            Assert.Equal("low", game.Run("shadows.GetShadowQuality"));
            game.Run("shadows.SetShadowQuality off");
            game.Run("shadows.SetShadowQuality hard");
            // Soft shadows are switched back on directly on the asset. After that the getter
            // reports "low", so it derives the quality from the asset's switches rather than from
            // the last command.
            asset.GetType().GetProperty("supportsSoftShadows").SetValue(asset, true);
            Assert.Equal("low", game.Run("shadows.GetShadowQuality"));
        }

        [Fact]
        public void UICommandsHideAndShowWhatTheyName()
        {
            using var game = new Game();
            // Button prompts take a mode name (All, ScreenSpace, None) rather than a boolean.
            Assert.Equal("All", game.Run("ui.GetButtonPromptsEnabled"));
            game.Run("ui.SetButtonPromptsEnabled ScreenSpace");
            Assert.Equal("ScreenSpace", game.Run("ui.GetButtonPromptsEnabled"));
            game.Run("ui.SetTaskUIEnabled false");
            Assert.Equal("False", game.Run("ui.GetTaskUIEnabled"));
            // Hiding the task UI deactivates the first child of TaskUIRoot, not the root itself.
            Assert.False(TaskUIRoot.Instance.transform.GetChild(0).gameObject.activeSelf);
            game.Run("ui.SetSubtitlesEnabled false");
            Assert.Equal("False", game.Run("ui.GetSubtitlesEnabled"));

            game.Run("ui.EnableAll");
            // EnableAll and DisableAll set all three UI settings at once, with button prompts
            // becoming All or None.
            Assert.Equal("All\nTrue\nTrue", game.Run("ui.GetButtonPromptsEnabled") + "\n" + game.Run("ui.GetTaskUIEnabled") + "\n" + game.Run("ui.GetSubtitlesEnabled"));
            game.Run("ui.DisableAll");
            Assert.Equal("None\nFalse\nFalse", game.Run("ui.GetButtonPromptsEnabled") + "\n" + game.Run("ui.GetTaskUIEnabled") + "\n" + game.Run("ui.GetSubtitlesEnabled"));
            // Leaves the UI fully enabled at the end.
            game.Run("ui.EnableAll");
        }

        [Theory]
        [InlineData("Disabled", false, false)]
        [InlineData("SoundOnly", false, true)]
        [InlineData("Enabled", true, true)]
        public void SelectModeVisibilityValues(string visibility, bool ui, bool sounds)
        {
            using var game = new Game();

            game.Run("ui.SetSelectModeEnabled " + visibility);

            // Passing true to FindObjectOfType also finds inactive objects, so the components are
            // found whatever their GameObject's state. Only the components' enabled flags are
            // compared.
            Assert.Equal((ui, sounds), (Object.FindObjectOfType<SelectModeUI>(true).enabled, Object.FindObjectOfType<SelectModeSounds>(true).enabled));
        }
    }
}
