/*
 * Provides developer-console commands for general and graphics settings. General commands read or
 * change camera recentering and the locale through App. Antialiasing commands read
 * App.State.Settings.Graphics and write through App.Graphics. Shadow commands skip App entirely:
 * they map a five-step ShadowQuality onto two flags and a soft-shadow level on the active URP
 * asset, using the ShadowSettingsExtension helpers. The CommandPrefix attributes on the nested
 * classes put "antialiasing." or "shadows." in front of their command names.
 */
using Garvedex.Core.Application;
using QFSW.QC;
using QFSW.QC.Pooling;

namespace Garvedex.DeveloperConsole.Commands
{
    public static class SettingsCommands
    {
        /// <summary>
        /// Shared by the string-returning commands here. Each call takes one builder and hands it
        /// back through ReleaseAndToString, which also produces the reply text.
        /// </summary>
        private static readonly ConcurrentStringBuilderPool _BuilderPool =
            new();

        static class General
        {
            /// <summary>
            /// With no argument this overload reports the flag, and AppendFormat of a bool writes
            /// "True" or "False".
            /// </summary>
            [Command]
            public static string DisableRecenterGlobal()
            {
                var builder = _BuilderPool.GetStringBuilder();
                builder.AppendFormat("{0}", App.Camera.DisableRecentering);
                return _BuilderPool.ReleaseAndToString(builder);
            }
            
            /// <summary>
            /// The one-argument overload with the same command name sets the flag instead. Nothing
            /// is appended to the builder before it is released.
            /// </summary>
            [Command]
            public static string DisableRecenterGlobal(bool disable)
            {
                var builder = _BuilderPool.GetStringBuilder();
                App.Camera.DisableRecentering = disable;
                return _BuilderPool.ReleaseAndToString(builder);
            }

            [Command]
            public static string GetLanguage()
            {
                return App.State.Settings.General.Locale;
            }

            /// <summary>
            /// The reply is read back from the settings state rather than echoing languageCode, so
            /// it shows whatever locale the settings hold after the call.
            /// </summary>
            [Command]
            public static string SetLanguage(string languageCode)
            {
                App.GeneralSettings.SetLocaleOrFallbackByCode(languageCode);
                return App.State.Settings.General.Locale;
            }
        }

        static class Graphics
        {
            /// <summary>
            /// Getters here read the stored settings in App.State, while setters go through
            /// App.Graphics. Each URP enum value is taken and returned unchanged.
            /// </summary>
            [CommandPrefix("antialiasing.")]
            public static class Antialiasing
            {
                [Command]
                public static UnityEngine.Rendering.Universal.AntialiasingMode GetAntiAliasingMode()
                {
                    return App.State.Settings.Graphics.AntialiasingMode;
                }

                [Command]
                public static void SetAntiAliasingMode(
                    UnityEngine.Rendering.Universal.AntialiasingMode mode
                )
                {
                    App.Graphics.SetAntialiasingMode(mode);
                }

                [Command]
                public static UnityEngine.Rendering.Universal.AntialiasingQuality GetSMAAQuality()
                {
                    return App.State.Settings.Graphics.SMAAQuality;
                }

                [Command]
                public static void SetSMAAQuality(
                    UnityEngine.Rendering.Universal.AntialiasingQuality quality
                )
                {
                    App.Graphics.SetSMAAQuality(quality);
                }

                [Command]
                public static UnityEngine.Rendering.Universal.TemporalAAQuality GetTAAQuality()
                {
                    return App.State.Settings.Graphics.TAAQuality;
                }

                [Command]
                public static void SetTAAQuality(
                    UnityEngine.Rendering.Universal.TemporalAAQuality quality
                )
                {
                    App.Graphics.SetTAAQuality(quality);
                }
            }

            /// <summary>
            /// Unlike the antialiasing commands, these read and write the active URP pipeline asset
            /// directly and never touch App.State.
            /// </summary>
            [CommandPrefix("shadows.")]
            public static class Shadows
            {
                /// <summary>
                /// These are the levels the console accepts. Their numeric order matters:
                /// SetShadowQuality reads quality &gt;= low as "soft shadows on", so off and hard
                /// must stay below low and any soft level must sit above it.
                /// </summary>
                public enum ShadowQuality
                {
                    off = 0,
                    hard = 1,
                    low = 2,
                    medium = 3,
                    high = 4
                }

                /// <summary>
                /// Checks run from coarsest to finest. If main-light shadows are disabled the
                /// result is off, whatever the soft settings say; otherwise disabled soft shadows
                /// give hard, and only then is the soft level read. Calling Set and then Get
                /// returns the same value for each of the five named levels.
                /// </summary>
                [Command]
                public static ShadowQuality GetShadowQuality()
                {
                    var asset =
                        UnityEngine.Rendering.Universal.UniversalRenderPipeline.asset;
                    var supportsMainLightShadows =
                        asset.GetSupportsMainLightShadows();
                    var supportsSoftShadows = asset.GetSupportsSoftShadows();
                    var softShadowQuality = asset.GetSoftShadowQuality();
                    if (!supportsMainLightShadows)
                    {
                        return ShadowQuality.off;
                    }
                    else if (!supportsSoftShadows)
                    {
                        return ShadowQuality.hard;
                    }
                    switch (softShadowQuality)
                    {
                        case UnityEngine
                            .Rendering
                            .Universal
                            .SoftShadowQuality
                            .Low:
                            return ShadowQuality.low;
                        case UnityEngine
                            .Rendering
                            .Universal
                            .SoftShadowQuality
                            .Medium:
                            return ShadowQuality.medium;
                        case UnityEngine
                            .Rendering
                            .Universal
                            .SoftShadowQuality
                            .High:
                            return ShadowQuality.high;
                        default:
                            // Any soft quality other than Low, Medium or High has no matching
                            // level, so the command ends with this exception.
                            throw new System.NotImplementedException();
                    }
                }

                [Command]
                public static void SetShadowQuality(ShadowQuality quality)
                {
                    var asset =
                        UnityEngine.Rendering.Universal.UniversalRenderPipeline.asset;
                    // Example: hard turns main shadows on and soft shadows off and leaves the soft
                    // level untouched. Medium turns both on and then sets the soft level to
                    // Medium.
                    asset.SetSupportsMainLightShadows(quality != ShadowQuality.off);
                    asset.SetSupportsSoftShadows(quality >= ShadowQuality.low);

                    if (
                        quality >= ShadowQuality.low
                    )
                    {
                        UnityEngine.Rendering.Universal.SoftShadowQuality sq;
                        switch (quality)
                        {
                            case ShadowQuality.low:
                                sq = UnityEngine
                                    .Rendering
                                    .Universal
                                    .SoftShadowQuality
                                    .Low;
                                break;
                            case ShadowQuality.medium:
                                sq = UnityEngine
                                    .Rendering
                                    .Universal
                                    .SoftShadowQuality
                                    .Medium;
                                break;
                            case ShadowQuality.high:
                                sq = UnityEngine
                                    .Rendering
                                    .Universal
                                    .SoftShadowQuality
                                    .High;
                                break;
                            // Reached only by a value outside the declared members, such as
                            // (ShadowQuality)7, which passes the >= test. By then both flags above
                            // have already been written.
                            default:
                                throw new System
                                    .NotSupportedException(
                                    $"Setting shadow quality to {quality} not supported!"
                                );
                        }

                        asset.SetSoftShadowQuality(sq);
                    }
                }
            }
        }
    }
}
