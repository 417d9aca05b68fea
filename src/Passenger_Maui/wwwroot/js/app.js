// The page's script that the Razor components call: the texts, the sections of Index and the menu.
var texts = {};

/** The texts of a language, 0 Bulgarian or 1 English, as JSON of every LanguageContent key. */
async function getLanguageContent(lang) {
    texts = (await (await fetch('data/language.json')).json())[lang];
    document.dispatchEvent(new Event('texts'));
    return JSON.stringify(texts);
}

/** Shows the n-th header_wrapper; the order form (0) and active orders (1) also show the map and their footer set. */
function NavigateToSection(n) {
    document.querySelectorAll('.header_wrapper').forEach((section, i) => section.classList.toggle('w3-hide', i != n));
    for (const [selector, shown] of [['.map_wrapper', n < 2], ['.footer', n < 2], ['.footer .home', n == 0], ['.footer .active_orders', n == 1]])
        document.querySelector(selector).classList.toggle('w3-hide', !shown);
    document.dispatchEvent(new CustomEvent('section', { detail: n }));
}

function NavClick(link, section) {
    NavigateToSection(section);
}

var GLOBAL = { SetDotnetReference: reference => GLOBAL.dotnetReference = reference };
var swipeStart;

/** A left swipe on the open side panel closes it through NavMenu's ClosePanel; set up once. */
function initSwipe() {
    if (swipeStart === undefined) {
        swipeStart = null;
        document.addEventListener('touchstart', e => swipeStart = e.target.closest('#sidebar-left:not(.collapsed)') ? e.changedTouches[0].clientX : null);
        document.addEventListener('touchend', e => swipeStart - e.changedTouches[0].clientX > 50 && GLOBAL.dotnetReference.invokeMethodAsync('ClosePanel'));
    }
    return true;
}

// The top bar's shortcuts, in the order of the sections.
document.addEventListener('click', e => {
    const section = ['page-new-order', 'page-active-orders', 'page-just-in-time', 'page-history'].indexOf(e.target.closest('a')?.id);
    if (section >= 0) NavigateToSection(section);
});
