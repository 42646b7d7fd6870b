const test = require('node:test');
const assert = require('node:assert');
const fs = require('node:fs');
const path = require('node:path');
const { JSDOM } = require('jsdom');

const source = path.join(__dirname, '..', 'src', 'ClientUI', 'Source');
const read = (name) => fs.readFileSync(path.join(source, name), 'utf8');

// The page as UniteAudioCameraHandlerModule.ReadHtmlContentAsync fills it in, the hub at volume 40 and not muted;
// window.external stands for the Unite client's bridge to the hub.
function openPage() {
    const html = read('HtmlContent.html')
        .replace('{sitecss}', () => read('css/site.css'))
        .replace('{UniteAudioCameraControlJS}', () => read('js/UniteAudioCameraControl.js'))
        .replace('{initvalue}', '40')
        .replace('{checked}', '');
    const sent = [];
    const { window } = new JSDOM(html, {
        runScripts: 'dangerously',
        beforeParse(window) {
            Object.defineProperty(window, 'external', { value: { sendMessage: (json) => sent.push(JSON.parse(json)) } });
        }
    });
    return { window, page: window.document, sent };
}

test('buttons, the mute box and the slider send the hub a ClientToHubMessage with the volume and mute state', () => {
    const { window, page, sent } = openPage();
    const slider = page.getElementById('volume');

    page.getElementById('pt_up').click();
    page.getElementById('mute').click();
    page.getElementById('zoom_down').click();
    slider.value = '75';
    slider.dispatchEvent(new window.Event('change'));

    assert.deepStrictEqual(sent, [
        { Command: 'pt_up', ClientVolume: 40, IsMuted: false },
        { ClientVolume: 40, IsMuted: true },
        { Command: 'zoom_down', ClientVolume: 40, IsMuted: true },
        { ClientVolume: 75, IsMuted: true }
    ]);
});

test('onMessage shows the hub volume and the camera status without sending anything back', () => {
    const { window, page, sent } = openPage();

    window.onMessage(JSON.stringify({ CurrentVolume: 62, IsMuted: true, MessageType: 0 }));
    window.onMessage(JSON.stringify({ IsCameraConnected: true, MessageType: 1 }));

    assert.strictEqual(page.getElementById('volume').value, '62');
    assert.strictEqual(page.getElementById('mute').checked, true);
    assert.strictEqual(page.getElementById('camera-status').textContent, 'AVer Camera Connected');
    assert.deepStrictEqual(sent, []);
});
