// The order screens of Index: the order form in three steps with its options, the lists of active, delayed and past
// orders with the menu's badge, and cancel and chat on an active order. The orders are kept in the database.
import { ref, push, update, onValue } from 'firebase/database';

export const isDelayed = order => !order.cancelled && order.delayed > Date.now();
export const isActive = order => !order.cancelled && !isDelayed(order);

const $ = id => document.getElementById(id), all = selector => [...document.querySelectorAll(selector)];
const fields = ['from', 'to', 'discription'];
let db, path, orders = {}, delayedCount = '-', step = 0, options = {}, chosen, chat;

export function showOrders(database, user) {
    db = database;
    path = 'orders/' + user.uid;
    onValue(ref(db, path), snapshot => {
        orders = snapshot.val() ?? {};
        showLists();
    });
}

function showLists() {
    const entries = Object.entries(orders).reverse();
    for (const [list, shown] of [['active-orders-list', isActive], ['delayed-orders-list', isDelayed], ['history-orders-list', order => order.cancelled]])
        $(list).replaceChildren(...entries.filter(([, order]) => shown(order)).map(([key, order]) => Object.assign(document.createElement('li'), {
            className: key == chosen ? 'w3-pale-yellow' : '',
            innerText: `${texts.from}: ${order.from}\n${texts.to}: ${order.to}\n${texts.date}: ${new Date(order.delayed ?? order.date).toLocaleString()}`,
            onclick: () => choose(key)
        })));
    delayedCount = String(Object.values(orders).filter(isDelayed).length);
    showBadge();
    document.querySelector('.chat-order').classList.toggle('hidden', !(chosen in orders && isActive(orders[chosen])));
    if (chat?.isConnected) chat.querySelector('ul').replaceChildren(...Object.values(orders[chat.key].messages ?? {})
        .map(message => Object.assign(document.createElement('li'), { innerText: message.text })));
}

function choose(key) {
    chosen = key;
    showLists();
}

// The badge comes with the menu's items, which NavMenu renders once the auth state is known.
function showBadge() {
    const badge = document.querySelector('.countly');
    if (badge && badge.textContent != delayedCount) badge.textContent = delayedCount;
}
new MutationObserver(showBadge).observe($('sidebar-left'), { childList: true, subtree: true });
// A delayed order becomes active when its time comes: the lists are shown anew with the texts and on each section.
for (const event of ['texts', 'section']) document.addEventListener(event, showLists);

function showStep(n) {
    step = n;
    all('.mySlides').forEach((slide, i) => slide.classList.toggle('w3-hide', i != n));
    all('.step-indicator .dot').forEach((dot, i) => dot.classList.toggle('w3-opacity', i > n));
    $('prev-slide').classList.toggle('hidden', n == 0);
    $('next-slide').classList.toggle('w3-hide', n == 2);
    $('start-slide').classList.toggle('w3-hide', n < 2);
    $('icon-center-map').classList.toggle('hidden', n != 0);
    if (n == 2) showSummary();
}

function showSummary() {
    const rows = all('#pre-order > .w3-row > div'), values = fields.map(id => $(id).value.trim());
    values.forEach((value, i) => rows[i].querySelector('span').textContent = value);
    rows[2].classList.toggle('hidden', !values[2]);
    const chosenOptions = [options.features, options.delayed && new Date(options.delayed).toLocaleString(), options.taxis > 1 && options.taxis, options.hurry && '✓'];
    all('#wrapper_options_set p').forEach((row, i) => {
        row.classList.toggle('hidden', !chosenOptions[i]);
        const span = row.querySelector('span');
        if (span) span.textContent = chosenOptions[i] || '';
    });
}

async function order() {
    const [from, to, note] = fields.map(id => $(id).value.trim());
    if (!from || !to) return;
    await push(ref(db, path), { from, to, note, ...options, date: Date.now() });
    fields.forEach(id => $(id).value = '');
    options = {};
    showStep(0);
    NavigateToSection(1);
}

document.addEventListener('section', ({ detail }) => detail == 0 ? showStep(step) : ['prev-slide', 'icon-center-map'].forEach(id => $(id).classList.add('hidden')));

document.addEventListener('click', ({ target }) => {
    if (target.closest('#next-slide')) showStep(step + 1);
    else if (target.closest('#prev-slide')) showStep(step - 1);
    else if (target.closest('#start-slide')) order();
    else if (target.closest('.cancel-order-button') && chosen) update(ref(db, `${path}/${chosen}`), { cancelled: Date.now() });
    else if (target.closest('.chat-order')) openChat();
});

/** A dialog with a title, a form and its buttons; a click beside it closes it. */
function dialog(title, form, buttons) {
    const box = Object.assign(document.createElement('div'), { className: 'w3-modal', onclick: e => { if (e.target == box) box.remove(); } });
    box.innerHTML = `<form class="w3-modal-content w3-card-4 w3-padding" action="javascript:"><h4 class="w3-text-orange"></h4>${form}<p></p></form>`;
    box.style.display = 'block';
    box.querySelector('h4').innerText = title;
    for (const [label, action] of buttons)
        box.querySelector('p:last-child').append(Object.assign(document.createElement('button'), {
            type: 'button', className: 'w3-btn w3-orange w3-margin-right', innerText: label, onclick: () => action(box.firstChild)
        }));
    document.body.append(box);
    return box;
}

window.openOptionsModal = () => dialog(texts.options, `
    <p><label><input class="w3-check" type="checkbox" name="features"> ${texts.features}</label></p>
    <p><label>${texts.delayed_orders}<input class="w3-input" type="datetime-local" name="delayed"></label></p>
    <p><label>${texts.num_taxies}<input class="w3-input" type="number" min="1" value="1" name="taxis"></label></p>
    <p><label><input class="w3-check" type="checkbox" name="hurry"> ${texts.hurring}</label></p>`, [
    [texts.ok, form => keepOptions(form, { features: form.features.checked, delayed: form.delayed.value ? new Date(form.delayed.value).getTime() : undefined, taxis: +form.taxis.value, hurry: form.hurry.checked })],
    [texts.cancel, form => keepOptions(form, {})]]);

function keepOptions(form, chosenOptions) {
    options = chosenOptions;
    form.parentNode.remove();
    if (step == 2) showSummary();
}

function openChat() {
    chat = dialog(texts.chat, `<ul class="w3-ul"></ul><input class="w3-input" name="text">`, [[texts.send, form => {
        if (form.text.value.trim()) push(ref(db, `${path}/${chat.key}/messages`), { text: form.text.value.trim(), date: Date.now() });
        form.text.value = '';
    }]]);
    chat.key = chosen;
    chat.querySelector('input').placeholder = texts.enter_text;
    showLists();
}
