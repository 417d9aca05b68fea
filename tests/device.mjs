// Starts the built device stand-in as its user does, opens the address it prints in Chromium and reads its console.
import { spawn } from 'node:child_process';
import { after } from 'node:test';
import { setTimeout as sleep } from 'node:timers/promises';
import { chromium } from 'playwright-core';

let nextPort = 5100;
const running = [];
after(() => Promise.all(running.map(close => close())));

export async function start({ lang = 'en_US.UTF-8', env = {}, port = ++nextPort, storageState, geolocation } = {}) {
    const device = spawn('dotnet', ['stubs/Device/bin/Debug/net10.0/Device.dll'], { env: { ...process.env, LANG: lang, DEVICE_PORT: port, ...env } });
    let output = '', seen = 0, browser;
    const close = async () => {
        await browser?.close();
        device.kill();
    };
    running.push(close);
    device.stdout.on('data', data => output += data);
    device.ended = new Promise(resolve => device.on('exit', resolve));
    // Each read waits for the next line that matches, after what earlier reads took.
    const read = async pattern => {
        for (let tries = 0; ; tries++) {
            const match = pattern.exec(output.slice(seen));
            if (match) {
                seen += match.index + match[0].length;
                return match;
            }
            if (tries > 200) throw new Error(`no ${pattern} on the device's console:\n${output}`);
            await sleep(100);
        }
    };
    const [, address] = await read(/open (\S+) in Chromium/);
    browser = await chromium.launch({ executablePath: '/usr/bin/chromium', args: ['--no-sandbox', '--disable-gpu', '--disable-background-networking'] });
    const context = await browser.newContext({ storageState, geolocation, permissions: geolocation ? ['geolocation'] : [], hasTouch: true, viewport: { width: 400, height: 760 } });
    await context.route(url => url.hostname != '127.0.0.1', route => route.abort());
    const page = await context.newPage();
    await page.goto(address);
    return {
        device, page, port, read,
        send: line => device.stdin.write(line + '\n'),
        shown: (selector, state = 'visible') => page.locator(selector).first().waitFor({ state, timeout: 10000 }),
        section: n => page.locator('.header_wrapper').nth(n).waitFor({ timeout: 10000 }),
        async stop() {
            const state = await context.storageState();
            await close();
            return state;
        }
    };
}

/** Signs in with a phone number of its own and the code that the device's console shows. */
export async function signIn(app, number = '+359 88 123 4567') {
    await app.page.fill('#phone_number', number);
    await app.page.click('#sign-in-button');
    const [, code] = await app.read(/SMS to \S+: (\d+)/);
    await app.page.fill('#verification-code', code);
    await app.page.click('#verify-code-button');
    await app.page.locator('.nav-link-new-order').waitFor({ state: 'attached' });
}
