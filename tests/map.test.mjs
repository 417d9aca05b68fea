import { test } from 'node:test';
import assert from 'node:assert/strict';
import { start, signIn } from './device.mjs';

const position = { latitude: 43.2047, longitude: 27.9105 };
const centre = page => page.evaluate(() => map.getCenter());

test('auto location allowed on the device: the map is centred on the position, the centre marker on the pickup step', async () => {
    const app = await start({ geolocation: position }), { page } = app;
    await signIn(app);
    await app.shown('#icon-center-map');
    await page.click('#auto_location');
    await app.read(/Allow android\.permission\.ACCESS_FINE_LOCATION\?/);
    app.send('allow');
    await app.shown('#loader-search-location', 'hidden');
    assert.deepEqual(await centre(page), { lat: position.latitude, lng: position.longitude });
    await page.click('#next-slide');
    await app.shown('#icon-center-map', 'hidden');
    await app.stop();
});

test('auto location refused by the device: the map stays where it was', async () => {
    const app = await start({ geolocation: position, env: { DEVICE_LOCATION: 'deny' } }), { page } = app;
    await signIn(app);
    await app.shown('#icon-center-map');
    const before = await centre(page);
    await page.click('#auto_location');
    await page.waitForTimeout(1000);
    await app.shown('#loader-search-location', 'hidden');
    assert.deepEqual(await centre(page), before);
    await app.stop();
});
