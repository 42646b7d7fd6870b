/*
 * Builds each of the module's three message models, turns it into a Unite Message with ToMessage,
 * and checks its routing fields and its serialized Data.
 */
using System;
using System.Collections.Generic;
using Intel.Unite.Common.Command;
using Intel.Unite.Common.Command.Serialize;
using UniteAudioCameraHubModule.Constants;
using UniteAudioCameraHubModule.Models;
using Xunit;

namespace UniteAudioCameraHubModule.Tests
{
    public class MessageTests
    {
        private readonly JsonCommandSerializer _serializer = new JsonCommandSerializer();

        /// <summary>
        /// Every model must send from this module to the same module on every client, with DataType
        /// fixed to Video. This holds even for a VolumeSync whose own MessageType is Audio.
        /// </summary>
        private static void AssertSentToEveryClientOfThisModule(Message message)
        {
            var moduleId = new Guid(ModuleConstants.ModuleId);
            Assert.Equal(moduleId, message.SourceId);
            Assert.Equal(moduleId, message.SourceModuleId);
            Assert.Equal(moduleId, message.TargetModuleId);
            Assert.Equal(MessageConstants.TargetBroadcastId, message.TargetId);
            Assert.Equal((int)ModuleConstants.MessageType.Video, message.DataType);
        }

        [Fact]
        public void ClientToHubMessageCarriesCommandVolumeAndMute()
        {
            // The command, volume and mute are read back through the same model type to show that
            // they survive a JSON round trip.
            var message = new ClientToHubMessage(_serializer) { Command = "pt_left", ClientVolume = 35, IsMuted = true }.ToMessage();

            AssertSentToEveryClientOfThisModule(message);
            var read = _serializer.Deserialize<ClientToHubMessage>(message.Data);
            Assert.Equal("pt_left", read.Command);
            Assert.Equal(35, read.ClientVolume);
            Assert.True(read.IsMuted);
        }

        [Fact]
        public void VolumeSyncCarriesHubVolumeAndMute()
        {
            var message = new VolumeSync(_serializer) { CurrentVolume = 62, IsMuted = true, MessageType = ModuleConstants.MessageType.Audio }.ToMessage();

            AssertSentToEveryClientOfThisModule(message);
            // Only the client page reads it: as plain JSON, since MessageType is typed Enum.
            var read = _serializer.Deserialize<Dictionary<string, object>>(message.Data);
            // Json.NET reads JSON integers into an object-typed dictionary as long, so 62 is
            // compared as 62L. Booleans come back as bool.
            Assert.Equal(62L, read["CurrentVolume"]);
            Assert.Equal(true, read["IsMuted"]);
        }

        [Fact]
        public void UniteCameraResponseCarriesCameraStatus()
        {
            var message = new UniteCameraResponse(_serializer) { IsCameraConnected = true, MessageType = ModuleConstants.MessageType.Video }.ToMessage();

            AssertSentToEveryClientOfThisModule(message);
            // UniteCameraResponse, unlike VolumeSync, can be read back into its own type.
            Assert.True(_serializer.Deserialize<UniteCameraResponse>(message.Data).IsCameraConnected);
        }
    }
}
