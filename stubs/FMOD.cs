// Stand-in for FMOD for Unity (FMOD, FMOD.Studio and FMODUnity): event descriptions, event
// instances that keep their playback state and parameters, and the runtime manager. Nothing is
// heard; a started event takes one studio update to report PLAYING, a fading stop one to report
// STOPPED.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
        ERR_EVENT_NOTFOUND
    }

    [Serializable]
    public struct GUID : IEquatable<GUID>
    {
        public int Data1;
        public int Data2;
        public int Data3;
        public int Data4;

        public bool IsNull => Data1 == 0 && Data2 == 0 && Data3 == 0 && Data4 == 0;
        public bool Equals(GUID other) => Data1 == other.Data1 && Data2 == other.Data2 && Data3 == other.Data3 && Data4 == other.Data4;
        public override bool Equals(object obj) => obj is GUID other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Data1, Data2, Data3, Data4);
        public override string ToString() => $"{{{Data1:x8}-{Data2:x8}-{Data3:x8}-{Data4:x8}}}";
    }

    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
    }
}

namespace FMOD.Studio
{
    /// <summary>
    /// Unlike FMOD, this enum has no SUSTAINING state, so STOPPED, STARTING and STOPPING have
    /// values one lower than FMOD's.
    /// </summary>
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED,
        STARTING,
        STOPPING
    }

    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    public struct PARAMETER_ID
    {
        public uint data1;
        public uint data2;
    }

    public struct PARAMETER_DESCRIPTION
    {
        public string name;
        public PARAMETER_ID id;
    }

    internal sealed class StudioEvent
    {
        public readonly Dictionary<string, PARAMETER_ID> Parameters = new();
        public readonly List<StudioInstance> Instances = new();
    }

    internal sealed class StudioInstance
    {
        public StudioEvent Event;
        public PLAYBACK_STATE State = PLAYBACK_STATE.STOPPED;
        public int StateFrame;
        public bool Released;
        public readonly Dictionary<PARAMETER_ID, float> Values = new();
    }

    public struct EventDescription
    {
        internal StudioEvent Handle;

        /// <summary>
        /// Parameters are known by name; each name keeps the id it was first given.
        /// </summary>
        public RESULT getParameterDescriptionByName(string name, out PARAMETER_DESCRIPTION parameter)
        {
            parameter = default;
            if (Handle == null || string.IsNullOrEmpty(name))
            {
                return RESULT.ERR_EVENT_NOTFOUND;
            }
            if (!Handle.Parameters.TryGetValue(name, out PARAMETER_ID id))
            {
                // In this stub any name gets an id and OK, so parameter lookups never fail; FMOD
                // returns ERR_EVENT_NOTFOUND for a name the event does not define.
                id = new PARAMETER_ID { data1 = (uint)Handle.Parameters.Count + 1, data2 = (uint)name.GetHashCode() };
                Handle.Parameters[name] = id;
            }
            parameter = new PARAMETER_DESCRIPTION { name = name, id = id };
            return RESULT.OK;
        }

        public RESULT createInstance(out EventInstance instance)
        {
            // A null Handle throws NullReferenceException in this stub, whereas FMOD returns an
            // error code for an invalid description.
            var studioInstance = new StudioInstance { Event = Handle };
            Handle.Instances.Add(studioInstance);
            instance = new EventInstance { Handle = studioInstance };
            return RESULT.OK;
        }

        public RESULT getInstanceList(out EventInstance[] array)
        {
            array = Handle.Instances.Select(i => new EventInstance { Handle = i }).ToArray();
            return RESULT.OK;
        }
    }

    public struct EventInstance
    {
        internal StudioInstance Handle;

        public bool isValid() => Handle != null && !(Handle.Released && Handle.State == PLAYBACK_STATE.STOPPED);

        private RESULT Set(PLAYBACK_STATE state)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            Handle.State = state;
            Handle.StateFrame = Time.frameCount;
            return RESULT.OK;
        }

        public RESULT start() => Set(PLAYBACK_STATE.STARTING);

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid() || Handle.State == PLAYBACK_STATE.STOPPED)
            {
                return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
            }
            RESULT result = Set(mode == STOP_MODE.IMMEDIATE ? PLAYBACK_STATE.STOPPED : PLAYBACK_STATE.STOPPING);
            Studio.Update(Handle);
            return result;
        }

        public RESULT release()
        {
            if (Handle == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            Handle.Released = true;
            Studio.Update(Handle);
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() ? Handle.State : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setParameterByID(PARAMETER_ID id, float value, bool ignoreseekspeed = false)
        {
            if (!isValid())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            Handle.Values[id] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByID(PARAMETER_ID id, out float value)
        {
            value = 0f;
            // A parameter that was never set gives ERR_INVALID_HANDLE and 0 in this stub, while
            // FMOD returns OK with the parameter's default value.
            return isValid() && Handle.Values.TryGetValue(id, out value) ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        /// <summary>
        /// Nothing is heard, so where a sound is placed is not kept.
        /// </summary>
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) => isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
    }

    /// <summary>
    /// The studio system: one update at the end of each frame moves events that were started or
    /// stopped in an earlier frame on to PLAYING or STOPPED.
    /// </summary>
    internal static class Studio
    {
        private static readonly Dictionary<string, StudioEvent> s_events = new();
        private static bool s_hooked;

        public static StudioEvent GetEvent(string key)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                Engine.FrameEnded += UpdateAll;
                UnityEngine.Application.quitting += Release;
            }
            if (!s_events.TryGetValue(key, out StudioEvent studioEvent))
            {
                studioEvent = new StudioEvent();
                s_events[key] = studioEvent;
            }
            return studioEvent;
        }

        /// <summary>
        /// The studio system goes with the application: every event and instance is released.
        /// </summary>
        private static void Release()
        {
            s_events.Clear();
            s_hooked = false;
            Engine.FrameEnded -= UpdateAll;
        }

        private static void UpdateAll()
        {
            foreach (StudioInstance instance in s_events.Values.SelectMany(e => e.Instances).ToList())
            {
                if (instance.StateFrame < Time.frameCount)
                {
                    instance.State = instance.State switch
                    {
                        PLAYBACK_STATE.STARTING => PLAYBACK_STATE.PLAYING,
                        PLAYBACK_STATE.STOPPING => PLAYBACK_STATE.STOPPED,
                        var same => same
                    };
                }
                Update(instance);
            }
        }

        public static void Update(StudioInstance instance)
        {
            if (instance.Released && instance.State == PLAYBACK_STATE.STOPPED)
            {
                instance.Event.Instances.Remove(instance);
            }
        }
    }
}

namespace FMODUnity
{
    [Serializable]
    public struct EventReference
    {
        public FMOD.GUID Guid;
        public string Path;

        internal string Key => string.IsNullOrEmpty(Path) ? Guid.ToString() : Path;
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(this Vector3 position) =>
            new() { position = new FMOD.VECTOR { x = position.x, y = position.y, z = position.z } };
    }

    public class RuntimeManager : MonoBehaviour
    {
        /// <summary>
        /// In this stub any path or GUID yields an event, created on first use; FMOD for Unity
        /// throws EventNotFoundException for an event that is not in the loaded banks.
        /// </summary>
        public static FMOD.Studio.EventDescription GetEventDescription(EventReference eventReference) =>
            new() { Handle = FMOD.Studio.Studio.GetEvent(eventReference.Key) };

        public static FMOD.Studio.EventInstance CreateInstance(EventReference eventReference)
        {
            GetEventDescription(eventReference).createInstance(out FMOD.Studio.EventInstance instance);
            return instance;
        }

        public static void PlayOneShot(EventReference eventReference, Vector3 position = default)
        {
            FMOD.Studio.EventInstance instance = CreateInstance(eventReference);
            instance.set3DAttributes(position.To3DAttributes());
            instance.start();
            instance.release();
        }

        /// <summary>
        /// Nothing is heard, so the instance need not follow the object.
        /// </summary>
        public static void AttachInstanceToGameObject(FMOD.Studio.EventInstance instance, Transform transform, Rigidbody rigidBody = null)
        {
        }
    }
}
