/*
 * Extension methods that read and write three shadow settings on a URP pipeline asset for the
 * shadow console commands. The two support flags are read through their public properties but
 * written by finding a public instance property of the same name through reflection. The
 * soft-shadow level is read and written only through a non-public instance property found by
 * reflection. Each method rejects a null asset before doing anything else.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Garvedex.DeveloperConsole.Commands
{
    public static class ShadowSettingsExtension
    {
        public static bool GetSupportsMainLightShadows(
            this UniversalRenderPipelineAsset asset
        )
        {
            // UniversalRenderPipelineAsset is a UnityEngine.Object, so this == null uses Unity's
            // overload and is also true for a destroyed asset.
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));
            return asset.supportsMainLightShadows;
        }

        public static void SetSupportsMainLightShadows(
            this UniversalRenderPipelineAsset asset,
            bool enabled
        )
        {
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));

            // GetType() returns the runtime type, so a property declared on a subclass is found
            // too. A missing property surfaces as InvalidOperationException below rather than as a
            // NullReferenceException.
            var property = asset.GetType()
                .GetProperty(
                    "supportsMainLightShadows",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public
                );

            if (property == null)
                throw new System.InvalidOperationException(
                    "Property 'supportsMainLightShadows' not found."
                );
            // PropertyInfo.SetValue throws ArgumentException if the property it found has no set
            // accessor.
            property.SetValue(asset, enabled);
        }

        public static bool GetSupportsSoftShadows(
            this UniversalRenderPipelineAsset asset
        )
        {
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));
            return asset.supportsSoftShadows;
        }

        public static void SetSupportsSoftShadows(
            this UniversalRenderPipelineAsset asset,
            bool enabled
        )
        {
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));

            var property = asset.GetType()
                .GetProperty(
                    "supportsSoftShadows",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public
                );

            if (property == null)
                throw new System.InvalidOperationException(
                    "Property 'supportsSoftShadows' not found."
                );
            property.SetValue(asset, enabled);
        }

        public static SoftShadowQuality GetSoftShadowQuality(
            this UniversalRenderPipelineAsset asset
        )
        {
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));

            // Asking for NonPublic without Public means only a non-public property named
            // softShadowQuality matches. A public property with that name would not be found and
            // would raise the exception below.
            var property = asset.GetType()
                .GetProperty(
                    "softShadowQuality",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic
                );

            if (property == null)
                throw new System.InvalidOperationException(
                    "Property 'softShadowQuality' not found."
                );
            // GetValue returns object and the cast unboxes it, so a property of any type other
            // than SoftShadowQuality throws InvalidCastException here.
            return (SoftShadowQuality)property.GetValue(asset);
        }

        public static void SetSoftShadowQuality(
            this UniversalRenderPipelineAsset asset,
            SoftShadowQuality quality
        )
        {
            if (asset == null) throw new System.ArgumentNullException(nameof(asset));

            // Uses the same non-public lookup as the getter, so reads and writes go through the
            // one property.
            var property = asset.GetType()
                .GetProperty(
                    "softShadowQuality",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic
                );

            if (property == null)
                throw new System.InvalidOperationException(
                    "Property 'softShadowQuality' not found."
                );
            property.SetValue(asset, quality);
        }
    }
}
