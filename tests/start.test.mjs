import { test } from 'node:test';
import assert from 'node:assert/strict';
import { start } from './device.mjs';

test('start: the page shows the markup of the C# components in the app layout', async () => {
    const app = await start();
    await app.shown('main .page_wrapper', 'attached');
    assert.equal(await app.page.locator('.top-row #prev-slide').count(), 1);
    assert.equal(await app.page.locator('#sidebar-left.collapsed').count(), 1);
    assert.equal(await app.page.locator('.page_wrapper > .header_wrapper').count(), 5);
    await app.stop();
});

test('back button: the first press shows tap_to_exit, a second within 2 s ends the device', async () => {
    const app = await start({ lang: 'bg_BG.UTF-8' });
    app.send('back');
    await app.read(/Toast: Докоснете отново за изход/);
    app.send('back');
    await app.device.ended;
    await app.stop();
});
