using System.IO;
using UnityEngine;
using Garvedex.Core.Application;
using Garvedex.Services.Serialization;
using Garvedex.Services.Serialization.Types;
using Application = UnityEngine.Application;

namespace Garvedex.Platforms.Generic
{
    /// <summary>
    /// Header block written ahead of a save's main data, so a save library entry can be built by
    /// reading only this struct.
    /// </summary>
    public struct SaveFileMetadata
    {
        public string           AppVersion;
        public bool             IsDemo;
        public SerializedPlatform Platform;

        // Returns an auto-generated platform version of this struct, 
        // which encodes the current conditions
        public static SaveFileMetadata Generate()
        {
            return new SaveFileMetadata
            {
                AppVersion = Application.version,
                IsDemo     = App.AppConfig.IsDemo,
                Platform = Application.platform switch
                {
                    RuntimePlatform.OSXPlayer or RuntimePlatform.OSXEditor => SerializedPlatform.MacOS,
                    RuntimePlatform.LinuxPlayer or RuntimePlatform.LinuxEditor => SerializedPlatform.Linux,
                    RuntimePlatform.Switch => SerializedPlatform.Switch,
                    RuntimePlatform.PS5 => SerializedPlatform.PS5,
                    _ => SerializedPlatform.Windows
                }
            };
        }
        
        /// <summary>
        /// A serializer specifically suited to serializing a SaveFileMetadata.
        /// Ensures only 1 version of the type can exist,
        /// allows us to read/write unrelated data (specifically only the
        /// required data to determine savefile library entries), etc.
        /// </summary>
        public static class Serializer
        {
            public const uint VERSION = 0;
            /// <summary>
            /// Serialize.Block checks this magic and VERSION around Read and Write; changing the
            /// field layout needs a VERSION bump.
            /// </summary>
            public static Magic MAGIC = Magic.From8CharString("SVFLMETA");

            public static void     WriteBlock(BinaryWriter writer, SaveFileMetadata data) => Serialize.Block(writer, MAGIC, VERSION, data, Write);
            public static SaveFileMetadata ReadBlock(BinaryReader reader) => Serialize.Block(reader, MAGIC, VERSION, null, Read);


            public static void Write(BinaryWriter writer, SaveFileMetadata data)
            {
                writer.Write(data.AppVersion);       // string
                writer.Write(data.IsDemo);           // bool
                // Stored as a uint so the on-disk width stays fixed at four bytes whatever the
                // enum's underlying type.
                writer.Write((uint)data.Platform); // SerializedPlatform
            }
            public static SaveFileMetadata Read(BinaryReader reader)
            {
                // Fields must be read in exactly the order Write emits them; reordering either
                // side breaks every existing save.
                return new SaveFileMetadata
                {
                    AppVersion = reader.ReadString(),            // string
                    IsDemo     = reader.ReadBoolean(),           // bool
                    Platform   = (SerializedPlatform)reader.ReadUInt32(), // SerializedPlatform
                };
            }
        }
    }
}
