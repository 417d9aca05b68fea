import { test } from 'node:test';
import assert from 'node:assert/strict';
import { start, signIn } from './device.mjs';

test('texts: Bulgarian for bg-BG, English otherwise', async () => {
    for (const [lang, title, signOut] of [['bg_BG.UTF-8', 'Такси', 'Изход'], ['en_US.UTF-8', 'Taxi', 'Sign out']]) {
        const app = await start({ lang });
        await app.shown(`.company-title b:text-is("${title}")`, 'attached');
        assert.equal(await app.page.textContent('.nav-link-sign-out span'), signOut);
        await app.stop();
    }
});

test('phone sign-in: pattern, code sent, wrong code refused, cancel, the right code lands on the order form', async () => {
    const app = await start(), { page } = app;
    await app.section(4);
    await app.shown('#loading-wrapper', 'hidden');
    await page.fill('#phone_number', '0888 123 456');
    await app.shown('#error-msg');
    assert.ok(await page.isDisabled('#sign-in-button'));
    await page.fill('#phone_number', '+359 88 123 4567');
    await app.shown('#error-msg', 'hidden');
    await page.click('#sign-in-button');
    const [, code] = await app.read(/SMS to \+359881234567: (\d{6})/);
    await page.fill('#verification-code', String((+code + 1) % 1e6).padStart(6, '0'));
    await page.click('#verify-code-button');
    await app.shown('#verification-code.w3-border-red');
    await page.click('#cancel-verify-code-button');
    await app.shown('#wrapper_phone_number');
    await page.click('#sign-in-button');
    const [, newCode] = await app.read(/SMS to \S+: (\d{6})/);
    await page.fill('#verification-code', newCode);
    await page.click('#verify-code-button');
    await app.section(0);
    assert.equal(await page.locator('.nav-link:not(.nav-link-sign-out)').count(), 4);
    await app.stop();
});

test('menu: the toggle opens the panel, an item goes to its section, a swipe closes it, the shortcuts work', async () => {
    const app = await start(), { page } = app;
    await signIn(app);
    await page.click('.container-menu.right-side a');
    await app.shown('#sidebar-left:not(.collapsed)');
    await page.click('.nav-link-history');
    await app.section(3);
    await app.shown('#sidebar-left.collapsed', 'attached');
    await page.click('.container-menu.right-side a');
    await app.shown('#sidebar-left:not(.collapsed)');
    await page.locator('#sidebar-left').dispatchEvent('touchstart', { changedTouches: [{ identifier: 1, clientX: 200, clientY: 300 }] });
    await page.locator('#sidebar-left').dispatchEvent('touchend', { changedTouches: [{ identifier: 1, clientX: 40, clientY: 300 }] });
    await app.shown('#sidebar-left.collapsed', 'attached');
    await page.click('#page-just-in-time');
    await app.section(2);
    await app.stop();
});

test('sign out: signs out, then the app quits and the device ends', async () => {
    const app = await start(), { page } = app;
    await signIn(app);
    await page.click('.container-menu.right-side a');
    await page.click('.nav-link-sign-out');
    await app.device.ended;
    const storage = (await app.stop()).origins[0].localStorage;
    assert.equal(storage.find(item => item.name == 'firebase:user').value, 'null');
});
