// Stand-in for the Firebase JS SDK modules firebase/app, firebase/auth and firebase/database, whose servers can't be
// reached here: the calls that the app's script makes, with Firebase's names. Users, the signed-in user and the
// database are kept in the browser's storage. Each sign-in gets a new random code, sent as the SMS would be: to the
// device's console, through the web view.
const store = (key, value) => value === undefined
    ? JSON.parse(localStorage.getItem('firebase:' + key))
    : localStorage.setItem('firebase:' + key, JSON.stringify(value));

export const initializeApp = options => ({ options });

export const getAuth = app => ({ app, currentUser: store('user'), listeners: [] });

export function onAuthStateChanged(auth, listener) {
    auth.listeners.push(listener);
    setTimeout(() => listener(auth.currentUser));
}

function changeUser(auth, user) {
    store('user', auth.currentUser = user);
    auth.listeners.forEach(listener => listener(user));
}

export class RecaptchaVerifier {
    constructor(auth, container, parameters) { }
    verify = async () => 'invisible';
}

export async function signInWithPhoneNumber(auth, phoneNumber, verifier) {
    await verifier.verify();
    const number = phoneNumber.replace(/[\s\-()]/g, '');
    if (!/^\+\d{7,15}$/.test(number)) throw new Error('auth/invalid-phone-number');
    const code = String(crypto.getRandomValues(new Uint32Array(1))[0] % 1e6).padStart(6, '0');
    window.external.sendMessage(`__sms:SMS to ${number}: ${code}`);
    return {
        async confirm(entered) {
            if (entered.trim() !== code) throw new Error('auth/invalid-verification-code');
            const users = store('users') ?? {};
            users[number] ??= crypto.randomUUID();
            store('users', users);
            changeUser(auth, { uid: users[number], phoneNumber: number });
            return { user: auth.currentUser };
        }
    };
}

export const signOut = async auth => changeUser(auth, null);

const listeners = [];
const snapshot = reference => ({ key: reference.path.split('/').pop(), val: () => reference.path.split('/').reduce((node, key) => node?.[key], store('db')) ?? null });

export const getDatabase = app => ({ app });
export const ref = (db, path) => ({ db, path });
export const get = async reference => snapshot(reference);

export function onValue(reference, callback) {
    listeners.push([reference, callback]);
    callback(snapshot(reference));
}

export async function update(reference, values) {
    const tree = store('db') ?? {};
    let node = tree;
    for (const key of reference.path.split('/')) node = node[key] ??= {};
    Object.assign(node, values);
    store('db', tree);
    listeners.forEach(([listened, callback]) => callback(snapshot(listened)));
}

export async function push(reference, value) {
    const child = ref(reference.db, reference.path + '/' + Date.now().toString(36) + Math.random().toString(36).slice(2, 6));
    await update(ref(reference.db, reference.path), { [child.path.split('/').pop()]: value });
    return child;
}
