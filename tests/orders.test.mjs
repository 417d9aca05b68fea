import { test } from 'node:test';
import assert from 'node:assert/strict';
import { start, signIn } from './device.mjs';

/** Goes through the three steps of the order form, to its summary. */
async function fillOrder({ page }, from, to, note = '') {
    await page.click('#page-new-order');
    await page.fill('#from', from);
    await page.click('#next-slide');
    await page.fill('#to', to);
    await page.fill('#discription', note);
    await page.click('#next-slide');
}

async function order(app, from, to) {
    await fillOrder(app, from, to);
    await app.page.click('#start-slide');
    await app.shown(`#active-orders-list li:has-text("${from}")`);
}

const texts = (page, selector) => page.locator(selector).evaluateAll(items => items.map(item => item.innerText.trim()));

test('new order: the summary shows pickup, destination and note, the order lands in the active list; no pickup, no order', async () => {
    const app = await start(), { page } = app;
    await signIn(app);
    await fillOrder(app, 'Airport', 'Central station', 'Two bags');
    assert.deepEqual(await texts(page, '#pre-order > .w3-row > div:not(.hidden) > p span'), ['Airport', 'Central station', 'Two bags']);
    await page.click('#start-slide');
    await app.section(1);
    assert.match(await page.innerText('#active-orders-list li'), /From: Airport\nTo: Central station/);
    await fillOrder(app, '', 'Central station');
    await page.click('#start-slide');
    await app.section(0);
    assert.equal(await page.locator('#active-orders-list li').count(), 1);
    await app.stop();
});

test('options: features, a delayed time and two taxis show in the summary and make a delayed order', async () => {
    const app = await start(), { page } = app;
    await signIn(app);
    await page.click('#options-slide button');
    await page.check('.w3-modal [name=features]');
    await page.fill('.w3-modal [name=delayed]', `${new Date().getFullYear() + 1}-06-01T10:30`);
    await page.fill('.w3-modal [name=taxis]', '2');
    await page.click('.w3-modal button:text("OK")');
    await fillOrder(app, 'Hotel', 'Airport');
    assert.deepEqual((await texts(page, '#wrapper_options_set p:not(.hidden)')).map(row => row.split(':')[0]), ['Features', 'Delayed orders', 'Number of taxis']);
    await page.click('#start-slide');
    await app.shown('#delayed-orders-list li:has-text("Hotel")', 'attached');
    assert.equal(await page.locator('#active-orders-list li').count(), 0);
    assert.equal(await page.textContent('.countly'), '1');
    await app.stop();
});

test('cancel: the chosen active order moves to history', async () => {
    const app = await start(), { page } = app;
    await signIn(app);
    await order(app, 'Home', 'Work');
    await order(app, 'Park', 'Museum');
    await page.click('#active-orders-list li:has-text("Home")');
    await page.click('.cancel-order-button button');
    await app.shown('#history-orders-list li:has-text("Home")', 'attached');
    assert.deepEqual(await texts(page, '#active-orders-list li'), [await page.innerText('#active-orders-list li:has-text("Park")')]);
    await app.stop();
});

test('chat: a message sent shows in the chat of its order, and again when the chat is opened anew', async () => {
    const app = await start(), { page } = app;
    await signIn(app);
    await order(app, 'Home', 'Work');
    await page.click('#active-orders-list li');
    await page.click('.chat-order button');
    await page.fill('.w3-modal [name=text]', 'I am at the gate');
    await page.click('.w3-modal button:text("Send")');
    await app.shown('.w3-modal li:text("I am at the gate")');
    await page.mouse.click(5, 5);
    await page.click('.chat-order button');
    await app.shown('.w3-modal li:text("I am at the gate")');
    await app.stop();
});

test('restart: with an active order kept in the storage, the app lands on active orders', async () => {
    let app = await start();
    await signIn(app);
    await order(app, 'Home', 'Work');
    const storageState = await app.stop();
    app = await start({ port: app.port, storageState });
    await app.section(1);
    await app.stop();
});
