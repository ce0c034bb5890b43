using System;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Garvedex
{
    /// <summary>
    /// An FMOD event chosen in the inspector, usable wherever an EventReference is.
    /// </summary>
    public class SoundPathVariable : ScriptableObject
    {
        public EventReference Event;

        public static implicit operator EventReference(SoundPathVariable variable) => variable.Event;
    }

    /// <summary>
    /// Marks a string field that names a parameter of the FMOD event in the named field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FmodParameterAttribute : Attribute
    {
        public FmodParameterAttribute(string eventFieldName)
        {
            EventFieldName = eventFieldName;
        }

        public string EventFieldName { get; }
    }

    public static class FmodHelpers
    {
        public static EventInstance CreateInstance3D(SoundPathVariable sound, Vector3 position)
        {
            EventInstance instance = RuntimeManager.CreateInstance(sound);
            instance.set3DAttributes(position.To3DAttributes());
            return instance;
        }

        public static EventInstance CreateInstance3D(SoundPathVariable sound, Transform transform)
        {
            EventInstance instance = RuntimeManager.CreateInstance(sound);
            RuntimeManager.AttachInstanceToGameObject(instance, transform);
            return instance;
        }

        /// <summary>
        /// Makes the instance follow the GameObject, then starts it.
        /// </summary>
        public static void StartAttached(EventInstance instance, GameObject gameObject, Rigidbody rigidbody = null)
        {
            RuntimeManager.AttachInstanceToGameObject(instance, gameObject.transform, rigidbody);
            instance.start();
        }
    }
}
