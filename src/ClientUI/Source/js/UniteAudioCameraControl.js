var volumeSlider = document.getElementById('volume');
var muteBox = document.getElementById('mute');
var cameraStatus = document.getElementById('camera-status');

// Sends a ClientToHubMessage to the hub. The hub applies the volume and mute of every message.
function send(command) {
    var message = { ClientVolume: parseInt(volumeSlider.value, 10), IsMuted: muteBox.checked };
    if (command) {
        message.Command = command;
    }
    window.external.sendMessage(JSON.stringify(message));
}

// Called by the Unite client with each message from the hub: a VolumeSync or a UniteCameraResponse.
function onMessage(json) {
    var message = JSON.parse(json);
    if ('CurrentVolume' in message) {
        volumeSlider.value = message.CurrentVolume;
        muteBox.checked = message.IsMuted;
    }
    if ('IsCameraConnected' in message) {
        cameraStatus.textContent = message.IsCameraConnected ? 'AVer Camera Connected' : 'Looking for AVer Camera...';
    }
}
